/*
 * A content block that exposes the linked push event's earlier chat messages instead of holding
 * data itself. It is never serialized, so serialize and deserialize both throw. Equality compares
 * only the runtime type, so any two ChatBlocks are equal and share a hash code.
 */
using System;
using System.Collections;
using PBSerialisor = com.evrerio.me.shared.io.PBSerialisor;
using ContentBlock = com.evrerio.me.shared.events.ContentBlock;
namespace com.evrerio.me.client_modules.shared
{
	
	public class ChatBlock:ContentBlock
	{
		virtual public System.Collections.ArrayList ChatMessages
		{
			get
			{
				return linkedEvent.PreviousChatMessages;
			}
			
		}
		override public sbyte ContentBlockType
		{
			get
			{
				return com.evrerio.me.shared.constants.PBConstants.CONTENT_BLOCK_CHAT;
			}
			
		}
		
		/// <summary>
		/// Set by the constructor; ChatMessages reads through it on each access, so it shows the
		/// event's current list.
		/// </summary>
		internal PushEvent linkedEvent;
		
		public ChatBlock(PushEvent pushEvent)
		{
			linkedEvent = pushEvent;
		}
		
		public override void  deserialize(PBSerialisor s)
		{
			throw new System.SystemException("Tried to deserialize a ChatBlock!");
		}
		
		public override void  serialize(PBSerialisor s)
		{
			throw new System.SystemException("Tried to serialize a ChatBlock!");
		}
		
		public override void  v1SkipAware()
		{
			// we will not be serialized in the first place
		}

        public override bool Equals(object obj)
        {
            return (obj != null) && (obj.GetType() == this.GetType());
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }
	}
}
