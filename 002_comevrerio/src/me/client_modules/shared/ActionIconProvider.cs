using System;

using ILogger = com.evrerio.me.client_modules.shared.gui.ILogger;
using Action = com.evrerio.me.shared.events.Action;
namespace com.evrerio.me.client_modules.shared
{
    /// <summary>The ActionIconProvider maintains an array of icons that are used for quick access. 
    /// Unlike for e.g <code>UIContainer</code> this class has nothing to do with distinguishing 
    /// icons for specific devices, as there might be more than one browser installed on a device.
    /// Therefore it has to be assured that the communication server provides device-independent 
    /// icon information at least for preinstalled Evrerio-Channels. Further this might be subject 
    /// to change in the future in case we should want to make this client code QuickTip generator 
    /// port-independent again.
    /// </summary>
    /// <seealso cref="com.evrerio.me.client_modules.shared.UIContainer">
    /// </seealso>
    public class ActionIconProvider : com.evrerio.me.client_modules.shared.gui.IActionIconProvider
    {
        /// <summary>
        /// Setting null is ignored, so the previous icon set stays in place.
        /// </summary>
        virtual public object[] IconSet
        {
            set
            {
                if (value == null)
                    return ;
                this.icons = value;
            }

        }

        private object[] icons;
        private static ActionIconProvider theInstance;
        /// <summary>
        /// Starts with an empty set, so getIcon returns null until IconSet is assigned.
        /// </summary>
        private ActionIconProvider()
        {
            // must not be called
            icons = new object[0];
        }


        /// <summary> Get icon with specified index. On regular situations on clients all icons in
        /// the list are non-null values; In case of Midp 1.0 devices the new method with the same signature may 
        /// return null and then the implementation avoids massive repaint triggers and uses direct Rectangle drawing 
        /// Please see BasicStatusBar::SubscriptionQuickAccessUISegment for more details
        /// </summary>
        public virtual object getIcon(sbyte iconIndex)
        {
            // An out-of-range index, including a negative one, gives null instead of throwing.
            if (iconIndex < 0 || iconIndex >= icons.Length)
                return null;
            return icons[iconIndex];
        }

        /// <summary>
        /// </summary>
        /// <param name="action">for this especially interesting is the variable <code>OFFERED_ACTION_VIEW_CONTENTS</code>
        /// which is typically subject to changing each time a new instance of the same channel is fetched
        /// from the server. Depending on <code>OFFERED_ACTION_VIEW_CONTENTS</code>'s value indicating
        /// either single channel contents or multiple channel contents we decide upon the best-fitting
        /// icon for this status bar descriptor either (1) Multiple Channel Contents 
        /// or (2) Single Channel Contents (2. is inherited from 1.)
        /// </param>
        /// <seealso cref="com.evrerio.me.shared.events.EventConstants.OFFERED_ACTION_VIEW_CONTENTS">
        /// </seealso>
        public virtual object getIconToAction(com.evrerio.me.client_modules.shared.gui.IPushEvent linkedEvent, Action action)
        {
            // unknown by client => empty icon (IconProvider doesn't have custom icon on client) 
            if (linkedEvent == null || action == null || action.CustomIcon == com.evrerio.me.shared.constants.PBConstants.ACTION_ICON_NO_ICON)
            {
                // CustomIcon 1 means no local icon, 0 means use the standard icon for the action
                // type, and any other value is used directly as an icon index.
                return null;
            }
            else if (action.CustomIcon == com.evrerio.me.shared.constants.PBConstants.ACTION_ICON_DEFAULT)
            {
                // now take standard icon hints
                switch (action.ActionType)
                {
                    // Standard mapping from action type to icon index; types 8 and 6 share icon 5.
                    case com.evrerio.me.shared.constants.PBConstants.ACTION_CALL: 
                        return getIcon(com.evrerio.me.shared.constants.PBConstants.ACTION_ICON_PHONE);

                    case com.evrerio.me.shared.constants.PBConstants.ACTION_CHAT: 
                        // maybe we have chat action and want to distinguish between one or many messages
                        if (linkedEvent.PreviousChatMessages.Count > 0)
                        {
                            // Icon 7 marks a chat that already has earlier messages, icon 6 a chat
                            // with none.
                            return getIcon(com.evrerio.me.shared.constants.PBConstants.ACTION_ICON_CHATBUBBLES_ACTIVE);
                        }
                        else
                        {
                            return getIcon(com.evrerio.me.shared.constants.PBConstants.ACTION_ICON_CHATBUBBLES);
                        }

                    case com.evrerio.me.shared.constants.PBConstants.ACTION_EMAIL: 
                        return getIcon(com.evrerio.me.shared.constants.PBConstants.ACTION_ICON_ENVELOPE);

                    case com.evrerio.me.shared.constants.PBConstants.ACTION_OPEN_BROWSER: 
                        return getIcon(com.evrerio.me.shared.constants.PBConstants.ACTION_ICON_GLOBE);

                    case com.evrerio.me.shared.constants.PBConstants.ACTION_SHOW_ON_MAP: 
                        return getIcon(com.evrerio.me.shared.constants.PBConstants.ACTION_ICON_MAP);

                    case com.evrerio.me.shared.constants.PBConstants.ACTION_SMS: 
                        return getIcon(com.evrerio.me.shared.constants.PBConstants.ACTION_ICON_ENVELOPE);

                    // Action types not listed fall through to a null icon.
                    default: 
                        break;

                }
            }
            else
            {
                // try indirect access by custom icon index
                return getIcon(action.CustomIcon);
            }
            // no matching icon found
            return null;
        }

        /// <summary>
        /// Lazy singleton without locking; two threads calling this at once could create two
        /// instances.
        /// </summary>
        public static com.evrerio.me.client_modules.shared.gui.IActionIconProvider instance()
        {
            if (theInstance == null)
                theInstance = new ActionIconProvider();
            return theInstance;
        }
    }
}
