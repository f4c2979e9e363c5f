/*
 * Callback told when a chat message completes, with a success flag byte.
 */
using com.evrerio.me.client_modules.shared;


namespace com.evrerio.me.client_modules.shared
{
	public interface IChatListener
	{
		void  messageComplete(sbyte successflag);
	}
}
