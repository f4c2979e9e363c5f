namespace RensaRix.WinMoActions
{
    using com.evrerio.me.client_modules.shared;
    using com.evrerio.me.client_modules.shared.gui;
    using Action = com.evrerio.me.shared.events.Action;

    /// <summary>
    /// Menu action that shows the event on a static map in place of the frame it was chosen in;
    /// the map's back key leads to the event's details again.
    /// </summary>
    class WinMoMapAction : AWinMoAction
    {
        private IViewable frame;

        public WinMoMapAction(Action a, IViewable frame, IPushEvent e) : base(a, e)
        {
            this.frame = frame;
            string l = a.CustomLabel;
            this.Title = l != null && l != "" ? l : StringProvider.instance().getString(IStringProvider_Fields.STRING_SHOW_ON_MAP);
        }

        public override void executeImpl()
        {
            IService service = PushPluginController.instance().getServiceToId(Event.getSubscriptionId());
            IViewer viewer = frame.Viewer;
            viewer.Viewable = new StaticMapViewable(Event, service);
            viewer.refresh();
        }
    }
}
