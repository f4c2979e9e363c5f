/*
 * Holds one chat message with its text, a send status, a creation time and an error code that
 * callers set separately. The two-argument constructor marks the message either as received from
 * the remote side or as not yet sent. Equals and GetHashCode treat text and status together as the
 * message's identity.
 */
using System;

namespace com.evrerio.me.client_modules.shared
{
	using IChatMessage = com.evrerio.me.client_modules.shared.gui.IChatMessage;
	using IChatMessage_Fields = com.evrerio.me.client_modules.shared.gui.IChatMessage_Fields;
	
	
	public class ChatMessage : IChatMessage
	{
		virtual public int ErrorCode
		{
			get
			{
				return errorCode;
			}
			
			set
			{
				errorCode = value;
			}
			
		}
		
		private int errorCode;
		protected internal sbyte messageStatus;
		protected internal string message;
		protected internal DateTime date;
		
		public ChatMessage(string message)
		{
			this.message = message;
			this.messageStatus = IChatMessage_Fields.MESSAGE_UNSENT_YET;
			// Rebuilds the current local time from its ticks alone, so the stored DateTime has
			// Unspecified kind rather than Local.
			this.date = new DateTime(System.DateTime.Now.Ticks);
		}
		
		public ChatMessage(string message, bool fromRemote):this(message)
		{
			this.messageStatus = fromRemote?IChatMessage_Fields.MESSAGE_FROM_REMOTE:IChatMessage_Fields.MESSAGE_UNSENT_YET;
		}
		
		public virtual string getMessage()
		{
			return message;
		}
		
		public virtual void setMessage(string message)
		{
			this.message = message;
		}
		
		public virtual sbyte getMessageStatus()
		{
			return messageStatus;
		}
		
		public virtual void setMessageStatus(sbyte messageStatus)
		{
			this.messageStatus = messageStatus;
		}
		
		public  override bool Equals(object obj)
		{
			// Requires the exact same runtime class, so a subclass instance never equals a plain
			// ChatMessage. Date and ErrorCode take no part in the comparison.
			if (obj != null && obj.GetType() == this.GetType())
			{
				if ((this.message == null) ? (((ChatMessage) obj).message == null) : this.message.Equals(((ChatMessage) obj).message))
				{
					return this.messageStatus == ((ChatMessage) obj).messageStatus;
				}
			}
			return false;
		}
		
		public virtual DateTime getDate()
		{
			return date;
		}
		/// <summary>
		/// Only copies the value; the ref parameter is never written back.
		/// </summary>
		public virtual void  setDate(ref DateTime date)
		{
			this.date = date;
		}
		
		/// <summary>
		/// Hashes the text and status, which Equals compares, so equal messages hash alike.
		/// </summary>
		public  override int GetHashCode()
		{
			return unchecked(((message == null) ? 0 : message.GetHashCode()) * 31 + messageStatus);
		}
	}
}
