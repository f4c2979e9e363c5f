/*
 * Supplies icon objects, either by index or for an action on a pushed event.
 */
using System;
using Action = com.evrerio.me.shared.events.Action;

namespace com.evrerio.me.client_modules.shared.gui
{

		public interface IActionIconProvider
		{
			Object getIcon(sbyte iconIndex);
			Object getIconToAction(IPushEvent linkedEvent, Action action);
		}

}
