// Stand-in helper: where the phone would show something (a call, an SMS compose form, a program it
// cannot start here), the stand-ins write one line to the console and append it to the log file
// wm-phone.log in the temp folder (/tmp/wm-phone.log on Linux).
using System;
using System.IO;

namespace StandIns
{
    public static class PhoneLog
    {
        public static readonly string FILE = Path.Combine(Path.GetTempPath(), "wm-phone.log");

        private static readonly object sync = new object();

        public static void Write(string what)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [phone] " + what;
            Console.WriteLine(line);
            lock (sync)
            {
                try { File.AppendAllText(FILE, line + Environment.NewLine); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }
    }
}
