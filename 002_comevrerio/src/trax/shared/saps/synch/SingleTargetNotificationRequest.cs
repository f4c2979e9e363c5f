namespace com.evrerio.trax.shared.saps.synch
{
	using Serialisable = com.evrerio.trax.shared.io.Serialisable;
	using Serialisor = com.evrerio.trax.shared.io.Serialisor;

	/// <summary>
	/// This has the following usecase: client is connected (console channel), loses connection, then re-connect on 
	/// another console channel, in this case, we need to die/close on the 1st console channel, while at the same time, we need
	/// to notify em server of the existence of the 2nd console channel. The handler for addNotificationMsg/removeNotification is 
	/// on the 2nd channel but we need to notify em processor of this request (addNotificationMsg/removeNotification). 
	/// So this op serves as the msg for em server to notify em processor to live on, and signal the 2nd console channel handler
	/// on what to do to that console channel. The 2nd console channel die signal needs to be sent only to the handler on that channel,
	/// not to the em process, so that the req processor loop can continue - the argument will not be valid once we
	/// die...
	/// </summary>

	public class SingleTargetNotificationRequest : Serialisable
	{
		/// <summary>
		/// The getter here is IntermediateHandlerMsg but the setter is named IntermediateHandleMsg,
		/// so they are two separate properties and neither can be used alone for read and write.
		/// </summary>
		private sbyte[] intermediateHandlerMsg;
		private sbyte[] msg;
		/// <summary>
		/// Defaults to 0. This is the value used by the single-argument constructor.
		/// </summary>
		private sbyte nextHandler = (sbyte) 0;

		public virtual sbyte[] IntermediateHandlerMsg
		{
			get
			{
				return intermediateHandlerMsg;
			}
		}

		public virtual sbyte[] IntermediateHandleMsg
		{
			set
			{
				this.intermediateHandlerMsg = value;
			}
		}


		public virtual sbyte[] Msg
		{
			get
			{
				return msg;
			}
			set
			{
				this.msg = value;
			}
		}


		public virtual sbyte NextHandler
		{
			get
			{
				return nextHandler;
			}
			set
			{
				this.nextHandler = value;
			}
		}


		/// <summary>
		/// For serialization purpose
		/// </summary>
		public SingleTargetNotificationRequest()
		{
		}

		/// <summary>
		/// Without an intermediate message, that field stays null, and readers and serialisers must
		/// accept null.
		/// </summary>
		public SingleTargetNotificationRequest(sbyte[] msg, sbyte handlerAtTarget) : this(msg, handlerAtTarget, (sbyte[]) null)
		{
		}

		public SingleTargetNotificationRequest(sbyte[] msg, sbyte handlerAtTarget, sbyte[] intermediateHandlerMsg)
		{
			this.msg = msg;
			this.nextHandler = handlerAtTarget;
			this.intermediateHandlerMsg = intermediateHandlerMsg;
		}

		/// <summary>
		/// For json version
		/// </summary>
		public SingleTargetNotificationRequest(sbyte[] msg) : this(msg, (sbyte) 0)
		{
		}

		/// <summary>
		/// This class skips and writes int-length trailers while the shapes use short ones, and
		/// each side must use the same width as its peer.
		/// </summary>
		public virtual void deserialize(Serialisor s)
		{
			s.readSingleTargetNotificationRequest(this);
			s.skipIntLenBytesOfNewerVersion();
		}

		public virtual void serialize(Serialisor s)
		{
			s.writeSingleTargetNotificationRequest(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}

		public virtual void v1SkipAware()
		{
		}
	}
} // namespace com.evrerio.trax.shared.saps.synch
