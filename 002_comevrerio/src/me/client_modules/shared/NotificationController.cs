/*
 * Decides how strongly a push event may alert the user from its read flag, its signal action's
 * urgency, the top-level service's state and a throttle. PushPluginController supplies services,
 * notification history and para-services. The last returned level and time persist across calls,
 * so each result depends on earlier calls.
 */
using System;
using System.Collections;

using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared.events;

namespace com.evrerio.me.client_modules.shared
{
	public class NotificationController
	{
		private const int RECOVERY_MILLIS = 5000;

		private long lastNotificationTimeStamp = 0L;
		private sbyte lastNotificationLevel = IPluginController_Fields.ALERT_NONE;

		private PushPluginController ppc;

		public NotificationController(PushPluginController ppc)
		{
			this.ppc = ppc;
		}

		public virtual sbyte getMaximumAlertAllowance(PushEvent toNotify)
		{
			if (toNotify.getRead())
			{
				return IPluginController_Fields.ALERT_NONE;
			}

			IService service = ppc.getServiceToId(toNotify.getSubscriptionId());
			if (service == null)
				return IPluginController_Fields.ALERT_NONE;
			// Climbs to the outermost bundle, whose service state becomes the base alert level.
			while (service.Bundle != null)
				service = service.Bundle;

			SignalAction info = extractSignalAction(toNotify.OnReceiveAction);
			if (info == null)
			{
				return IPluginController_Fields.ALERT_NONE;
			}
			// Urgency 5 returns ring before the already-notified and throttle checks, and leaves
			// the throttle state unchanged.
			if (info.Urgency == 5)
			{
				return IPluginController_Fields.ALERT_RING;
			}
			if (ppc.wasAlreadyNotified(toNotify))
			{
				return IPluginController_Fields.ALERT_NONE;
			}

			sbyte alert = service.getServiceState();
			if (toNotify.PreviousChatMessages.Count > 0)
			{
				ArrayList paraservices = ppc.getReferencingParaServices(toNotify);
				for (int i = 0; i < paraservices.Count; i++)
				{
					sbyte currentAlert = ((Service) paraservices[i]).getServiceState();
					if (currentAlert > alert)
					{
						alert = currentAlert;
					}
				}
			}
			//don't abort blocking for an STEALTH event
			alert -= IService_Fields.SERVICE_STATE_STEALTH;

			//check whether there is enough time between events.
			long currentTime = (DateTime.Now.Ticks - 621355968000000000L) / 10000;
			// Suppresses a level not above the last returned one within 5000 ms: after level 2 at
			// t=1000, level 2 at t=4000 gives none, but at t=7000 it passes.
			if (alert <= lastNotificationLevel && currentTime <= lastNotificationTimeStamp + RECOVERY_MILLIS)
			{
				return IPluginController_Fields.ALERT_NONE;
			}
			lastNotificationLevel = alert;
			lastNotificationTimeStamp = currentTime;
			return alert;
		}

		private SignalAction extractSignalAction(com.evrerio.me.shared.events.Action toExtract)
		{
			if (toExtract == null)
			{
				return null;
			}
			if (toExtract.ActionType == com.evrerio.me.shared.constants.PBConstants.ACTION_SIGNAL)
			{
				return (SignalAction) toExtract;
			}
			// For a list, the first signal action inside it is used; any other action type yields
			// no alert.
			if (toExtract.ActionType == com.evrerio.me.shared.constants.PBConstants.ACTION_LIST)
			{
				return (SignalAction) ((ActionList) toExtract).getFirstAction(com.evrerio.me.shared.constants.PBConstants.ACTION_SIGNAL);
			}
			return null;
		}
	}
}
