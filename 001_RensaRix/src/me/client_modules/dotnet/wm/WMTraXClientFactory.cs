using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.trax.client;
using com.evrerio.trax.client.dotnet.io;
using com.evrerio.trax.client.positiontrack;
using com.evrerio.trax.client.wm;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.security;
using WMLocalizationHandler = Evrerio_DOTNET_WM.wm.com.evrerio.me.client_modules.dotnet.wm.WMLocalizationHandler;

namespace com.evrerio.me.client_modules.dotnet.wm
{
    /// <summary>
    /// Builds the client parts of the Windows Mobile client: the desktop connection and storage,
    /// plus the phone's platform handler (cell positioning, device id) and language. Every
    /// storage key gets the one shared store, the one Program reads pb_use_pos through.
    /// </summary>
    public class WMTraXClientFactory : DotNetTraXClientFactory
    {
        private WMPlatformHandler platformHandler;

        public WMTraXClientFactory(WMPlatformHandler platformHandler, bool doStorage) : base(doStorage)
        {
            this.platformHandler = platformHandler;
        }

        public override IPictureFactory createPictureFactory()
        {
            return new WMPictureFactory();
        }

        /// <summary>
        /// The client gets the platform handler and the store, so it can position by cell and
        /// keep its cell cache and analytics queue.
        /// </summary>
        public override TraXClient createTraXClient()
        {
            return new TraXClient(new DotNetConnectionFactory(), new PositionProviderFactoryFactory(), SerialisorFactoryFactory.Instance, BaseSecurityFunctions.Instance, platformHandler, createStorageHandler(null), StringProvider.instance().getURL(IStringProvider_Fields.URL_CELLID_CODE));
        }

        public override ILocalizationHandler createLocalizationHandler()
        {
            return WMLocalizationHandler.Instance;
        }
    }
}
