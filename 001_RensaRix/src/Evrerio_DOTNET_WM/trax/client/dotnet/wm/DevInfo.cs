namespace Evrerio_DOTNET_WM.wm.com.evrerio.trax.client.dotnet.wm
{
    /// <summary>
    /// The kind of device the client runs on.
    /// </summary>
    public static class DevInfo
    {
        /// <summary>
        /// A Pocket PC is the touch-screen edition of Windows Mobile (Windows Mobile Professional),
        /// with an input panel, so PPC and WINDOWSMOBILE are the same value. A Smartphone (Windows
        /// Mobile Standard) has neither touch screen nor input panel.
        /// </summary>
        public enum Platform
        {
            UNKNOWN = 0,
            PPC = 1,
            WINDOWSMOBILE = PPC,
            SMARTPHONE = 2
        }

        public static Platform CheckWinCEPlatform()
        {
            switch (global::StandIns.Coredll.GetPlatformType())
            {
                case "PocketPC":
                    return Platform.PPC;
                case "SmartPhone":
                    return Platform.SMARTPHONE;
                default:
                    return Platform.UNKNOWN;
            }
        }
    }
}
