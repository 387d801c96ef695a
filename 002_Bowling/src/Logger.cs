using System.Diagnostics;

/// <summary>
/// Logs through UnityEngine.Debug. A message is written when its level is within both the logger's
/// own level and the common maximum; a stack trace is added when its level is within both the
/// logger's stack trace level and the common one. Local loggers name their owner's type.
/// </summary>
public class Logger
{
    public enum LoggingLevel
    {
        None,
        Error,
        Warning,
        Info,
        All
    }

    public enum StackTraceLevel
    {
        None,
        Error,
        Warning,
        Info,
        All
    }

    private static LoggingLevel _commonMaxLoggingLevel = LoggingLevel.All;
    private static StackTraceLevel _commonMinStackTraceLevel = StackTraceLevel.All;
    private static Logger _global;

    private readonly string _prefix;
    private readonly LoggingLevel _loggingLevel;
    private readonly StackTraceLevel _stackTraceLevel;

    private Logger(object owner, LoggingLevel loggingLevel, StackTraceLevel stackTraceLevel)
    {
        _prefix = owner == null ? string.Empty : "[" + owner.GetType().Name + "] ";
        _loggingLevel = loggingLevel;
        _stackTraceLevel = stackTraceLevel;
    }

    /// <summary>
    /// Made by CreateGlobalLogger; before that call a logger with every level on.
    /// </summary>
    public static Logger Global
    {
        get
        {
            if (_global == null)
                _global = new Logger(null, LoggingLevel.All, StackTraceLevel.All);
            return _global;
        }
    }

    public static Logger CreateGlobalLogger(LoggingLevel loggingLevel, StackTraceLevel stackTraceLevel)
    {
        _global = new Logger(null, loggingLevel, stackTraceLevel);
        return _global;
    }

    public static Logger CreateLocalLogger(object owner = null, LoggingLevel loggingLevel = LoggingLevel.All, StackTraceLevel stackTraceLevel = StackTraceLevel.All)
    {
        return new Logger(owner, loggingLevel, stackTraceLevel);
    }

    public static void SetCommonMaxLoggingLevel(LoggingLevel level)
    {
        _commonMaxLoggingLevel = level;
    }

    public static void SetCommonMinStackTraceLevel(StackTraceLevel level)
    {
        _commonMinStackTraceLevel = level;
    }

    public void LogInfo(string message, params object[] args)
    {
        if (Enabled(LoggingLevel.Info))
            UnityEngine.Debug.Log(Compose(LoggingLevel.Info, message, args));
    }

    public void LogWarning(string message, params object[] args)
    {
        if (Enabled(LoggingLevel.Warning))
            UnityEngine.Debug.LogWarning(Compose(LoggingLevel.Warning, message, args));
    }

    public void LogError(string message, params object[] args)
    {
        if (Enabled(LoggingLevel.Error))
            UnityEngine.Debug.LogError(Compose(LoggingLevel.Error, message, args));
    }

    private bool Enabled(LoggingLevel level)
    {
        return level <= _loggingLevel && level <= _commonMaxLoggingLevel;
    }

    private string Compose(LoggingLevel level, string message, object[] args)
    {
        string text = _prefix + (args != null && args.Length > 0 ? string.Format(message, args) : message);
        int traceLevel = (int)level;
        if (traceLevel <= (int)_stackTraceLevel && traceLevel <= (int)_commonMinStackTraceLevel)
            text += "\n" + new StackTrace(2, true);
        return text;
    }
}
