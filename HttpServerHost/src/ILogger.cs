namespace HttpServerHost
{
    /// <summary>Receives the web host's log messages (the program registers one in its container).</summary>
    public interface ILogger
    {
        /// <summary>A plain message.</summary>
        void Log(object message);

        /// <summary>An informational message.</summary>
        void Loginfo(object message);

        /// <summary>A message with its detail (e.g. the exception's stack trace).</summary>
        void TraceLog(object message, object traceMessage);
    }
}
