/*
 * Analytics event with type code 4 that carries a duration, a client platform string and a client
 * version. Serialization runs in a fixed order: the base class fields first, then these three
 * through the Serialisor, then an empty block that newer versions can extend.
 */
using System;
namespace com.evrerio.trax.shared.analytics
{
	
	[Serializable]
	public class FirstClientEvent:ClientEvent
	{
		virtual public int TimeTakenInMillis
		{
			get
			{
				return timeTakenInMillis;
			}
			
			set
			{
				this.timeTakenInMillis = value;
			}
			
		}
		/// <summary>
		/// Appends the three fields to the base info with # separators; e.g. base "X", 250 ms,
		/// platform "abc" and version 3 give "X#250#abc#3".
		/// </summary>
		override public System.String TypeSpecificInfo
		{
			get
			{
				return base.TypeSpecificInfo + "#" + timeTakenInMillis + "#" + clientPlatform + "#" + clientVersion;
			}
			
		}
		virtual public long ClientVersion
		{
			get
			{
				return clientVersion;
			}
			
			set
			{
				this.clientVersion = value;
			}
			
		}
		virtual public System.String ClientPlatform
		{
			get
			{
				return clientPlatform;
			}
			
			set
			{
				this.clientPlatform = value;
			}
			
		}
		/// <summary>
		/// The -1 values and the empty string stay in place for any field that is never set.
		/// </summary>
		private int timeTakenInMillis = - 1;
		private long clientVersion = - 1;
		private string clientPlatform = "";

		public FirstClientEvent()
		{
			eventType = 4;
		}
		
		public FirstClientEvent(int timeTakenInMillis):this()
		{
			this.timeTakenInMillis = timeTakenInMillis;
		}
		
		public override System.String ToString()
		{
			return "FirstClientEvent (" + timeTakenInMillis + ")";
		}
		
		public override void  serialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			// The write order must mirror deserialize: base fields, this event's fields, then the
			// empty extension block.
			base.serialize(s);
			s.writeFirstClientEvent(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  deserialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			base.deserialize(s);
			s.readFirstClientEvent(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
	}
}
