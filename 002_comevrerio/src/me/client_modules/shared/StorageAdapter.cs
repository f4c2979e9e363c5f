using System;
using System.Collections;
using System.IO;
using com.evrerio.trax.client;
using com.evrerio.trax.client.io;
using com.evrerio.trax.client.lruqueue;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.io.logging;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared.events;
using com.evrerio.me.shared.io;

namespace com.evrerio.me.client_modules.shared
{
	/// <summary> Handles the storage and retrieval of informations on the mobile device.
	/// 
	/// </summary>
	/// <version>  $Id$
	/// </version>
	public class StorageAdapter
	{
		/// <summary> The version of this serialization routine.
		/// b1: The basis implementation.
		/// b2: added lastAllRead timestamp, removed minimizedStart sponsoredServiceStart metricSystem
		/// languge and useGPS fields/entries. Updated persistetn UserEvent state on pinned events from 0
		/// to 1. 
		/// b3: removed useTestServerUrl from the list.
		/// 
		/// </summary>
		/// <since>2.0b8
		/// </since>
        private const long SERIALIZING_VERSION = 4L;

		/// <summary> The error level used for the TraX log.</summary>
		private const int TRAX_LOG_ERROR = 6;

		/// <summary> The service type of a parametric chat service.</summary>
		private const int SERVICE_TYPE_PARAMETRIC_CHAT = 4;
	
		public const System.String STORAGE_KEY_SERVICES = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_services";
		public const System.String STORAGE_KEY_ALERT_PERMISSIONS = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_alert_permissions";
		public const System.String STORAGE_KEY_PINNED_EVENTS = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_pinned_events";
		public const System.String STORAGE_KEY_USER_NAME = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_user_name";
		public const System.String STORAGE_KEY_PASSWORD = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_password";
		public const System.String STORAGE_KEY_FIRST_START = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_first_start";
		public const System.String STORAGE_KEY_READ_QUEUE = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_read_queue";
		public const System.String STORAGE_KEY_NOTIFIED_QUEUE = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_notified_queue";
		public const System.String STORAGE_KEY_CLEAN_EXIT = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_clean_exit";
		public const System.String STORAGE_KEY_QUICK_TIPS_SHOWN = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_quick_tips_shown";
		public const System.String STORAGE_KEY_EULA_ACCEPTED = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_eula_accepted";
		public const System.String STORAGE_KEY_USE_GPS = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_use_gps";
		public const System.String STORAGE_KEY_USE_POS = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_use_pos";
		public const System.String STORAGE_KEY_LANGUAGE = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_local_lang";
		public const System.String STORAGE_KEY_METRIC = "com.evrerio.me.client_modules.shared.StorageAdapter.pb_local_metric";

		/// <summary> Gets all stored services and informations on the used access token.
		/// 
		/// </summary>
		/// <returns> <code>null</code> in case of an error when reading the data.
		/// </returns>
		/// <throws>  IOException </throws>
		/// <summary>                     On errors on the reading stream.
		/// </summary>
		/// <since>   1.0
		/// </since>
		/// <summary> Gets all stored services and informations on the used access token.
		/// 
		/// </summary>
		/// <returns> <code>null</code> in case of an error when reading the data.
		/// </returns>
		/// <throws>  IOException </throws>
		/// <summary>                     On errors on the reading stream.
		/// </summary>
		/// <since>   1.0
		/// </since>
		protected internal virtual Service[] AllServices
		{
			get
			{
				if (storageHandler == null)
				{
					return new Service[]{};
				}
				sbyte[] raw = storageHandler == null?null:storageHandler.read(STORAGE_KEY_SERVICES);
				if (raw == null)
				{
					return null;
				}
				System.IO.BinaryReader @in = new System.IO.BinaryReader(new MemoryStream(SupportClass.ToByteArray(raw)));
				PBSerialisor serialisor = new PBSerialisor(@in, null);
				Service[] tempServices = null;
				try
				{
					long version = Util.readLong(@in);
							
					if (version != SERIALIZING_VERSION)
					{
						TraXLog.log(TRAX_LOG_ERROR, "[StorageAdapter] read a too old version (" + version + "). Aborted.");
						return new Service[]{};
					}
					
					int numServices = Util.readInt(@in);
					tempServices = new Service[numServices];
					for (int i = 0; i < tempServices.Length; i++)
					{
						tempServices[i] = readService(serialisor, @in);
					}
				}
				catch (System.Exception e)
				{
					ppc.log(ILogger_Fields.ERROR, "[StorageAdapter] getAllServices: IOException!" + e.Message);
					SupportClass.WriteStackTrace(e);
					tempServices = new Service[]{};
				}
				finally
				{
					try
					{
						@in.Close();
					}
					catch (System.IO.IOException)
					{
						//nop
					}
				}
				return tempServices;
			}
			
		}

