/// <summary>
/// Frame kinds by throw count, zero-based: ONE_THROUGHT is 0.
/// </summary>
public enum FrameType
{
    ONE_THROUGHT = 0,
    TWO_THROUGHT = 1,
    THREE_THROUGHT = 2,
}
