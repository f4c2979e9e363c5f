namespace com.evrerio.trax.client.positiontrack.cellid
{
	using com.evrerio.trax.shared;
	using com.evrerio.trax.shared.io.logging;
	
	/// <summary> Checks if an active SIM has another MCC than the one using for this
	/// registration. If so this is an indicator of being roaming. This class
	/// memorizes whatever MCC is used when registering and compares every
	/// MCCChanged notification with this reference.
	/// 
	/// </summary>
	public class RoamingMonitor:IRoamingMonitor
	{
		private static RoamingMonitor instance_Renamed_Field;
		private TraXClient tc;
		/// <summary>
		/// -1 means no home MCC known yet.
		/// </summary>
		private int mcc = - 1;
		private IStorageHandler storageHandler;
		
		/// <summary>
		/// This should either get the MCC value as determined on the device by
		/// whatever means are available, or should retrieve it from the emulator
		/// if this is running there.
		/// 
		/// </summary>
		public virtual int MCC
		{
			// Ignored until init has supplied storage. The first value seen becomes the stored
			// home MCC; a later different value replaces mcc and notifies the client.
			set
			{
				if (storageHandler != null)
				{
					if (mcc == - 1)
					{
						mcc = value;
						storeMCC(value);
					}
					
					if (value != mcc)
					{
						// The new value becomes the reference, so only changes are reported, not
						// each roaming notification.
						mcc = value;
						tc.MCCChanged();
					}
				}
			}
			
		}
		
		public RoamingMonitor()
		{
		}
		
		public static void  create()
		{
			if (instance_Renamed_Field == null)
			{
				instance_Renamed_Field = new RoamingMonitor();
			}
		}
		
		public static RoamingMonitor instance()
		{
			return instance_Renamed_Field;
		}
		
		/// <summary>
		/// {@inheritDoc}
		/// 
		/// </summary>
		public virtual void  init(TraXClient tc, IStorageHandler storageHandler)
		{
			this.storageHandler = storageHandler;
			this.tc = tc;
			
			// A stored home MCC from an earlier run takes precedence; otherwise -1 lets the next
			// MCC set become home.
			mcc = checkForMCC();
		}
		
		private int checkForMCC()
		{
			sbyte[] buf = storageHandler.read("home_MCC");
			if (buf != null)
			{
				try
				{
					System.IO.MemoryStream bais = new System.IO.MemoryStream(SupportClass.ToByteArray(buf));
					System.IO.BinaryReader dis = new System.IO.BinaryReader(bais);
					// Reads the 4-byte little-endian int written by storeMCC.
					int res = dis.ReadInt32();
					dis.Close();
					bais.Close();
					return res;
				}
				catch (System.IO.IOException e)
				{
					TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "Exception while reading \"home MCC\"", e);
				}
			}
			// Missing or unreadable storage falls back to unknown.
			return - 1;
		}
		
		private void  storeMCC(int mcc)
		{
			try
			{
				System.IO.MemoryStream baos = new System.IO.MemoryStream();
				System.IO.BinaryWriter dos = new System.IO.BinaryWriter(baos);
				dos.Write(mcc);
				storageHandler.store("home_MCC", SupportClass.ToSByteArray(baos.ToArray()));
				dos.Close();
				baos.Close();
			}
			catch (System.IO.IOException e)
			{
				TraXLog.log(TraXLog.LOG_LEVEL_WARNING, "Exception while storing \"home MCC\"", e);
			}
		}
	}
}
