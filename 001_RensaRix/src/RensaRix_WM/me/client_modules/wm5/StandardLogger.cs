using System;
using System.IO;
using ILogger = global::com.evrerio.me.client_modules.shared.gui.ILogger;
using IPluginStatus = global::com.evrerio.me.client_modules.shared.gui.IPluginStatus;
using IPluginStatusListener = global::com.evrerio.me.client_modules.shared.gui.IPluginStatusListener;
using LogListener = global::com.evrerio.trax.shared.io.logging.LogListener;

namespace RensaRix_WM.wm5.com.evrerio.me.client_modules.wm5
{
    /// <summary>
    /// Writes the controller's log, the TraX log and every change of the plugin status into the
    /// log file RensaRix.log in the temp folder, which each start begins anew. exposeLogFile copies
    /// it to the user's documents folder, where it outlives the next start.
    /// </summary>
    public class StandardLogger : ILogger, LogListener, IPluginStatusListener
    {
        public static readonly string LOG_FILE = Path.Combine(Path.GetTempPath(), "RensaRix.log");

        public static readonly string EXPOSED_FILE = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "RensaRix-log.txt");

        private static readonly string[] LEVELS = { "DEBUG", "INFO", "ERROR" };

        private readonly object sync = new object();

        private StreamWriter writer;

        /// <summary>
        /// The last status written, so an unchanged status is not written again.
        /// </summary>
        private string lastStatus;

        public StandardLogger()
        {
            try
            {
                writer = new StreamWriter(LOG_FILE, false);
                writer.AutoFlush = true;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[StandardLogger] cannot write " + LOG_FILE + ": " + e.Message);
            }
        }

        public virtual void log(sbyte logLevel, string logMessage)
        {
            string level = logLevel >= 0 && logLevel < LEVELS.Length ? LEVELS[logLevel] : logLevel.ToString();
            write(level + " " + logMessage);
        }

        public virtual void newLogMessage(string msg)
        {
            write("TRAX " + msg);
        }

        public virtual void newLogMessage(string msg, Exception t)
        {
            write("TRAX " + msg + " " + t);
        }

        public virtual void receiveStatusUpdate(IPluginStatus s)
        {
            string status = "busy " + s.BusyState + " (" + s.getBusyString() + "), connected " + s.getConnected()
                + ", positioned " + s.getPositionAvailable() + " by " + s.PositioningSource + ", synching " + s.isSynching()
                + ", activated " + s.isActivated() + ", roaming " + s.isRoaming() + ", asleep " + s.isInSleepMode()
                + ", unread " + s.getUnreadEvents() + ", error " + s.getErrorCode();
            lock (sync)
            {
                if (status == lastStatus)
                    return;
                lastStatus = status;
            }
            write("STATUS " + status);
        }

        /// <summary>
        /// Copies the log file to the documents folder, for the user to find and send.
        /// </summary>
        public virtual void exposeLogFile()
        {
            lock (sync)
            {
                try
                {
                    if (writer != null)
                        writer.Flush();
                    File.Copy(LOG_FILE, EXPOSED_FILE, true);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[StandardLogger] cannot copy the log to " + EXPOSED_FILE + ": " + e.Message);
                }
            }
        }

        private void write(string line)
        {
            lock (sync)
            {
                if (writer == null)
                    return;
                try
                {
                    writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
