/*
 * Base for analytics events. Time, event type and the first-usage flag are written and read
 * through the Serialisor's client event methods, each followed by an extension block for newer
 * versions. Subclasses append their own section and block after the base ones. getEvent turns a
 * type id into an empty instance to deserialize into. Equality and hashing use only type, flag and
 * time.
 */
namespace com.evrerio.trax.shared.analytics
{
	
	using com.evrerio.trax.shared.io;
	
	public abstract class ClientEvent:Serialisable
	{
		
		virtual public long Time
		{
			set
			{
				this.time = value;
			}
			
			get
			{
				return time;
			}
			
		}
		virtual public sbyte EventType
		{
			set
			{
				this.eventType = value;
			}
			
			get
			{
				return this.eventType;
			}
			
		}
		virtual public bool FirstTimeUsage
		{
			set
			{
				this.firstTimeUsage = value;
			}
			
			get
			{
				return firstTimeUsage;
			}
			
		}
		virtual public System.String TypeSpecificInfo
		{
			get
			{
				return "";
			}
			
		}
		
		private long time;
		protected internal sbyte eventType;
		protected internal bool firstTimeUsage;
		/// <summary>
		/// RoamingClientEvent declares its own roaming field, and its constructor and property use
		/// that one instead of this field.
		/// </summary>
		protected internal bool roaming;
		
		public virtual void  deserialize(Serialisor s)
		{
			s.readClientEvent(this);
			// Skips any bytes that a newer version appended after the base section.
			s.skipShortLenBytesOfNewerVersion();
		}

        public virtual void serialize(Serialisor s)
        {
            s.writeClientEvent(this);
            s.writeZeroShortLenBytesForNewerVersion();
        }
		
		public abstract void  v1SkipAware();
		
		public static ClientEvent getEvent(sbyte id)
		{
			

			// The cases are not in numeric order, but each id maps to exactly one class; any other
			// id throws a SystemException.
			switch (id)
			{
				
				case 1: 
					return new HelpClientEvent();
				
				case 5: 
					return new ChannelOpenClientEvent();
				
				case 4: 
					return new FirstClientEvent();
				
				case 2: 
					return new RestartClientEvent();
				
				case 3: 
					return new TutorialClientEvent();
				
				case 7: 
					return new ChannelCloseEvent();
				
				case 6: 
					return new ActionClientEvent();

				case 8:
					return new PageViewClientEvent();					
					
				default: 
					throw new System.SystemException("Unknown client event id " + id);
				
			}
		}
		
		public  override int GetHashCode()
		{
			int prime = 31;
			int result = 1;
			result = prime * result + eventType;
			result = prime * result + (firstTimeUsage?1231:1237);
			// Folds the 64-bit time into 32 bits by XOR-ing its upper half, shifted down unsigned,
			// into the lower half.
			result = prime * result + (int) (time ^ (SupportClass.URShift(time, 32)));
			return result;
		}
		
		public  override bool Equals(System.Object obj)
		{
			if (this == obj)
				return true;
			if (obj == null)
				return false;
			// The runtime types must match exactly, and fields declared only in subclasses are not
			// compared.
			if (GetType() != obj.GetType())
				return false;
			ClientEvent other = (ClientEvent) obj;
			if (eventType != other.eventType)
				return false;
			if (firstTimeUsage != other.firstTimeUsage)
				return false;
			if (time != other.time)
				return false;
			return true;
		}
	}
	
	public class RoamingClientEvent:ClientEvent
	{
		virtual public bool Roaming
		{
			get
			{
				return roaming;
			}
			
			set
			{
				this.roaming = value;
			}
			
		}
		
		private bool roaming;
		
		public RoamingClientEvent(bool roaming)
		{
			this.roaming = roaming;
		}
		
		public override void  serialize(Serialisor s)
		{
			// The base section and its block come first, then the roaming section and its block;
			// deserialize reads them in the same order.
			base.serialize(s);
			s.writeRoamingClientEvent(this);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  deserialize(Serialisor s)
		{
			base.deserialize(s);
			s.readRoamingClientEvent(this);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
		}
	}
}
