/// <summary>
/// Short log lines written through UnityEngine.Debug.
/// </summary>
public static class Loger
{
    public static void Log(string message)
    {
        UnityEngine.Debug.Log(message);
    }
}
