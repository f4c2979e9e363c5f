using System;
using com.evrerio.trax.shared.io;

namespace com.evrerio.trax.shared.analytics
{
	/// <summary> information about how often /when pushMon had to be rebooted</summary>
	public class RestartClientEvent:ClientEvent
	{
		public RestartClientEvent():base()
		{
			// Event type 2 marks a client restart.
			eventType = 2;
		}
		
		public override System.String ToString()
		{
			return "RestartClientEvent";
		}
		
		public override void  serialize(Serialisor s)
		{
			// The base event data comes first, then the empty short-length block; deserialize
			// reads in the same order.
			base.serialize(s);
			s.writeZeroShortLenBytesForNewerVersion();
		}
		
		public override void  deserialize(Serialisor s)
		{
			base.deserialize(s);
			s.skipShortLenBytesOfNewerVersion();
		}
		
		public override void  v1SkipAware()
		{
			// no backwards compatibility fields in first version
		}
	}
}