		/// <summary> Retrieves whether the different quick tips were <code>SHOWN</code> to the user.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		/// <summary> Retrieves whether the different quick tips were <code>SHOWN</code> to the user.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual bool[] QuickTipsShown
		{
			get
			{
				sbyte[] data = storageHandler == null?null:storageHandler.read(STORAGE_KEY_QUICK_TIPS_SHOWN);
				if (data == null)
				{
					bool[] b = new bool[3];
					return b;
				}
				else
				{
					bool[] result = new bool[3];
					for (int i = 0; i < result.Length; i++)
					{
						result[i] = (data[0] & (1 << i)) != 0;
					}
					return result;
				}
			}
			
		}

		/// <summary> Retrieves whether the eula was accepted by the user.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		/// <summary> Retrieves whether the eula was accepted by the user.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual bool EulaAccepted
		{
			get
			{
				sbyte[] data = storageHandler == null?null:storageHandler.read(STORAGE_KEY_EULA_ACCEPTED);
				if (data == null || data.Length < 1)
				{
					return false;
				}
				return data[0] > 0;
			}
			
		}

		/// <summary> Retrieves the selected language of the user.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		/// <summary> Retrieves the selected language of the user.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual sbyte StoredLanguage
		{
			get
			{
				sbyte[] data = storageHandler == null?null:storageHandler.read(STORAGE_KEY_LANGUAGE);
				if (data == null || data.Length < 1)
				{
					return - 1;
				}
				return data[0];
			}
			
		}

		/// <summary> Retrieves whether the GPS should be using according to the user's
		/// preferences.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		/// <summary> Retrieves whether the GPS should be using according to the user's
		/// preferences.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual bool UseGPS
		{
			get
			{
				sbyte[] data = storageHandler == null?null:storageHandler.read(STORAGE_KEY_USE_GPS);
				if (data == null || data.Length < 1)
				{
					return true;
				}
				return data[0] > 0;
			}
			
		}

		/// <seealso cref="IPluginManager.getvoid ">
		/// #getCleanExit()
		/// </seealso>
		/// <seealso cref="IPluginManager.setCleanExit(boolean) ">
		/// #setCleanExit(boolean)
		/// </seealso>
		/// <resulting>
		/// [FIELD] the new state
		/// </resulting>
		/// <seealso cref="IPluginManager.getvoid ">
		/// #getCleanExit()
		/// </seealso>
		/// <seealso cref="IPluginManager.setCleanExit(boolean) ">
		/// #setCleanExit(boolean)
		/// </seealso>
		/// <resulting>
		/// [FIELD] the new state
		/// </resulting>
		protected internal virtual bool CleanExit
		{
			get
			{
				if (storageHandler == null)
				{
					return true;
				}
				sbyte[] result = storageHandler == null?null:storageHandler.read(STORAGE_KEY_CLEAN_EXIT);
				return result == null;
			}
			
			set
			{
				if (storageHandler != null)
				{
					storageHandler.store(STORAGE_KEY_CLEAN_EXIT, value?null:new sbyte[1]);
				}
			}
			
		}

		/// <seealso cref="StorageAdapter.storeUserName(java.lang.String) ">
		/// #storeUserName(String)
		/// </seealso>
		/// <summary> Returns the last stored user name.
		/// 
		/// </summary>
		/// <returns>  The user name that is used to login this session.
		/// </returns>
		/// <seealso cref="StorageAdapter.storeUserName(java.lang.String) ">
		/// #storeUserName(String)
		/// </seealso>
		/// <summary> Returns the last stored user name.
		/// 
		/// </summary>
		/// <returns>  The user name that is used to login this session.
		/// </returns>
		protected internal virtual System.String UserName
		{
			get
			{
				if (storageHandler == null)
				{
					return "";
				}
				sbyte[] result = storageHandler == null?null:storageHandler.read(STORAGE_KEY_USER_NAME);
				if (result == null)
				{
					return "";
				}
				return new System.String(SupportClass.ToCharArray(SupportClass.ToByteArray(result)));
			}
			
		}

