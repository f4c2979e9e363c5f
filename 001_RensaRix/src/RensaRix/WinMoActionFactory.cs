using com.evrerio.me.shared.events;
using com.evrerio.me.client_modules.shared.gui;
using RensaRix.UI;
using RensaRix.WinMoActions;
using Action = com.evrerio.me.shared.events.Action;

namespace RensaRix
{
    /// <summary>
    /// Turns an event's action into menu entries: call, SMS, web page and map. An action list gives
    /// the entries of the actions it holds, in order; action types without a screen here give none.
    /// </summary>
    class WinMoActionFactory
    {
        public static void actionsToMenu(Action a, ViewableMenu menu, IViewable frame, IPushEvent e)
        {
            if (a == null)
            {
                return;
            }
            switch (a.ActionType)
            {
                case com.evrerio.me.shared.constants.PBConstants.ACTION_LIST:
                    Action[] actions = ((ActionList)a).Actions;
                    for (int i = 0; actions != null && i < actions.Length; i++)
                    {
                        actionsToMenu(actions[i], menu, frame, e);
                    }
                    break;

                case com.evrerio.me.shared.constants.PBConstants.ACTION_OPEN_BROWSER:
                    menu.Add(new WinMoWebAction(a, frame, e));
                    break;

                case com.evrerio.me.shared.constants.PBConstants.ACTION_CALL:
                    menu.Add(new WinMoCallAction(a, e));
                    break;

                case com.evrerio.me.shared.constants.PBConstants.ACTION_SMS:
                    menu.Add(new WinMoSMSAction(a, e));
                    break;

                case com.evrerio.me.shared.constants.PBConstants.ACTION_SHOW_ON_MAP:
                    menu.Add(new WinMoMapAction(a, frame, e));
                    break;
            }
        }
    }
}
