// Stands in for one radio of the phone's radio manager. It reads and switches this machine's radio
// of the same kind through the Linux rfkill switches (/sys/class/rfkill/*/type, soft, hard). A
// machine without such a radio reports Status.Error; switching needs write access to the soft
// switch (root), and a failure comes back as the answer text.
using System;
using System.IO;

namespace RadioManager
{
    public class RadioDevice
    {
        private const string RFKILL = "/sys/class/rfkill";

        /// <summary>
        /// rfkill type of the radio, e.g. "wlan".
        /// </summary>
        private string type;

        public RadioDevice(string type)
        {
            this.type = type;
        }

        /// <summary>
        /// Off when a soft or hard switch blocks the radio.
        /// </summary>
        public Status Status
        {
            get
            {
                string dir = find();
                if (dir == null)
                    return Status.Error;
                try
                {
                    bool blocked = read(dir, "soft") == "1" || read(dir, "hard") == "1";
                    return blocked ? Status.Off : Status.On;
                }
                catch (Exception)
                {
                    return Status.Error;
                }
            }
        }

        /// <summary>
        /// Switches the radio on or off; returns what happened.
        /// </summary>
        public string ChangeState(bool on)
        {
            string dir = find();
            if (dir == null)
                return "no " + type + " radio";
            try
            {
                File.WriteAllText(Path.Combine(dir, "soft"), on ? "0" : "1");
                return type + " radio switched " + (on ? "on" : "off");
            }
            catch (Exception e)
            {
                return type + " radio not switched: " + e.Message;
            }
        }

        private string find()
        {
            if (!Directory.Exists(RFKILL))
                return null;
            foreach (string dir in Directory.GetDirectories(RFKILL))
            {
                try
                {
                    if (read(dir, "type") == type)
                        return dir;
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        private static string read(string dir, string name)
        {
            return File.ReadAllText(Path.Combine(dir, name)).Trim();
        }
    }
}
