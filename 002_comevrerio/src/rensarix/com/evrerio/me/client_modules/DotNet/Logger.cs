/*
 * Implements both logging interfaces by printing every message to the console as one line.
 */
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.trax.shared.io.logging;
using System;

namespace rensarix.com.evrerio.me.client_modules.DotNet
{
    /// <summary>
    /// Writes log messages to the console.
    /// </summary>
    public class Logger : ILogger, LogListener
    {
        public void newLogMessage(String msg)
        {
            Console.WriteLine(msg);
        }

        public void newLogMessage(String msg, Exception t)
        {
            // t.Message is appended straight after msg.
            Console.WriteLine(msg + t.Message);
        }

        public void log(sbyte logLevel, String logMessage)
        {
            // logLevel is ignored, so every level is printed.
            Console.WriteLine(logMessage);
        }
    }
}
