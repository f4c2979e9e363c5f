using System;

namespace com.evrerio.me.client_modules.shared.gui
{


		
	/// <summary>
	/// The idea of this interface is keep the chat dialog implementation
	/// the same in different plugins, and give the possiblity to handle overtake
	/// messages by SoundAdvertising(displaySMessage(String)) </summary>
	public interface IChatMessage
	{
		/// <summary>
		/// A single chat line as shown in the chat dialog.
		/// </summary>
		String getMessage();

		sbyte getMessageStatus();

		DateTime getDate();
	}

}