		/// <seealso cref="StorageAdapter.storePassword(java.lang.String) ">
		/// #storePassword(String)
		/// </seealso>
		/// <summary> Returns the last stored password
		/// 
		/// </summary>
		/// <returns>  the password is used to login this session
		/// </returns>
		/// <seealso cref="StorageAdapter.storePassword(java.lang.String) ">
		/// #storePassword(String)
		/// </seealso>
		/// <summary> Returns the last stored password
		/// 
		/// </summary>
		/// <returns>  the password is used to login this session
		/// </returns>
		protected internal virtual System.String Password
		{
			get
			{
				if (storageHandler == null)
				{
					return "";
				}
				sbyte[] result = storageHandler == null?null:storageHandler.read(STORAGE_KEY_PASSWORD);
				if (result == null)
				{
					return "";
				}
				byte[] password = SupportClass.ToByteArray(result);
				try
				{
					password = System.Security.Cryptography.ProtectedData.Unprotect(password, null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
				}
				catch (System.Security.Cryptography.CryptographicException)
				{
					// stored before passwords were encrypted
				}
				return new System.String(SupportClass.ToCharArray(password));
			}
			
		}

		/// <seealso cref="IPluginManager.getvoid ">
		/// #getFirstStart()
		/// </seealso>
		/// <seealso cref="IPluginManager.getvoid ">
		/// #getFirstStart()
		/// </seealso>
		protected internal virtual bool FirstStart
		{
			get
			{
				if (storageHandler == null)
				{
					return true;
				}
				return storageHandler.read(STORAGE_KEY_FIRST_START) == null;
			}
			
		}
		
		
		/// <summary>the storageHandler </summary>
		private IStorageHandler storageHandler;
		
		/// <summary> the pushPluginController. </summary>
		private PushPluginController ppc;
		
		protected internal StorageAdapter(IStorageHandler storageHandler, PushPluginController ppc)
		{
			this.ppc = ppc;
			
			this.storageHandler = storageHandler;
		}
		
		/// <summary> Stores all services in a byte field. This can later be accessed
		/// through <code>getAllServices()</code>.
		/// NOTICE: This is supposed to be done very often during the final release.
		/// Therefor reliablility, performance, memory allocation for garbage
		/// collector and datasize should be optimized. For that, the structure
		/// or content of this stored file may change.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual void  storeServices(Service[] toStore)
		{
			if (storageHandler == null)
			{
				return ;
			}
			System.IO.BinaryWriter out_Renamed = null;
			System.IO.MemoryStream result = new System.IO.MemoryStream();
			out_Renamed = new System.IO.BinaryWriter(result);
			PBSerialisor serialisor = new PBSerialisor(null, out_Renamed);
            
			try
			{
				Util.writeLong(out_Renamed, StorageAdapter.SERIALIZING_VERSION);
				
				Util.writeInt(out_Renamed, toStore.Length);
				for (int i = 0; i < toStore.Length; i++)
				{
					writeService(serialisor, out_Renamed, toStore[i]);
				}
				out_Renamed.Flush();
				storageHandler.store(STORAGE_KEY_SERVICES, SupportClass.ToSByteArray(result.ToArray()));
			}
			catch (System.IO.IOException e)
			{
				ppc.log(com.evrerio.me.client_modules.shared.gui.ILogger_Fields.ERROR, "(StorageAdapter) storeServices: IOException!" + e.Message);
				SupportClass.WriteStackTrace(e, Console.Error);
			}
		}
		
		private void  writeService(PBSerialisor pbserialisor, System.IO.BinaryWriter out_Renamed, Service toSerialize)
		{
			out_Renamed.Write(toSerialize.getServiceType());
			out_Renamed.Write(toSerialize.getID());
			out_Renamed.Write(toSerialize.ParentServiceID);
			out_Renamed.Write(toSerialize.getLastTransactionID());
			Util.writeIntLenString(out_Renamed, toSerialize.getName());
			Util.writeIntLenString(out_Renamed, toSerialize.IconUrl);
            Util.writeIntLenString(out_Renamed, toSerialize.ReactiveQueryString);
			out_Renamed.Write(toSerialize.getServiceState());
			sbyte[] sortingPrios = toSerialize.SortingPriorities;
			out_Renamed.Write((System.Byte) sortingPrios.Length);
			for (int i = 0; i < sortingPrios.Length; i++)
			{
				out_Renamed.Write(sortingPrios[i]);
			}
			out_Renamed.Write(toSerialize.getDeckPosition());
			
			Service.Scope[] scopes = toSerialize.getScopes();
			out_Renamed.Write((System.Byte) scopes.Length);
			for (int i = 0; i < scopes.Length; i++)
			{
				out_Renamed.Write(scopes[i].ScopeCode);
				Util.writeShortLenString(out_Renamed, scopes[i].ScopeLabel);
			}
			out_Renamed.Write((sbyte) toSerialize.CurrentScopeIndex);
			out_Renamed.Write(toSerialize.getAbsoluteScopeLabeling());
			out_Renamed.Write(toSerialize.FeedID);
			out_Renamed.Write(toSerialize.isRemovable());
			out_Renamed.Write(toSerialize.getAutoSuspendInSleepMode());
			out_Renamed.Write(toSerialize.ReadRememberTimeMins);
			out_Renamed.Write(! System.Object.ReferenceEquals(toSerialize.getConfigurationURL(), null));
			if (! System.Object.ReferenceEquals(toSerialize.getConfigurationURL(), null))
			{
				Util.writeShortLenString(out_Renamed, toSerialize.getConfigurationURL());
			}
			out_Renamed.Write(! System.Object.ReferenceEquals(toSerialize.NotificationString, null));
			if (! System.Object.ReferenceEquals(toSerialize.NotificationString, null))
			{
				Util.writeIntLenString(out_Renamed, toSerialize.NotificationString);
			}
			out_Renamed.Write(! System.Object.ReferenceEquals(toSerialize.UserToken, null));
			if (! System.Object.ReferenceEquals(toSerialize.UserToken, null))
			{
				Util.writeIntLenString(out_Renamed, toSerialize.UserToken);
			}
			out_Renamed.Write(toSerialize.LastAllReadTime);
			out_Renamed.Write(!(toSerialize.getPersistentEvent() == null));
			if (toSerialize.getPersistentEvent() != null)
			{
				toSerialize.getPersistentEvent().serialize(pbserialisor);
				out_Renamed.Write(toSerialize.getPersistentEvent().getRead());
			}
		}

		private Service readService(PBSerialisor pbserialisor, BinaryReader in_Renamed)
		{
			sbyte serviceType = (sbyte) (in_Renamed.ReadByte());
			Service toReturn;
			if (serviceType == SERVICE_TYPE_PARAMETRIC_CHAT)
			{
				toReturn = new com.evrerio.me.client_modules.shared.para_services.ParaServiceChat(in_Renamed.ReadInt64(), this.ppc);
			}
			else
			{
				toReturn = new Service(in_Renamed.ReadInt64(), ppc);
			}
			toReturn.ParentServiceID = in_Renamed.ReadInt64();
            toReturn.setLastTransactionID(in_Renamed.ReadInt32());
			toReturn.setName(Util.readIntLenString(in_Renamed));
			toReturn.IconUrl = Util.readIntLenString(in_Renamed);
            toReturn.ReactiveQueryString = Util.readIntLenString(in_Renamed);
			toReturn.setServiceState((sbyte) (in_Renamed.ReadByte()));
			toReturn.setServiceType(serviceType);
			int numSortFields = (sbyte) (in_Renamed.ReadByte());
			sbyte[] sortingFields = new sbyte[numSortFields];
			for (int i = 0; i < sortingFields.Length; i++)
			{
				sortingFields[i] = (sbyte) (in_Renamed.ReadByte());
			}
			toReturn.SortingPriorities = sortingFields;
		
			toReturn.setDeckPosition(in_Renamed.ReadInt16());
		
			// read the scopes;
			Service.Scope[] scopes = new Service.Scope[(sbyte) (in_Renamed.ReadByte())];
			for (int i = 0; i < scopes.Length; i++)
			{
				scopes[i] = new Service.Scope((sbyte) (in_Renamed.ReadByte()), Util.readShortLenString(in_Renamed));
			}
			toReturn.setScopes(scopes);
			toReturn.ScopeIndex = (sbyte) (in_Renamed.ReadByte());
			toReturn.setAbsoluteScopeLabeling(in_Renamed.ReadBoolean());
			toReturn.FeedID = in_Renamed.ReadInt64();
			toReturn.setRemovable(in_Renamed.ReadBoolean());
			toReturn.setAutoSuspendInSleepMode(in_Renamed.ReadBoolean());
			toReturn.ReadRememberTimeMins = in_Renamed.ReadInt32();
			//URL might by null.
			if (in_Renamed.ReadBoolean())
			{
				toReturn.setConfigurationURL(Util.readShortLenString(in_Renamed));
			}
			if (in_Renamed.ReadBoolean())
			{
				toReturn.NotificationString = Util.readIntLenString(in_Renamed);
			}
			if (in_Renamed.ReadBoolean())
			{
				toReturn.UserToken = Util.readIntLenString(in_Renamed);
			}
			toReturn.LastAllReadTime = in_Renamed.ReadInt64();
			if (in_Renamed.ReadBoolean())
			{
				ClientUserEvent result = new ClientUserEvent();
				result.deserialize(pbserialisor);
				toReturn.setPersistentEvent(result, in_Renamed.ReadBoolean());
			}
			toReturn.setSortingInvalid();
			return toReturn;
		}
		
		/// <summary> Changes the value of hasAcceptedEULA in the persistent storage.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual void  storeEulaAccepted(bool accepted)
		{
			if (storageHandler == null)
			{
				return ;
			}
			storageHandler.store(STORAGE_KEY_EULA_ACCEPTED, accepted?new sbyte[]{(sbyte) 1}:new sbyte[1]);
		}
		
		/// <seealso cref="IPluginManager.metricSystemStored() ">
		/// #metricSystemStored()
		/// </seealso>
		/// <summary> Returns whether the metric system usage flag was saved to the local storage.
		/// 
		/// </summary>
		/// <returns>  <code>true</code> when the information is found locally,
		/// <code>false</code> otherwise.
		/// </returns>
		/// <seealso cref="IPluginManager.metricSystemStored() ">
		/// #metricSystemStored()
		/// </seealso>
		/// <summary> Returns whether the metric system usage flag was saved to the local storage.
		/// 
		/// </summary>
		/// <returns>  <code>true</code> when the information is found locally,
		/// <code>false</code> otherwise.
		/// </returns>
		protected internal virtual bool metricSystemStored()
		{
			sbyte[] result = storageHandler == null?null:storageHandler.read(STORAGE_KEY_METRIC);
			return result != null && result.Length > 0;
		}
		
		/// <seealso cref="IPluginManager.useMetricSystem() ">
		/// #useMetricSystem();
		/// </seealso>
		/// <summary> Gets whether to use the metric system.
		/// 
		/// </summary>
		/// <returns>  <code>true</code> is the metric system should be used, <code>false</code>
		/// for the imperial one.
		/// </returns>
		/// <seealso cref="IPluginManager.useMetricSystem() ">
		/// #useMetricSystem();
		/// </seealso>
		/// <summary> Gets whether to use the metric system.
		/// 
		/// </summary>
		/// <returns>  <code>true</code> is the metric system should be used, <code>false</code>
		/// for the imperial one.
		/// </returns>
		protected internal virtual bool useMetricSystem()
		{
			sbyte[] data = storageHandler == null?null:storageHandler.read(STORAGE_KEY_METRIC);
			if (data == null || data.Length < 1)
			{
				return false;
			}
			return data[0] > 0;
		}
		
		/// <seealso cref="IPluginManager.setUseMetricSystem(boolean) ">
		/// #setUseMetricSystem(boolean)
		/// </seealso>
		/// <param name="useMetricSystem">  Flag if the metric system elements should be used (true) or the imperial
		/// one (false).
		/// </param>
		/// <seealso cref="IPluginManager.setUseMetricSystem(boolean) ">
		/// #setUseMetricSystem(boolean)
		/// </seealso>
		/// <param name="useMetricSystem">  Flag if the metric system elements should be used (true) or the imperial
		/// one (false).
		/// </param>
		protected internal virtual void  storeUseMetricSystem(bool useMetricSystem)
		{
			if (storageHandler != null)
			{
				storageHandler.store(STORAGE_KEY_METRIC, useMetricSystem?new sbyte[]{(sbyte) 1}:new sbyte[1]);
			}
		}
		
		/// <seealso cref="IPluginManager.languageStored() ">
		/// #languageStored();
		/// </seealso>
		/// <summary> Returns whether the language flag was stored locally.
		/// 
		/// </summary>
		/// <returns>  <code>true</code> when the information is found locally,
		/// <code>false</code> otherwise.
		/// </returns>
		/// <seealso cref="IPluginManager.languageStored() ">
		/// #languageStored();
		/// </seealso>
		/// <summary> Returns whether the language flag was stored locally.
		/// 
		/// </summary>
		/// <returns>  <code>true</code> when the information is found locally,
		/// <code>false</code> otherwise.
		/// </returns>
		protected internal virtual bool languageStored()
		{
			sbyte[] result = storageHandler == null?null:storageHandler.read(STORAGE_KEY_LANGUAGE);
			return result != null && result.Length > 0;
		}
		
		/// <since>  1.0
		/// </since>
		protected internal virtual void  storeLanguage(sbyte languageKey)
		{
			if (storageHandler == null)
			{
				return ;
			}
			storageHandler.store(STORAGE_KEY_LANGUAGE, new sbyte[]{languageKey});
		}
		
		/// <summary> Changes the value which defines whether the GPS should be used in the
		/// persistent storeage.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual void  storeUseGPS(bool useGps)
		{
			if (storageHandler != null)
			{
				storageHandler.store(STORAGE_KEY_USE_GPS, useGps?new sbyte[]{(sbyte) 1}:new sbyte[1]);
			}
		}
		
		/// <summary> Stores the information about which quick tips were shown yet on the
		/// mobile device.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual void  storeQuickTipsShown(bool[] shown)
		{
			if (storageHandler == null)
			{
				return ;
			}
			sbyte[] toStore = new sbyte[]{(sbyte) 0};
			for (int i = 0; i < shown.Length; i++)
			{
				toStore[0] |= (sbyte) (shown[i]?(1 << i):0);
			}
			storageHandler.store(STORAGE_KEY_QUICK_TIPS_SHOWN, toStore);
		}
		
		/// <summary> Stores all pinned events in a byte field. This can later be accessed
		/// through <code>loadPinnedEvents()</code>.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual void  storePinnedEvents(PushEvent[] toStore)
		{
			if (storageHandler == null)
			{
				return ;
			}
			System.IO.BinaryWriter out_Renamed = null;
			System.IO.MemoryStream result = new System.IO.MemoryStream(toStore.Length * 64);
			out_Renamed = new System.IO.BinaryWriter(result);
			PBSerialisor serialisor = new PBSerialisor(null, out_Renamed);
			try
			{
				Util.writeLong(out_Renamed, StorageAdapter.SERIALIZING_VERSION);
				
				Util.writeInt(out_Renamed, toStore.Length);
				for (int i = 0; i < toStore.Length; i++)
				{
					writePushEvent(serialisor, out_Renamed, toStore[i]);
				}
				out_Renamed.Flush();
				storageHandler.store(STORAGE_KEY_PINNED_EVENTS, SupportClass.ToSByteArray(result.ToArray()));
			}
			catch (System.IO.IOException e)
			{
				TraXLog.log(TRAX_LOG_ERROR, "(StorageAdapter) storePinnedEvents: IOException!", e);
			}
		}
		
		/// <seealso cref="IPluginManager.loadReadQueue(com.evrerio.trax.event.info.lruqueue.LruQueue) ">
		/// #loadReadQueue(LruQueue)
		/// </seealso>
		/// <seealso cref="IPluginManager.loadReadQueue(com.evrerio.trax.event.info.lruqueue.LruQueue) ">
		/// #loadReadQueue(LruQueue)
		/// </seealso>
		protected internal virtual void  loadReadQueue(LruQueue toFill)
		{
			loadQueue(toFill, STORAGE_KEY_READ_QUEUE);
		}
		
		/// <seealso cref="IPluginManager.loadNotifyQueue(com.evrerio.trax.event.info.lruqueue.LruQueue) ">
		/// #loadNotifyQueue(LruQueue)
		/// </seealso>
		/// <seealso cref="IPluginManager.loadNotifyQueue(com.evrerio.trax.event.info.lruqueue.LruQueue) ">
		/// #loadNotifyQueue(LruQueue)
		/// </seealso>
		protected internal virtual void  loadNotifyQueue(LruQueue toFill)
		{
			loadQueue(toFill, STORAGE_KEY_NOTIFIED_QUEUE);
		}
		
		private void  loadQueue(LruQueue toFill, System.String key)
		{
			sbyte[] raw = storageHandler == null?null:storageHandler.read(key);
			if (raw == null)
			{
				return ;
			}
			
			System.IO.MemoryStream result = new System.IO.MemoryStream(SupportClass.ToByteArray(raw));
			try
			{
				toFill.deserialize(new ClientSerialisor(new System.IO.BinaryReader(result), null));
				result.Close();
			}
			catch (System.Exception)
			{
				ppc.log(ILogger_Fields.ERROR, "loading of queue failed: " + key);
			}
		}
		
		/// <seealso cref="IPluginManager.storeReadQueue(com.evrerio.trax.event.info.lruqueue.LruQueue) ">
		/// #storeReadQueue(LruQueue)
		/// </seealso>
		/// <seealso cref="IPluginManager.storeReadQueue(com.evrerio.trax.event.info.lruqueue.LruQueue) ">
		/// #storeReadQueue(LruQueue)
		/// </seealso>
		protected internal virtual void  storeReadQueue(LruQueue toStore)
		{
			storeQueue(toStore, STORAGE_KEY_READ_QUEUE);
			ppc.log(com.evrerio.me.client_modules.shared.gui.ILogger_Fields.INFO, "[StorageAdapter] readQueue stored with " + toStore.size() + " elements");
		}
		
		/// <seealso cref="IPluginManager.storeNotifyQueue(com.evrerio.trax.event.info.lruqueue.LruQueue) ">
		/// #storeNotifyQueue(LruQueue)
		/// </seealso>
		/// <seealso cref="IPluginManager.storeNotifyQueue(com.evrerio.trax.event.info.lruqueue.LruQueue) ">
		/// #storeNotifyQueue(LruQueue)
		/// </seealso>
		protected internal virtual void  storeNotifyQueue(LruQueue toStore)
		{
			storeQueue(toStore, STORAGE_KEY_NOTIFIED_QUEUE);
		}
		
		private void  storeQueue(LruQueue toStore, System.String key)
		{
			if (storageHandler == null)
			{
				return ;
			}
			System.IO.MemoryStream result = new System.IO.MemoryStream(toStore.size() * 8);
			try
			{
				toStore.serialize(new ClientSerialisor(null, new System.IO.BinaryWriter(result)));
				storageHandler.store(key, SupportClass.ToSByteArray(result.ToArray()));
				result.Close();
			}
			catch (System.IO.IOException)
			{
				ppc.log(ILogger_Fields.DEBUG, "[StorageAdapter] storing of queue failed: " + key);
			}
		}

		/// <summary> Retrieves all stored pinned events.
		/// 
		/// </summary>
		/// <returns> <code>null</code> in case of an error when reading the data.
		/// </returns>
		/// <throws>  IOException </throws>
		/// <summary>                     On errors on the reading stream.
		/// </summary>
		/// <since>   1.0
		/// </since>
		protected internal virtual PushEvent[] loadPinnedEvents()
		{
			if (storageHandler == null)
			{
				return new PushEvent[]{};
			}
			sbyte[] raw = storageHandler == null?null:storageHandler.read(STORAGE_KEY_PINNED_EVENTS);
			if (raw == null)
			{
				return null;
			}

			PushEvent[] tempPinnedEvents = null;
			System.IO.BinaryReader @in = new System.IO.BinaryReader(new MemoryStream(SupportClass.ToByteArray(raw)));
			
			try
			{
				long version = Util.readLong(@in);
				
				if (version != SERIALIZING_VERSION)
				{
					TraXLog.log(TRAX_LOG_ERROR, "[StorageAdapter] read a too old version (" + version + "). Aborted.");
					return new PushEvent[]{};
				}
				
				int size = Util.readInt(@in);
				tempPinnedEvents = new PushEvent[size];
				
				PBSerialisor serialisor = new PBSerialisor(@in, null);
				
				for (int i = 0; i < size; i++)
				{
					tempPinnedEvents[i] = readPushEvent(serialisor, @in);
				}
			}
			catch (System.Exception)
			{
				TraXLog.log(TRAX_LOG_ERROR, "(StorageAdapter) getPinnedEvents: IOException!");
				tempPinnedEvents = new PushEvent[]{};
			}
			return tempPinnedEvents;
		}
		
		private void  writePushEvent(PBSerialisor serialisor, System.IO.BinaryWriter out_Renamed, PushEvent toStore)
		{
			serialisor.writeUserEvent(toStore);
			
			out_Renamed.Write(toStore.getSubscriptionId());
			out_Renamed.Write(toStore.isChatBlocked());
			out_Renamed.Write(toStore.getReceptionDate().Ticks);
			out_Renamed.Write(toStore.TriggerDistanceMeters);
			int upper = toStore.PreviousChatMessages.Count;
			int first = System.Math.Max(0, upper - DefaultOptions.MAX_CHAT_EVENT_STORAGE_HISTORY);
			out_Renamed.Write(upper - first);
			ChatMessage currentMessage;
			for (int i = first; i < upper; i++)
			{
				currentMessage = (ChatMessage) toStore.PreviousChatMessages[i];
				Util.writeIntLenString(out_Renamed, currentMessage.getMessage());
				out_Renamed.Write(currentMessage.getMessageStatus());
				out_Renamed.Write(currentMessage.getDate().Ticks);
			}
		}
		
		private PushEvent readPushEvent(PBSerialisor pbserialisor, System.IO.BinaryReader in_Renamed)
		{
			ClientUserEvent pevent = new ClientUserEvent();
			pbserialisor.readUserEvent(pevent);
			long subscriptionID = in_Renamed.ReadInt64();
		
			PushEvent toRead = new PushEvent(pevent, subscriptionID, ppc);
			toRead.setChatBlocked(in_Renamed.ReadBoolean());
			toRead.setPinned(true);
			toRead.setRead(true);
			System.DateTime tmpDate = new System.DateTime(in_Renamed.ReadInt64());
			toRead.setReceptionDate(ref tmpDate);
			toRead.TriggerDistanceMeters = in_Renamed.ReadInt32();
			
			int numMessages = in_Renamed.ReadInt32();
			ArrayList chatMessags = ArrayList.Synchronized(new ArrayList(10));
			for (int i = 0; i < numMessages; i++)
			{
				ChatMessage currentMessage = new ChatMessage(Util.readIntLenString(in_Renamed));
				currentMessage.setMessageStatus((sbyte) (in_Renamed.ReadByte()));
				System.DateTime tmpDate2 = new System.DateTime(in_Renamed.ReadInt64());
				currentMessage.setDate(ref tmpDate2);
				chatMessags.Add(currentMessage);
			}
			toRead.ChatMessages = chatMessags;
			
			return toRead;
		}
		
		/// <summary> Stores the last user name used.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual void  storeUserName(System.String toStore)
		{
			if (storageHandler != null)
			{
				storageHandler.store(STORAGE_KEY_USER_NAME, SupportClass.ToSByteArray(SupportClass.ToByteArray(toStore)));
			}
		}
		
		/// <summary> Stores the last password used, encrypted for this user of the device.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual void  storePassword(System.String toStore)
		{
			if (storageHandler != null)
			{
				storageHandler.store(STORAGE_KEY_PASSWORD, SupportClass.ToSByteArray(System.Security.Cryptography.ProtectedData.Protect(SupportClass.ToByteArray(toStore), null, System.Security.Cryptography.DataProtectionScope.CurrentUser)));
			}
		}
		
		/// <summary> Store whether the first start of the application has been done and the
		/// confirmations gathered.
		/// 
		/// </summary>
		/// <since>  1.0
		/// </since>
		protected internal virtual void  storeFirstStartDone(bool done)
		{
			if (storageHandler != null)
			{
				storageHandler.store(STORAGE_KEY_FIRST_START, done?new sbyte[1]:null);
			}
		}
	}
}
