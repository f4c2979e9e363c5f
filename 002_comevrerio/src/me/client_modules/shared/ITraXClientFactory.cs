/*
 * Factory supplying platform-specific parts to the client: the TraX client, connections, a storage
 * handler per instance key, pictures and localization.
 */
using System;
using com.evrerio.trax.client;
using com.evrerio.trax.client.io;

namespace com.evrerio.me.client_modules.shared
{
	public interface ITraXClientFactory
	{
		TraXClient createTraXClient();
		IConnectionFactory createConnectionFactory();
		IStorageHandler createStorageHandler(String instanceKey);
		IPictureFactory createPictureFactory();
		ILocalizationHandler createLocalizationHandler();
	}
}
