/*
 * Builds a menu action whose title is the action's custom label or a provided send-SMS string, and
 * whose run opens the device's SMS compose form for the action's number.
 */
using System;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared.events;
using RensaRix;
using Microsoft.WindowsMobile.PocketOutlook;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using com.evrerio.me.client_modules.shared;
using Action = com.evrerio.me.shared.events.Action;

namespace RensaRix.WinMoActions
{
	class WinMoSMSAction : AWinMoAction
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="a">«the action»</param>
		public WinMoSMSAction(Action a, IPushEvent e) : base(a, e) {
			string label = a.CustomLabel;
			// A null label and an empty label both fall back to the provided string.
			Title = label != null && label !="" ? label :  StringProvider.instance().getString(IStringProvider_Fields.STRING_SEND_SMS);
			
			
		}

		/// <summary>
		/// «Executing the action»
		/// </summary>
		public override void executeImpl() {
			SmsAction action = Action as SmsAction;
			
			// This only displays the prefilled form, so the user still edits and sends the
			// message.
			MessagingApplication.DisplayComposeForm(new SmsMessage(action.Number, "Please insert text ..."));
		}
	}
}
