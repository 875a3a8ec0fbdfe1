/*
 * A static wrapper over log4net: each Write and Assert overload passes into the four-argument
 * Write, which gets a logger for the type and maps MessageType to a log4net level. A flag read
 * once from app settings decides whether exceptions logged at Error or Fatal are rethrown to the
 * caller.
 */
using log4net;
using System;
using System.Configuration;

namespace CyvaVel.Core.Logger
{
    public class Log
    {
        /// <summary>
        /// A missing or empty setting means false, and text that Convert.ToBoolean cannot parse
        /// makes type initialization fail.
        /// </summary>
        private static readonly bool IsThrowException =
            !string.IsNullOrEmpty(ConfigurationSettings.AppSettings["IsThrowException"])
                ? Convert.ToBoolean(ConfigurationSettings.AppSettings["IsThrowException"])
                : false;

        public static void Assert(bool condition, string message)
        {
            Assert(condition, message, typeof(Log));
        }

        /// <summary>
        /// Logs only when the condition is false, and always at Info.
        /// </summary>
        public static void Assert(bool condition, string message, Type type)
        {
            if (!condition)
            {
                Log.Write(message, MessageType.Info, type);
            }
        }

        public static void Write(string message)
        {
            Log.Write(message, MessageType.Info);
        }

        public static void Write(string message, MessageType messageType)
        {
            // With no type given, messages go to the logger named after System.Object.
            Log.Write(message, messageType, Type.GetType("System.Object"), null);
        }

        public static void Write(string message, MessageType messageType, Type type)
        {
            Write(message, messageType, type, null);
        }

        /// <summary>
        /// Several aliases share one level, and an enum value outside the listed cases, such as 0,
        /// logs nothing.
        /// </summary>
        public static void Write(string message, MessageType messageType, Type type, Exception ex)
        {
            ILog log = LogManager.GetLogger(type);

            switch (messageType)
            {
                case MessageType.Debug:
                case MessageType.DEBUG:
                    if (log.IsDebugEnabled)
                        log.Debug(message, ex);
                    break;
                case MessageType.Info:
                case MessageType.INFO:
                case MessageType.INFORM:
                case MessageType.Normal:
                case MessageType.Accessory_Logs:
                    // The exception is not passed at Info, so only the message is written.
                    if (log.IsInfoEnabled)
                        log.Info(message);
                    break;

                case MessageType.Warn:
                    log.Warn(message, ex);
                    break;

                case MessageType.Error:
                case MessageType.ERROR:
                case MessageType.EX:
                    if (log.IsErrorEnabled)
                    {
                        log.Error(message, ex);
                        // Rethrows only if the Error level is enabled and an exception was given,
                        // so with Error disabled nothing is logged or thrown.
                        if (IsThrowException && ex != null) throw ex;
                    }
                    break;

                case MessageType.Fatal:
                    if (log.IsFatalEnabled)
                    {
                        log.Fatal(message, ex);
                        if (IsThrowException && ex != null) throw ex;
                    }
                    break;
            }
        }
    }
    public enum MessageType { Info = 1, Error, Warn, Debug, Fatal, DEBUG, INFO, INFORM, ERROR, EX, Normal, Accessory_Logs };
}
