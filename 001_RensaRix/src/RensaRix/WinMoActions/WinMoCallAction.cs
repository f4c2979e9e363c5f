/*
 * Action that calls the number held in the event's CallAction. Its title is the custom label, or
 * the localised call string when that label is null or empty.
 */
namespace RensaRix.WinMoActions
{
    using System;
    using com.evrerio.me.shared.events;
    using Microsoft.Wireless;
    using com.evrerio.me.client_modules.shared;
    using com.evrerio.me.client_modules.shared.gui;
    using Action = com.evrerio.me.shared.events.Action;

    class WinMoCallAction : AWinMoAction
    {
        public WinMoCallAction(Action a, IPushEvent e) : base(a, e) {
            string l = a.CustomLabel;
            this.Title = l != null && l != "" ? l : StringProvider.instance().getString(IStringProvider_Fields.STRING_CALL);
        }

        public override void executeImpl()
        {
            // The cast uses "as", so this expects the wrapped action to be a CallAction.
            CallAction ca = this.Action as CallAction;
            Phone.MakeCall(ca.Number, true);
        }
    }
}
