/*
 * A notification delivery result made of a status byte and optional message bytes, serialised
 * through Serialisor with an int-length trailer that readers skip. ToString renders the message as
 * UTF-8 text for display.
 */
using System;
using System.IO;

namespace com.evrerio.trax.shared.saps.synch
{
	
	public class SingleTargetNotificationResponse:com.evrerio.trax.shared.io.Serialisable
	{
		virtual public sbyte[] ResponseMessage
		{
			get
			{
				return msg;
			}
			set
			{
				msg = value;
			}
		}
		virtual public sbyte DeliveryStatus
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}
		
		/// <summary>
		/// Raw message bytes; they may be null, as with the constructors that take only a status
		/// code.
		/// </summary>
		private sbyte[] msg;
		private sbyte status;
		
		public SingleTargetNotificationResponse()
		{
		}
		
		/// <summary>
		/// Sets only the status and leaves msg null.
		/// </summary>
		public SingleTargetNotificationResponse(sbyte code)
		{
			status = code;
		}
		
		public SingleTargetNotificationResponse(sbyte code, sbyte[] msg)
		{
			status = code;
			this.msg = msg;
		}
		
		public virtual void  deserialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			s.readSingleTargetNotificationResponse(this);
			s.skipIntLenBytesOfNewerVersion();
		}
		
		public virtual void  serialize(com.evrerio.trax.shared.io.Serialisor s)
		{
			s.writeSingleTargetNotificationResponse(this);
			s.writeZeroIntLenBytesForNewerVersion();
		}
		
		public virtual void  v1SkipAware()
		{
		}
		
		public override System.String ToString()
		{
			System.String result;
			try
			{
				// Example: status 0 with a null msg gives "status: 0, msg: null"; otherwise the
				// signed bytes are converted to bytes and decoded as UTF-8.
				result = "status: " + status + ", msg: " + (msg == null?"null":System.Text.Encoding.GetEncoding("UTF-8").GetString(SupportClass.ToByteArray(msg)));
			}
			catch (System.IO.IOException)
			{
				// Takes a char-conversion path instead of UTF-8 decoding when an IOException is
				// caught.
				result = "status: " + status + ", msg: " + new System.String(SupportClass.ToCharArray(SupportClass.ToByteArray(msg)));
			}
			return result;
		}
	}
}
