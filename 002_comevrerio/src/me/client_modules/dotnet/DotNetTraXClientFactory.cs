/*
 * Builds the .NET versions of the client's connection, picture, storage, localization and client
 * objects behind the ITraXClientFactory interface. The constructor flag decides what
 * createStorageHandler returns: the shared DotNetStorageHandler instance, or null, so callers must
 * handle a null storage handler when storage is off. createTraXClient puts several parts together
 * into one client: a new connection factory, a new position-provider factory factory, the shared
 * serialisor factory factory, the shared security functions, and the cell-id URL read from the
 * string provider. It creates its own DotNetConnectionFactory rather than calling
 * createConnectionFactory, so overriding that method does not change the client's connection
 * factory.
 */
using com.evrerio.trax.client;
using com.evrerio.trax.client.dotnet.io;
using TraXClient = com.evrerio.trax.client.TraXClient;
using StringProvider = com.evrerio.me.client_modules.shared.StringProvider;
using PositionProviderFactoryFactory = com.evrerio.trax.client.positiontrack.PositionProviderFactoryFactory;
using SerialisorFactoryFactory = com.evrerio.trax.shared.io.SerialisorFactoryFactory;
using BaseSecurityFunctions = com.evrerio.trax.shared.security.BaseSecurityFunctions;
using DotNetStorageHandler = com.evrerio.trax.client.dotnet.storage.DotNetStorageHandler;
using IConnectionFactory = com.evrerio.trax.client.io.IConnectionFactory;
using IPositionProviderFactoryFactory = com.evrerio.trax.client.positiontrack.IPositionProviderFactoryFactory;
using ILocalizationHandler = com.evrerio.me.client_modules.shared.ILocalizationHandler;
using IStorageHandler = com.evrerio.trax.client.IStorageHandler;
using IPictureFactory = com.evrerio.me.client_modules.shared.IPictureFactory;
using ITraXClientFactory = com.evrerio.me.client_modules.shared.ITraXClientFactory;



namespace com.evrerio.me.client_modules.dotnet
{
	public class DotNetTraXClientFactory : ITraXClientFactory
	{
		/// <summary>
		/// If true, storage handling is enabled, if false, not.
		/// </summary>
		private bool doStorage;

		public DotNetTraXClientFactory(bool doStorage)
		{
			this.doStorage = doStorage;
		}

		/// <seealso cref= com.evrerio.me.client_modules.shared.ITraXClientFactory#createConnectionFactory() </seealso>
		public virtual IConnectionFactory createConnectionFactory()
		{
			return new DotNetConnectionFactory();
		}

		/// <seealso cref= com.evrerio.me.client_modules.shared.ITraXClientFactory#createPictureFactory() </seealso>
		public virtual IPictureFactory createPictureFactory()
		{
			return new DotNetPictureFactory();
		}

		/// <seealso cref= com.evrerio.me.client_modules.shared.ITraXClientFactory#createStorageHandler() </seealso>
		public virtual IStorageHandler createStorageHandler(string instanceKey)
		{
			// The instanceKey argument is ignored: with storage on, every call returns the same
			// singleton, whatever the key.
			if(!doStorage)
				return null;
			else
				return DotNetStorageHandler.Instance;
		}

		/// <seealso cref= com.evrerio.me.client_modules.shared.ITraXClientFactory#createTraXClient() </seealso>
		public virtual TraXClient createTraXClient()
		{
			// The cell-id URL is looked up on each call, so each new client gets the value the
			// string provider holds at creation time.
			TraXClient traXClient = new TraXClient(new DotNetConnectionFactory(), new PositionProviderFactoryFactory(), SerialisorFactoryFactory.Instance, BaseSecurityFunctions.Instance, StringProvider.instance().getURL(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.URL_CELLID_CODE));
			return traXClient;
		}

		/// <seealso cref= com.evrerio.me.client_modules.shared.ITraXClientFactory#createLocalizationHandler() </seealso>
		public virtual ILocalizationHandler createLocalizationHandler()
		{
			return DotNetLocalizationHandler.Instance;
		}
	}
}
