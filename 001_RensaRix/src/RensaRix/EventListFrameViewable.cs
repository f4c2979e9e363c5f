/*
 * Builds a screen that shows one service's events below a header image, with a status feeder
 * inside the header band, a Back menu and an actions menu for activation and help. The constructor
 * lays out the children, and the Size setter centres the header and fits the list below it. On
 * activate, the list is refilled from the service and the screen registers with the
 * PushPluginController as an event, sorting and position listener. Dispose unregisters it, so
 * between the two the controller's callbacks change the list one step at a time. Back, activation
 * and help each point the Viewer at another viewable.
 */
using System;
using System.Drawing;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using Evrerio.UI;
using RensaRix.UI;

namespace RensaRix
{
    class EventListFrameViewable : ViewableContainer, IEventListener, IEventSortingListener, IPositionUpdateListener
    {
        private const short STRING_BACK = IStringProvider_Fields.STRING_MENU_BACK;
        private const short STRING_REGISTER = IStringProvider_Fields.STRING_MENU_ACTIVATE;
        private const short STRING_HELP = IStringProvider_Fields.STRING_MENU_HELP;
        private const sbyte BROWSER_URL_HELP = IStringProvider_Fields.URL_HELP_RESULT_LIST;

        private IService service;
        private EventListViewable eventList;
        private ImageViewable header;
        private StatusFeeder statusFeeder;
        private ViewableMenuItem register;
        private ViewableMenuItem help;

        public EventListFrameViewable(IService service)
        {
            this.ClearBackground = true;
            this.service = service;

            this.eventList = new EventListViewable();

            this.header = new ImageViewable(LoadedResources.BMP_HEADER, true);
            this.header.Size = Sizes.HEADER_DEFAULT_SIZE;
            
            // The list starts right below the header; its width and height are set only through
            // the Size setter.
            this.eventList.Location = new Point(0, this.header.Size.Height);

            this.statusFeeder = new StatusFeeder();
            // Centres the status feeder vertically inside the header band: a 40-pixel header and a
            // 20-pixel feeder give y = 10.
            this.statusFeeder.Location = new Point(0, (int)((this.header.Size.Height - this.statusFeeder.MaxSize.Height) / 2f));

            this.Items.Add(this.eventList);
            this.Items.Add(this.header);
            this.Items.Add(this.statusFeeder);

            var backMenu= new ViewableMenuItem();
            backMenu.Title = StringProvider.instance().getString(STRING_BACK);
            backMenu.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(this.backMenu_MENU_TRIGGERED);

            this.LeftMenu = backMenu;
            
            var rightMenu = new ViewableMenu();
            rightMenu.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_ACTIONS);

            this.register = new ViewableMenuItem();
            this.register.Title = StringProvider.instance().getString(STRING_REGISTER);
            // Both action items share rightMenu_MENU_TRIGGERED, which tells them apart by
            // reference.
            this.register.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(this.rightMenu_MENU_TRIGGERED);

            // The activation item is shown only while the controller's current status is not
            // activated, and this visibility is decided once, at construction.
            this.register.Visible = !PushPluginController.instance().CurrentStatus.isActivated();

            rightMenu.Add(this.register);

            this.help = new ViewableMenuItem();
            this.help.Title = StringProvider.instance().getString(STRING_HELP);
            this.help.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(this.rightMenu_MENU_TRIGGERED);

            rightMenu.Add(this.help);

            this.RightMenu = rightMenu;
        }

        private void backMenu_MENU_TRIGGERED(ViewableMenuItem item)
        {
            // Shows the wait indicator before the next screen is built.
            this.Viewer.showWait();

            IViewable goTo = null;
            // Without a bundle the user goes back to MainDecViewable; otherwise the user goes to
            // the screen for that bundle.
            if (this.service.Bundle == null)
            {
                goTo = new MainDecViewable();
            }
            else
            {
                goTo = new BundleDecViewable(this.service.Bundle);
            }

            this.Viewer.Viewable = goTo;
            this.Viewer.refresh();
        }

