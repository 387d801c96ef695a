using UnityEngine;

/// <summary>
/// This Class provides Better invokes. Instead of a string arugument for the function name you pass in a delegate
/// </summary>
public static class InvokeExtension
{
    #region public methods

    /// <summary>
    /// Only the delegate's method name is passed, so Unity looks it up on monoBehaviour itself;
    /// task must be a method of that component, not a lambda.
    /// </summary>
    public static void BetterInvoke(this MonoBehaviour monoBehaviour, Runnable task, float time)
    {
        monoBehaviour.Invoke(task.Method.Name, time);
    }

    public static void BetterCancelInvoke(this MonoBehaviour monoBehaviour, Runnable task)
    {
        monoBehaviour.CancelInvoke(task.Method.Name);
    }

    public static void BetterInvokeRepeating(this MonoBehaviour monoBehaviour, Runnable task, float startTime, float time)
    {
        monoBehaviour.InvokeRepeating(task.Method.Name, startTime, time);
    }

    /// <summary>
    /// The first call comes after `time`, then repeats every `time` seconds.
    /// </summary>
    public static void BetterInvokeRepeating(this MonoBehaviour monoBehaviour, Runnable task, float time)
    {
        monoBehaviour.InvokeRepeating(task.Method.Name, time, time);
    }

    #endregion
    #region public delegates

    /// <summary>
    /// Make this look a little nicer. This allows us to pass InvokeExtension.Runnable instead of a function pointer like Func<>.
    /// </summary>
    public delegate void Runnable();

    #endregion
}
