/// <summary>
/// Debug lines of the device builds' overlay; they are written to the log.
/// </summary>
public static class DebugOnScreen
{
    public static void Log(string message)
    {
        UnityEngine.Debug.Log(message);
    }
}
