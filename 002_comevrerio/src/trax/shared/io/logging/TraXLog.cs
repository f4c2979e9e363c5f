using System;

namespace com.evrerio.trax.shared.io.logging
{

    /// <summary>
    /// Process-wide leveled log; level and listener are static and shared by all callers.
    /// </summary>
    public class TraXLog
    {
        public const int LOG_LEVEL_FINEST = 2;
        public const int LOG_LEVEL_FINER = 3;
        public const int LOG_LEVEL_FINE = 4;
        public const int LOG_LEVEL_INFO = 5;
        public const int LOG_LEVEL_WARNING = 6;
        public const int LOG_LEVEL_NOTHING = 7;
        public const int DEBUG = LOG_LEVEL_FINE;
        public const int ERROR = LOG_LEVEL_WARNING;

        /// <summary>
        /// Higher numbers are more severe; a message is written when its level is at least this
        /// value, so LOG_LEVEL_NOTHING (7) suppresses everything below it.
        /// </summary>
        private static int logLevel = LOG_LEVEL_INFO;
        private static LogListener logListener = new CommandLineLogListener();

        public static LogListener LogListener
        {
            set
            {
                logListener = value;
            }
        }

        /// <summary>
        /// Sets log level to that value, means log entries greater or equal to this value will be logged.
        /// </summary>
        /// <param name="level"> </param>
        public static void setLoglevel(int level)
        {
            logLevel = level;
        }

        /// <summary>
        /// Sets log level to that value, means log entries greater or equal to this value will be logged.
        /// </summary>
        /// <param name="level"> </param>
        public static int setLoglevel(String level)
        {
            // Names are matched case-sensitively; "ALL" is an alias for FINEST, anything else
            // throws and leaves the level unchanged.
            if (level.Equals("FINEST") || level.Equals("ALL"))
                setLoglevel(LOG_LEVEL_FINEST);
            else if (level.Equals("FINER"))
                setLoglevel(LOG_LEVEL_FINER);
            else if (level.Equals("FINE"))
                setLoglevel(LOG_LEVEL_FINE);
            else if (level.Equals("INFO"))
                setLoglevel(LOG_LEVEL_INFO);
            else if (level.Equals("WARNING"))
                setLoglevel(LOG_LEVEL_WARNING);
            else if (level.Equals("NOTHING"))
                setLoglevel(LOG_LEVEL_NOTHING);
            else
                throw new SystemException("unrecognized log level: " + level);
            return logLevel;
        }

        /// <summary>
        /// Logs message msg in a format like
        /// YEAR_MONTH_DAY-HOUR:MINUTE:SECOND.MSECONDS|MSG 
        /// if l is greater or equal the currently set loglevel.
        /// </summary>
        /// <param name="level"> </param>
        /// <param name="msg"> </param>
        public static void log(int level, String msg)
        {
            if (isLoggable(level ))
            {
                TraXLog.logListener.newLogMessage(msg);
            }
        }

        /// <summary>
        /// Logs message msg in a format like
        /// YEAR_MONTH_DAY-HOUR:MINUTE:SECOND.MSECONDS|MSG 
        /// if l is greater or equal the currently set loglevel.
        /// </summary>
        /// <param name="level"> </param>
        /// <param name="msg"> </param>
        public static void log(int level, String msg, Exception t)
        {
            if (isLoggable(level))
            {
                TraXLog.logListener.newLogMessage(msg, t);
            }

            // The stack trace goes to standard error on every call, even when the level filters
            // the message out or no listener is set.
            SupportClass.WriteStackTrace(t, Console.Error);
        }

        /// <summary>
        /// Returns whether a given log level is currently lohgged or not. 
        /// The method can be used to prevent an expensive log message to be created if not needed.
        /// </summary>
        /// <param name="level"> </param>
        /// <returns> </returns>
        public static bool isLoggable(int level)
        {
            // Setting the listener to null silences all logging regardless of level.
            return level >= logLevel && logListener != null;
        }
    }
}
