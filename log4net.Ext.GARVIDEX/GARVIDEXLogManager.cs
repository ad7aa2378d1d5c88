/*
 * Wraps each log4net logger in a LogImpl subclass whose Enter and Exit prefix the message with
 * "Enter " or "Exit ". Like other Debug calls, they show only where Debug is enabled for that
 * logger.
 */
namespace log4net.Ext.GARVIDEX
{
    using System;
    using log4net.Core;

    /// <summary>
    /// Hands out IAVTLog loggers; entry and exit lines are written at DEBUG level.
    /// </summary>
    public static class GARVIDEXLogManager
    {
        public static IAVTLog GetLogger(Type type)
        {
            return new AVTLogImpl(LogManager.GetLogger(type).Logger);
        }

        private class AVTLogImpl : LogImpl, IAVTLog
        {
            private static readonly Type ThisDeclaringType = typeof(AVTLogImpl);

            public AVTLogImpl(ILogger logger) : base(logger)
            {
            }

            public void Enter(string message)
            {
                // Passing this class as the stack boundary lets log4net report the caller of Enter
                // as the location, not this wrapper.
                Logger.Log(ThisDeclaringType, Level.Debug, "Enter " + message, null);
            }

            public void Exit(string message)
            {
                Logger.Log(ThisDeclaringType, Level.Debug, "Exit " + message, null);
            }
        }
    }
}
