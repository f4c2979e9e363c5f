// Stands in for RadioManager.RadioDeviceManager, the phone's manager of its radios (only Wi-Fi is
// used).
namespace RadioManager
{
    public class RadioDeviceManager
    {
        private RadioDevice wifi = new RadioDevice("wlan");

        public RadioDevice WiFiDevice
        {
            get { return wifi; }
        }
    }
}
