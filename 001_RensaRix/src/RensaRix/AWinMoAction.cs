using com.evrerio.me.shared.events;
using RensaRix.UI;
using System;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.client_modules.shared;
using Evrerio_DOTNET_WM.wm.com.evrerio.me.client_modules.dotnet.wm;
using RensaRix.WinMoActions;
using System.Drawing;
using Action = com.evrerio.me.shared.events.Action;

namespace RensaRix
{
	/// <summary>
	/// Skinned abstract menu action, doing nothing else then executing the evnet handler
	/// </summary>
	public abstract class AWinMoAction : ViewableMenuItem
	{
		#region Attributes
		
		/// <summary>
		/// the action
		/// </summary>
		private Action action;

		/// <summary>
		/// The pushevent
		/// </summary>
		private IPushEvent pushEvent;

		#endregion


		#region Methods

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="a">«the action»</param>
		/// <param name="e">«the push event»</param>
		public AWinMoAction(Action a, IPushEvent e) {
			this.action = a;
			this.pushEvent = e;
			// A direct cast: a null icon stays null, but a non-Bitmap image throws
			// InvalidCastException.
			Pict = (System.Drawing.Bitmap)ActionIconProvider.instance().getIconToAction(e, a);
		}

		/// <summary>
		/// Access to the action from the subclasses
		/// </summary>
		public Action Action {
			get { return this.action; }
		}
		public IPushEvent Event
		{
			get { return this.pushEvent; }
		}
		#region implementation OnMenuTriggered
		/// <summary>
		/// Executes the registered event handler
		/// </summary>
		public override void OnMenuTriggered()
		{
			// Replaces the base behaviour entirely, so MENU_TRIGGERED subscribers are not called.
			execute();
		}
		#endregion
		#region AWinMoAction
		/// <summary>
		/// Executes the registered event handler
		/// </summary>
		public void execute() {
			// Analytics is reported only after executeImpl returns; an exception there skips the
			// report.
			executeImpl();
			PushPluginController.instance().AnalyticsReporter.reportActionActivated(pushEvent, action);
		}
		
		#region AWinMoAction abstract
		/// <summary>
		/// Executes the registered event handler
		/// </summary>
		public abstract void executeImpl();
		#endregion
		#endregion



		#endregion
	}

}
