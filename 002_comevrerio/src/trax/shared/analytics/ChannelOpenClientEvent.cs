using System;
using com.evrerio.trax.client.io;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.io.logging;

namespace com.evrerio.trax.shared.analytics
{

	/// <summary>
	/// A "ChannelOpenClientEvent" is a client event, i.e. something that gets sent
	/// from the client to the server. The client creates it when a channel is opened. 
	/// </summary>
	public class ChannelOpenClientEvent : ClientEventWithSubscriptionID
	{
		/// <summary>
		/// The no-argument form passes -1 as the subscription id.
		/// </summary>
		public ChannelOpenClientEvent() : this(-1)
		{
		}
		public ChannelOpenClientEvent(long subId) : base(subId)
		{
			// Event type 5 identifies this class among client events.
			eventType = 5;
		}

		public override System.String ToString()
		{
			return "ChannelOpenClientEvent";
		}
	}
}
