/// <summary>
/// Return code of a master server reply.
/// </summary>
public enum StatusCodes : short
{
    Success = 0
}
