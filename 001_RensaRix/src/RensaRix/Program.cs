/*
 * Application entry point and process lifecycle for a Windows Mobile client. Main applies a stored
 * language choice and runs the AppScreen form; if an exception escapes, it is logged, the log file
 * is exposed and the app shuts down. init records the Wi-Fi state, creates the client factory,
 * restores the positioning method, starts the push controller and its logger, and subscribes to
 * power notifications. shutdown disposes the power manager, starts a watchdog that kills the
 * process if it has not exited, stops the controller and switches Wi-Fi off again if it was off at
 * startup.
 */
namespace RensaRix
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using RensaRix.UI;
    using com.evrerio.me.client_modules.shared;
    using com.evrerio.me.client_modules.shared.gui;
    using com.evrerio.trax.shared.io.logging;
    using Microsoft.WindowsCE.Forms;
    using RadioManager;
    using PowerManager;
    using Evrerio;

    static class Program
    {
        private const int MAX_WORK_THREADS = 256;
        private const int MAX_EA_THREADS = 256;

        static AppScreen mainDec = null;
        static RensaRix_WM.wm5.com.evrerio.me.client_modules.wm5.StandardLogger l = null;
        static com.evrerio.me.client_modules.dotnet.wm.WMTraXClientFactory factory;

        static PowerManager.PowerManager pwMgr = null;

        static RadioManager.RadioDeviceManager radioMgr = null;
        /// <summary>
        /// This is the Wi-Fi status at the moment init ran. restoreWifi compares against it on
        /// exit.
        /// </summary>
        static RadioManager.Status wifiStat;

        private static Thread mainThread;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread()]
        static void Main()
        {
            mainThread = Thread.CurrentThread;

            try
            {
                // A key of -1 means no language was chosen, and the default language is left as it
                // is.
                sbyte langKey = Evrerio_DOTNET_WM.wm.com.evrerio.me.client_modules.dotnet.wm.WMLocalizationHandler.Instance.getLanguageKey(null);
                if (langKey != -1)
                {
                    DefaultOptions.LANGUAGE = langKey;
                    StringProvider.instance().switchToLanguage(DefaultOptions.LANGUAGE);
                }

                // mainDec is assigned before Run blocks, so MainDec is available for as long as
                // the form runs.
                Application.Run(mainDec = new AppScreen());
            }
            catch (Exception e)
            {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "CRITICAL ERROR: ", e);
                // l is only set once init has run, so the log file is exposed only for crashes
                // after that point.
                if (l != null)
                    l.exposeLogFile();
                MessageBox.Show("Sorry, but a critical error occured! \n The application cannot be resumed. \n Please restart Evrerio!");
                shutdown();                
            }
        }

        public static AppScreen MainDec
        {            
            get { return Program.mainDec; }
        }

        public static void init()
        {
            radioMgr = new RadioManager.RadioDeviceManager();
            wifiStat = radioMgr.WiFiDevice.Status;

            DefaultOptions.BUILD_NUMBER_GUI = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            factory = new com.evrerio.me.client_modules.dotnet.wm.WMTraXClientFactory(new com.evrerio.trax.client.wm.WMPlatformHandler(), true);

            // These icons are handed to the controller's init, and the first two slots are left
            // null.
            object[] icons = new object[] {
            null,
            null,
            Evrerio.Properties.Resources.aq_action_indicator_web,
            Evrerio.Properties.Resources.aq_action_indicator_map,
            Evrerio.Properties.Resources.aq_action_indicator_call_,
            Evrerio.Properties.Resources.aq_action_indicator_mail,
            Evrerio.Properties.Resources.aq_action_indicator_chat,
            Evrerio.Properties.Resources.aq_action_indicator_chat_active,
            };

            // The positioning method is stored as one byte. When a value is stored, its first byte
            // selects the method. Otherwise 0 is stored and no switch is made.
            sbyte[] tmp = com.evrerio.trax.client.dotnet.storage.DotNetStorageHandler.Instance.read(StorageAdapter.STORAGE_KEY_USE_POS);
            if (tmp != null && tmp.Length > 0)
            {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "SWITCH POSITIONING METHOD TO: " + tmp[0]);
                Evrerio.Frames.SwitchPosMethodMenu.switchPosMethod(tmp[0]);
            }
            else
            {
                com.evrerio.trax.client.dotnet.storage.DotNetStorageHandler.Instance.store(StorageAdapter.STORAGE_KEY_USE_POS, new sbyte[] { 0 });
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "SWITCH POSITIONING METHOD SELECTED !");
            }

            PushPluginController.instance().init(factory, null,  icons, null);
            // One logger instance serves as the controller logger, the TraXLog listener and a
            // plugin status listener.
            l = new RensaRix_WM.wm5.com.evrerio.me.client_modules.wm5.StandardLogger();
            PushPluginController.instance().Logger = l;
            TraXLog.LogListener = l;
            TraXLog.setLoglevel(TraXLog.LOG_LEVEL_INFO);
            PushPluginController.instance().addPluginStatusListener(l);

            pwMgr = new PowerManager.PowerManager();
            // The handler is attached before notifications are enabled, so it is in place for the
            // first one.
            pwMgr.PowerNotify += new EventHandler(pwMgr_PowerNotify);
            pwMgr.EnableNotifications();
        }

        static void pwMgr_PowerNotify(object sender, EventArgs e)
        {
            PowerManager.PowerManager.PowerInfo pi = pwMgr.GetNextPowerInfo();
            // The external power-state flag marks the phone asleep in the controller, a
            // system-managed resume marks it awake, and any other flags change nothing.
            if ((pi.Flags & PowerManager.PowerManager.PowerInfoFlags.CurrentPowerStateExternal_1) > 0)
            {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "SUSPEND !");
                PushPluginController.instance().setPhoneIsAsleep(true);
            }
            else if ((pi.Flags & PowerManager.PowerManager.PowerInfoFlags.SystemManagedResume) > 0)
            {
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "WAKE UP !");
                PushPluginController.instance().setPhoneIsAsleep(false);
            }
        }

        private static void runInit()
        {
        }

        public static void shutdown()
        {
            // pwMgr is null if init never ran.
            if(pwMgr != null)
                pwMgr.Dispose();

            // The watchdog starts before the controller shutdown, so its deadline runs even if
            // shutDown does not return. It is a background thread, so it does not keep the process
            // alive by itself.
            Thread t = new Thread(kill);
            t.Priority = ThreadPriority.AboveNormal;
            t.IsBackground = true;
            t.Start();
            PushPluginController.instance().shutDown();
            restoreWifi();
        }

        private static void kill()
        {
            Process me = Process.GetCurrentProcess();
            Thread.Sleep(2000); // Mono's WaitForExit on the own process returns false at once, which killed the controller mid-shutdown; the phone waits the two seconds
            // If the process is still alive after about four seconds in total, Wi-Fi is restored
            // here as well and the process is killed.
            if (!me.WaitForExit(2000))
            {
                restoreWifi();
                me.Kill();
            }
        }

        public static void restoreWifi()
        {
            // This only acts when Wi-Fi was Off at startup, and it switches the radio off again.
            // Every other recorded state, including Error, is left untouched.
            if (wifiStat != RadioManager.Status.Error && wifiStat == RadioManager.Status.Off)
            {
                String ret = new RadioManager.RadioDeviceManager().WiFiDevice.ChangeState(false);
                TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "[WIFI] " + ret);
            }
        }

        public static com.evrerio.me.client_modules.shared.ITraXClientFactory Factory
        {
            get { return factory; }
        }
    }
}
