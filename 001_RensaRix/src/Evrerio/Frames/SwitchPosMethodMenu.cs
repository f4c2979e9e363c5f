using System.Windows.Forms;
using com.evrerio.me.client_modules.shared;
using com.evrerio.trax.client.dotnet.storage;
using RensaRix.UI;

namespace Evrerio.Frames
{
    /// <summary>
    /// Sub-menu for the positioning method, with a checked entry for each: 0 uses WLAN, GPS and
    /// cell ID, 1 uses GPS only. The choice is stored under the key Program reads at start.
    /// </summary>
    class SwitchPosMethodMenu : ViewableMenu
    {
        private const sbyte ALL = 0;
        private const sbyte GPS_ONLY = 1;

        private ViewableMenuItem all;
        private ViewableMenuItem gps;

        public SwitchPosMethodMenu(sbyte method)
        {
            Title = StringProvider.instance().getString(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.STRING_POSITIONING);
            all = entry(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.STRING_BUTTON_WLAN_ACCEPT);
            gps = entry(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.STRING_BUTTON_GPS_ONLY);
            Add(all);
            Add(gps);
            setPosMethod(method);
        }

        private ViewableMenuItem entry(short title)
        {
            ViewableMenuItem item = new ViewableMenuItem();
            item.Title = StringProvider.instance().getString(title);
            item.Selectable = true;
            item.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(entry_MENU_TRIGGERED);
            return item;
        }

        /// <summary>
        /// Runs on the UI thread, as the native menu's click.
        /// </summary>
        private void entry_MENU_TRIGGERED(ViewableMenuItem item)
        {
            sbyte method = item == gps ? GPS_ONLY : ALL;
            DotNetStorageHandler.Instance.store(StorageAdapter.STORAGE_KEY_USE_POS, new sbyte[] { method });
            setPosMethod(method);
            // The open native menu shows the new check without waiting for a rebuild.
            foreach (ViewableMenuItem i in new ViewableMenuItem[] { all, gps })
            {
                MenuItem native = i.MappedMenuItem as MenuItem;
                if (native != null)
                {
                    native.Checked = i.Selected;
                }
            }
        }

        /// <summary>
        /// Checks the entry of the method and applies the method.
        /// </summary>
        public void setPosMethod(sbyte method)
        {
            all.Selected = method != GPS_ONLY;
            gps.Selected = method == GPS_ONLY;
            switchPosMethod(method);
        }

        /// <summary>
        /// Sets the priorities used while awake, as the first-start question does, and has the
        /// controller take them; before the controller's init that is left to init.
        /// </summary>
        public static void switchPosMethod(sbyte method)
        {
            DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING = method == GPS_ONLY ? DefaultOptions.POSITIONING_PRIORITIES_GPS_ONLY : DefaultOptions.POSITIONING_PRIORITIES_ALL;
            PushPluginController.instance().refreshPositioningPriorities();
        }
    }
}
