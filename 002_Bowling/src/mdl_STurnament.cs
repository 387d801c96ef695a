/// <summary>
/// Empty class with no members or behavior of its own.
/// </summary>
public class mdl_STurnament {
}
