/*
 * Checks that Log.Write reaches a log4net MemoryAppender at the expected level. Attach gets a
 * logger from the default hierarchy, hangs a new appender on it, sets it to Info and marks the
 * repository configured. Each test writes a GUID-tagged message and looks for exactly that event,
 * so events left by other tests cannot match.
 */
using System;
using System.Linq;
using CyvaVel.Core.Logger;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using Xunit;

namespace TorveTor.Tests
{
    /// <summary>
    /// Log.Write reaching a log4net appender. The appender hangs on the loggers Log.Write uses
    /// (System.Object for the short overloads, the given type otherwise), not on the root, so a
    /// configuration read elsewhere does not remove it.
    /// </summary>
    public class LoggerTests
    {
        static MemoryAppender Attach(string loggerName)
        {
            var hierarchy = (Hierarchy)LogManager.GetRepository();
            var logger = (Logger)hierarchy.GetLogger(loggerName);
            var appender = new MemoryAppender();
            // log4net appenders are activated before they are used.
            appender.ActivateOptions();
            logger.AddAppender(appender);
            // Events below Info are dropped at this logger, which is why the DEBUG case expects no
            // event.
            logger.Level = Level.Info;
            // log4net emits nothing from a hierarchy that is not marked configured.
            hierarchy.Configured = true;
            return appender;
        }

        [Fact]
        public void WriteReachesTheAppender()
        {
            var appender = Attach("System.Object");
            var message = "桌台：A08 " + Guid.NewGuid();

            Log.Write(message);

            var logged = appender.GetEvents().Single(e => e.RenderedMessage == message);
            Assert.Equal(Level.Info, logged.Level);
        }

        [Theory]
        [InlineData(MessageType.INFORM, "INFO")]
        [InlineData(MessageType.Warn, "WARN")]
        [InlineData(MessageType.EX, "ERROR")]
        [InlineData(MessageType.Fatal, "FATAL")]
        [InlineData(MessageType.DEBUG, null)]
        public void MessageTypeChoosesTheLevel(MessageType type, string level)
        {
            // The overload that takes a type logs through a logger named after that type's full
            // name.
            var appender = Attach(typeof(LoggerTests).FullName);
            var message = type + " " + Guid.NewGuid();
            var error = new InvalidOperationException("x");

            Log.Write(message, type, typeof(LoggerTests), error);

            var logged = appender.GetEvents().Where(e => e.RenderedMessage == message).ToList();
            // SingleOrDefault gives null when nothing was logged, matching the null expected for
            // DEBUG, and fails on a duplicate.
            Assert.Equal(level, logged.SingleOrDefault()?.Level.Name);
            // Only the ERROR case is checked for carrying the exception object.
            if (level == "ERROR") Assert.Same(error, logged[0].ExceptionObject);
        }
    }
}