        private void rightMenu_MENU_TRIGGERED(ViewableMenuItem item)
        {
            if (item == this.register)
            {
                this.Viewer.Viewable = new Evrerio.Frames.Web.RegisterSelectorViewable(this);
                this.Viewer.refresh();
            }
            else if (item == this.help)
            {
                // Reports that help was opened before the Viewer switches to a browser on the help
                // URL.
                PushPluginController.instance().AnalyticsReporter.reportHelpOpened(IAnalyticsReporter_Fields.SCREEN_FLIP_LIST);

                string url = StringProvider.instance().getURL(BROWSER_URL_HELP);
                this.Viewer.Viewable = new Evrerio.Frames.Web.BrowserViewable(this, url);
            }
        }

        public void loadEvents()
        {
            // Clears the list first so that a repeated activation does not add the same events
            // twice; a null event set leaves the list empty.
            this.eventList.reset();

            var events = service.Events;
            if (events != null)
            {
                this.eventList.AddEvent(events);
            }
        }

        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // Centres the header horizontally and rounds up: a width of 241 and a header of
                // 200 give x = ceil(20.5) = 21.
                this.header.Location = new Point((int)Math.Ceiling((value.Width - this.header.Size.Width) / 2f), 0);
                // The list takes the full width and all the height below the header.
                this.eventList.Size = new Size(value.Width, value.Height - this.header.Size.Height);
                base.Size = value;
            }
        }

        public override Point Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                base.Location = value;
            }
        }

        public override void activate()
        {
            // Refreshing is paused while the list reloads and the listeners are registered, then
            // resumed, and a single refresh follows.
            this.Viewer.stopRefresh();
            base.activate();
            this.loadEvents();
            // Registration comes after loadEvents, so incremental callbacks apply on top of the
            // freshly loaded list.
            PushPluginController.instance().addEventSortingListener(this, this.service);
            PushPluginController.instance().addEventListener(this, this.service);
            PushPluginController.instance().PositionUpdateListener = this;
            this.Viewer.resumeRefresh();
            this.Viewer.refresh();
        }

        public override void dispose()
        {
            // Records this service as ServiceRead on the controller before the listeners are
            // detached.
            PushPluginController.instance().ServiceRead = this.service;
            PushPluginController.instance().removeEventListener(this);
            PushPluginController.instance().removeEventSortingListener(this);
            // Clearing the position listener stops the controller from calling into this screen
            // after disposal.
            PushPluginController.instance().PositionUpdateListener = null;
            base.dispose();
        }

        #region Event Listener
        public void handleBulkEventChange(IService inService, IPushEvent[] removedEvents, IPushEvent[] newEvents)
        {
            // Applies removals first, then additions.
            this.eventList.RemoveEvent(removedEvents);
            this.eventList.AddEvent(newEvents);
        }

        public void handleEventChanged(IPushEvent changedEvent, IService inService)
        {
            // A changed event only triggers a repaint; the list contents are left as they are.
            this.Viewer.refresh();
        }

        public void handleEventRemoved(IPushEvent removed, IService inService)
        {
            // Single events are wrapped in one-element arrays so that the list's array methods can
            // be reused.
            this.eventList.RemoveEvent(new IPushEvent[] {removed});
        }

        public void handleNewEvent(IPushEvent newEvent, IService inService)
        {
            this.eventList.AddEvent(new IPushEvent[] { newEvent });
        }

        public void handleResorting(IService changedService)
        {
            // Resorts with the events of the service passed in, not those of the stored service.
            this.eventList.resort(changedService.Events);
        }
        #endregion

        public void handlePositionUpdate(com.evrerio.trax.shared.shape.Coord nuPosition)
        {
            // The new coordinate is not passed on; the list is only told that the location
            // changed.
            this.eventList.locChanged();
        }
    }
}
