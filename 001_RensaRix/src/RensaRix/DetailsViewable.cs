/*
 * Shows the events of one service as a horizontal strip of pages that the user swipes through,
 * with a header, a read/unread bar that jumps to a page, edge arrows, keys for paging and
 * scrolling, and an on-screen action menu. Move and release handlers shift detailContainer
 * directly on the UI thread. On release the page is estimated from the strip's offset, and a
 * one-shot select timer later snaps the strip to that page, while loading, pinning, resets and
 * updates run as queued items on a WorkerThread. currentIndex, currentEvents, e and the cache
 * range are shared between these threads and are guarded by monitor in the load, select, pin, read
 * and update paths. activate() must run before any input or load, because it creates the worker
 * and both timers, and dispose() tears them down again.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using Evrerio.Frames.Web;

using com.evrerio.me.client_modules.shared.events;
using msClock;
using RensaRix.UI;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared.events;
using com.evrerio.me.client_modules.shared;
using com.evrerio.trax.shared.shape;
using Rectangle = System.Drawing.Rectangle;

namespace RensaRix
{
    class DetailsViewable: ViewableContainer,
                           IEventListener,
                           IEventSortingListener,
                           IPositionUpdateListener
    {
        /// <summary>
        /// Guards the state shared by the UI thread, the worker and the two timers. Monitor locks
        /// are reentrant, so the select timer can hold it and still call selectDetailItem, which
        /// takes it again.
        /// </summary>
        private readonly object monitor = new object();

        /// <summary>
        /// Static, so every instance shares the same four arrow bitmaps and swaps between the
        /// normal and pressed ones on touch and release.
        /// </summary>
        private static System.Drawing.Bitmap bmpLeftArrow = Evrerio.Properties.Resources.arrow_left;
        private static System.Drawing.Bitmap bmpRightArrow = Evrerio.Properties.Resources.arrow_right;
        private static System.Drawing.Bitmap bmpRightArrowPressed = Evrerio.Properties.Resources.arrow_right_pressed;
        private static System.Drawing.Bitmap bmpLeftArrowPressed = Evrerio.Properties.Resources.arrow_left_pressed;

        /// <summary>
        /// Number of consecutive pages that rebuildCache fills with a built DetailItemViewable at
        /// one time.
        /// </summary>
        private const int PRELOADED_EVENT_SIZE = 20;
        /// <summary>
        /// Delay in milliseconds, after a page is loaded, before the read timer marks that page's
        /// event as read. Any move cancels it.
        /// </summary>
        private const int MARK_AS_READ_TIME = 1000;
        /// <summary>
        /// Delay in milliseconds after a release before the select timer snaps the strip to the
        /// nearest page.
        /// </summary>
        private const int SELECT_TIME = 300;
        /// <summary>
        /// A release that comes this many milliseconds or fewer after its touch, and that has moved
        /// farther than MIN_DIST, counts as a flick.
        /// </summary>
        private const int SPEEDUP_TIME = 300;

        /// <summary>
        /// Step by which the Up and Down keys move the content viewport of the current page.
        /// </summary>
        private static readonly int SCROLL_HEIGHT = RensaRix.UI.Sizes.cmToPx(1.0f);

        private static int DETAILS_VIEWABLE_BAR_HEIGHT = RensaRix.UI.Sizes.cmToPx(0.5f);
        private static int DETAILS_VIEWABLE_V_PADDING = RensaRix.UI.Sizes.cmToPx(0.1f);
        /// <summary>
        /// Gap kept free at each side of a page for the arrows. It also sets the spacing between
        /// pages: one width on the left edge of the first page and two between neighbours.
        /// </summary>
        public static int DETAILS_ARROWS_WIDTH = RensaRix.UI.Sizes.cmToPx(0.25f);

        private IService service;

        private ImageViewable header;
        private StatusFeeder statusFeeder;
        private ReadUnreadBarViewable bar;
        private ViewableContainer detailContainer;
        private ImageViewable arrowLeft, arrowRight;
        /// <summary>
        /// Snapshot of service.Events. It is replaced only in updateCallback, and every index field
        /// refers to positions in it.
        /// </summary>
        private IPushEvent[] currentEvents;

        /// <summary>
        /// Horizontal threshold for a flick. A third of it is the largest movement in either
        /// direction that still counts as a tap.
        /// </summary>
        private static readonly int MIN_DIST = RensaRix.UI.Sizes.cmToPx(1.0f);

        private ViewableMenu commonMenu;
        private ViewableMenuItem register;
        private ViewableMenuItem help;
        private ViewableMenuItem pin;

        /// <summary>
        /// Index of the shown page in currentEvents. It can briefly fall outside the array, for
        /// example after loadNext's increment or after a removal, so readers check it with
        /// verifyIndex first.
        /// </summary>
        private int currentIndex;

        /// <summary>
        /// Time at which the current touch started. OnRelease uses it to tell taps and flicks from
        /// slow drags.
        /// </summary>
        private System.DateTime time;

        /// <summary>
        /// Last pointer position seen. OnMove takes drag deltas from it, and the select timer turns
        /// it into a page through posToIndex.
        /// </summary>
        private System.Drawing.Point lastPos;
        /// <summary>
        /// Point where the current touch started. OnRelease measures the total movement from it.
        /// </summary>
        private System.Drawing.Point tTouch;

        /// <summary>
        /// One-shot timer that runs setRead. It is created disabled in activate and armed only at
        /// the end of loadEventCallback.
        /// </summary>
        private System.Threading.Timer readThread;
        /// <summary>
        /// One-shot timer that snaps the strip to the page nearest its current offset, SELECT_TIME
        /// ms after a release.
        /// </summary>
        private System.Threading.Timer selectThread;

        private WorkerThread worker;

        /// <summary>
        /// On-screen action menu. While it is not null, touches, moves, releases and keys all go to
        /// it and are not handled here.
        /// </summary>
        private RensaRix.UI.MenuViewable menu;

        /// <summary>
        /// startCacheIndex and stopCacheIndex form the inclusive range of pages that currently hold
        /// a built DetailItemViewable. Pages outside it are left empty.
        /// </summary>
        private int startCacheIndex;
        private int stopCacheIndex;

        private int lastDx;

        /// <summary>
        /// The event shown last. precache compares against it to report page views, and a full
        /// update reloads at its new index.
        /// </summary>
        private IPushEvent e;


        /// <summary>
        /// Time when the event in e became the shown one. It is used to work out how long the
        /// previous event stayed on screen.
        /// </summary>
        private System.DateTime lastReadTime;

        /// <summary>
        /// Set when menu_RELSEASED closes the on-screen menu, so that the release ending that
        /// gesture is dropped and is not treated as a new tap.
        /// </summary>
        private bool ignoreNextRelease = false;

        public DetailsViewable(IService service, IPushEvent e)
        {
            this.e = e;
            this.ClearBackground = true;
            this.service = service;
            this.currentEvents = service.Events;
            // The index is -1 if e is not among the service's events. Later loads clamp it with
            // verifyIndex, so the first page is shown.
            this.currentIndex = indexOfEvent(e);

            header = new ImageViewable(Evrerio.UI.LoadedResources.BMP_HEADER, true);
            header.Size = RensaRix.UI.Sizes.HEADER_DEFAULT_SIZE;
            header.TOUCHED += new TOUCH_EVENT(header_TOUCHED);

            statusFeeder = new RensaRix.UI.StatusFeeder();
            // Centres the status feeder vertically within the header's height.
            statusFeeder.Location = new System.Drawing.Point(0, (int)(((float)(header.Size.Height - statusFeeder.MaxSize.Height)) / 2.0f));

            bar = new ReadUnreadBarViewable(service);
            bar.Location = new System.Drawing.Point(0, header.Bounds.Bottom);
            // The width stays 0 here until resize() gives the bar the full width of the view.
            bar.Size = new System.Drawing.Size(0, DETAILS_VIEWABLE_BAR_HEIGHT);
            bar.BAR_TOUCHED += new BAR_TOUCHED_EVENT(bar_BAR_TOUCHED);

            detailContainer = new ViewableContainer();

            // Pages sit below the bar with a small gap. Their horizontal offset is the only
            // coordinate that dragging changes.
            detailContainer.Location = new System.Drawing.Point(0, bar.Bounds.Bottom + DETAILS_VIEWABLE_V_PADDING);

            arrowLeft = new ImageViewable(bmpLeftArrow, true);
            arrowRight = new ImageViewable(bmpRightArrow, true);

            arrowLeft.Size = new System.Drawing.Size(DETAILS_ARROWS_WIDTH, RensaRix.UI.Sizes.DETAILS_ARROW_MAX_HEIGHT);
            arrowRight.Size = new System.Drawing.Size(DETAILS_ARROWS_WIDTH, RensaRix.UI.Sizes.DETAILS_ARROW_MAX_HEIGHT);
            arrowLeft.TOUCHED += new TOUCH_EVENT(arrowLeft_TOUCHED);
            arrowLeft.RELEASED += new TOUCH_EVENT(arrowLeft_RELEASED);
            arrowRight.TOUCHED += new TOUCH_EVENT(arrowRight_TOUCHED);
            arrowRight.RELEASED += new TOUCH_EVENT(arrowRight_RELEASED);

            ViewableMenuItem backMenu = new ViewableMenuItem();
            backMenu.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_BACK);
            backMenu.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(backMenu_MENU_TRIGGERED);
            this.LeftMenu = backMenu;

            commonMenu = new ViewableMenu();
            commonMenu.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_ACTIONS);

            register = new ViewableMenuItem();
            register.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_ACTIVATE);
            register.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(RightMenu_MENU_TRIGGERED);
            // The activate entry is offered only while the plugin is not activated.
            register.Visible = !PushPluginController.instance().CurrentStatus.isActivated();
            commonMenu.Add(register);

            help = new ViewableMenuItem();
            help.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_HELP);
            help.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(RightMenu_MENU_TRIGGERED);
            commonMenu.Add(help);

            pin = new ViewableMenuItem();
            pin.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_PIN);
            pin.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(RightMenu_MENU_TRIGGERED);
            commonMenu.Add(pin);

            ViewableMenuItem close = new ViewableMenuItem();
            // This item gets no MENU_TRIGGERED handler, so choosing it triggers nothing here.
            close.Title = "-";
            commonMenu.Add(close);

            this.RightMenu = commonMenu;
            

            Items.Add(header);
            Items.Add(statusFeeder);
            Items.Add(bar);
            Items.Add(detailContainer);
            // DetailsViewable_TOUCHED records where and when a gesture starts. OnRelease and
            // OnMove depend on that state.
            TOUCHED += new TOUCH_EVENT(DetailsViewable_TOUCHED);
        }

        private void header_TOUCHED(IViewable src, System.Drawing.Point p)
        {
            // A touch on the header acts like a touch on the bar at the same X, so the header also
            // works as a page selector.
            bar.OnTouch(new System.Drawing.Point(p.X, bar.AbsoluteBounds.Y));
        }

        private void bar_BAR_TOUCHED(int index)
        {
            loadEvent(index);
        }

        /// <summary>
        /// Drags the page strip by the horizontal delta since the last point. Vertical movement is
        /// ignored.
        /// </summary>
        public override void OnMove(System.Drawing.Point p)
        {
            if (menu != null)
            {
                menu.OnMove(p);
                return;
            }
            // Stops a pending snap and a pending mark-as-read, so neither fires in the middle of a
            // drag. Both timers are null before activate().
            selectThread.Change(Timeout.Infinite, Timeout.Infinite);
            readThread.Change(Timeout.Infinite, Timeout.Infinite);

            int dx = p.X - lastPos.X;

            lastDx = dx;

            System.Drawing.Point preloc = detailContainer.Location;

            System.Drawing.Point loc = new System.Drawing.Point(preloc.X + dx, preloc.Y);

            detailContainer.Location = loc;

            lastPos = p;

            Viewer.forceRefresh();

            base.OnMove(p);
        }

        private void DetailsViewable_TOUCHED(IViewable src, System.Drawing.Point p) 
        {
            if (menu != null)
            {
                menu.OnTouch(p);
                return;
            }
            // Refreshing is paused during the gesture and resumed at the end of OnRelease.
            Viewer.stopRefresh();
            lastPos = p;
            tTouch = p;
            this.time = DateTime2.Now;
        }

        public override void OnTouch(System.Drawing.Point p)
        {
            // Only the touch that closes the on-screen menu keeps ignoreNextRelease set.
            ignoreNextRelease = false;
            base.OnTouch(p);
        }

        /// <summary>
        /// Ends a gesture. It may turn a quick drag into a full page flip, chooses the page under
        /// the strip, may open the action menu for a tap, and arms the snap timer.
        /// </summary>
        public override void OnRelease(System.Drawing.Point p)
        {
            // After the on-screen menu has just closed, the whole release is dropped. OnTouch
            // clears the flag on every later touch.
            if (ignoreNextRelease)
            {
                ignoreNextRelease = false;
                return;
            }
            if (menu != null)
            {
                menu.OnRelease(p);
                return;
            }
            System.DateTime t2 = DateTime2.Now;
            System.TimeSpan ts = t2.Subtract(time);

            int dx = p.X - tTouch.X;
            int dy = p.Y - tTouch.Y;
            // Flick: the strip is pushed on, so the total shift equals one page width. Example:
            // width 240, dragged -60 in 200 ms: dx becomes -(240-60) = -180, and the strip ends
            // 240 px left of where the touch began.
            if (ts.TotalMilliseconds < SPEEDUP_TIME && Math.Abs(dx) > MIN_DIST)
            {
                dx = Math.Sign(dx) * (this.Size.Width - Math.Abs(dx));
                System.Drawing.Point preLoc = detailContainer.Location;
                System.Drawing.Point loc = new System.Drawing.Point(preLoc.X + dx, preLoc.Y);
                detailContainer.Location = loc;
            }

            lastPos = p;
            // Releases on the bar or the header skip page selection and the tap check. The bar and
            // the header handle those touches themselves.
            if (!bar.Bounds.Contains(p))
            {
                if (!header.Bounds.Contains(p))
                {
                    // p only passes through. precache picks the page from the strip's offset, not
                    // from where the finger is.
                    precache(p);
                    // A tap moves at most a third of MIN_DIST in both directions and lasts under
                    // 400 ms. A tap on a shown arrow only flips.
                    if ((Math.Abs(dx) <= MIN_DIST/3) && (Math.Abs(dy) <= MIN_DIST/3) && (ts.TotalMilliseconds < 400)
                        && !(Items.Contains(arrowLeft) && arrowLeft.Bounds.Contains(p)) && !(Items.Contains(arrowRight) && arrowRight.Bounds.Contains(p)))
                    {
                        showOnscreenMenu(p);
                    }
                }
            }
            // The snap to the exact page offset runs later on a timer thread, after SELECT_TIME
            // ms.
            selectThread.Change(SELECT_TIME, Timeout.Infinite);
            if (menu == null)
                base.OnRelease(p);
            Viewer.forceRefresh();

            Viewer.resumeRefresh();
        }

        /// <summary>
        /// Opens the action menu of the current page's event, unless the point is on the page's pin
        /// area or the event's action is NoAction. The Return key calls it with (0,0).
        /// </summary>
        private void showOnscreenMenu(System.Drawing.Point p)
        {
            lock (monitor)
            {
                // This returns when currentIndex is out of range, including for an empty event
                // list, where verifyIndex gives -1.
                if (verifyIndex(currentIndex) != currentIndex) 
                {
                    return;
                }

                DetailsContainer cont = detailContainer.Items[currentIndex] as DetailsContainer;
                if (cont.Items.Count > 0)
                {
                    DetailItemViewable item = cont.Items[0] as DetailItemViewable;
                    if (!item.Pinned.AbsoluteBounds.Contains(p) && !(item.Event.OnExecuteAction is com.evrerio.me.shared.events.NoAction))
                    {
                        this.menu = new RensaRix.UI.MenuViewable(item.RightMenu as ViewableMenu, StringProvider.instance().getString(IStringProvider_Fields.STRING_SELECT_ACTION));
                        this.menu.Size = this.Size;
                        this.menu.MENU_RELEASED += new VOID_HANDLER(menu_RELSEASED);
                        Items.Add(menu);
                        // The soft right menu is disabled while the on-screen menu covers the
                        // view. menu_RELSEASED and backMenu enable it again.
                        RightMenu.Enabled = false;
                        Viewer.rebuildMenu();
                    }
                }
                Viewer.refresh();
            }
        }

        /// <summary>
        /// Closes the on-screen menu and restores normal input. ignoreNextRelease keeps the release
        /// of the closing gesture from acting on the pages.
        /// </summary>
        private void menu_RELSEASED()
        {
            Items.Remove(menu);
            this.menu = null;
            ignoreNextRelease = true;
            RightMenu.Enabled = true;
            Viewer.rebuildMenu();
            Viewer.refresh();
        }

        /// <summary>
        /// Makes the page nearest the strip's offset the current one and clamps it to the list.
        /// When the shown event changes, it reports a page view for the previous one if that one
        /// was visible long enough. Then it loads the page's content if needed.
        /// </summary>
        private void precache(Object o)
        {
            lock (monitor)
            {
                if (this.currentEvents.Length == 0)
                {
                    return;
                }
                int index = posToIndex((System.Drawing.Point)o);

                if (index < 0)
                {
                    index = 0;
                }
                else if (index >= currentEvents.Length)
                {
                    index = currentEvents.Length - 1;
                }

                IPushEvent buf = e;
                this.currentIndex = index;
                e = currentEvents[index];
                if (buf != null && e != buf)
                {
                    long time = (long)DateTime2.Now.Subtract(lastReadTime).TotalMilliseconds;
                    if (time > IAnalyticsReporter_Fields.MIN_EVENT_DISPLAY_TO_REPORT_TIME)
                    {
                        PushPluginController.instance().AnalyticsReporter.reportPageView(buf, time, indexOfEvent(buf));
                    }
                    // The view time is reset only when the shown event actually changes, so swipes
                    // that stay on the same page keep counting.
                    lastReadTime = DateTime2.Now;
                }

                bar.Position = index;

                loadCachedEvent(index, false);
            }
        }

        private void selectDetailItem(int index)
        {
            lock (monitor)
            {
                // Jumps the strip to the page's exact offset at once (page i starts at -i ×
                // width), then queues the full load on the worker.
                detailContainer.Location = new System.Drawing.Point(-verifyIndex(index) * Size.Width, detailContainer.Location.Y);
                loadEvent(verifyIndex(index));
            }
        }

        /// <summary>
        /// Clamps an index to the events array. With an empty array, an index of 0 or more gives
        /// -1, so callers compare the result with the input before using it.
        /// </summary>
        public int verifyIndex(int index)
        {
            if (index < 0)
            {
                return 0;
            }
            if (index >= currentEvents.Length)
            {
                return currentEvents.Length - 1;
            }
            return index;
        }

        /// <summary>
        /// Rounds the strip's offset to the nearest page. Width 240: X = -300 gives 1.25, so page
        /// 1; X = -400 gives 1.67, so page 2. Math.Round rounds halves to even, so -360 gives 2 and
        /// -600 also gives 2. The argument p is not used.
        /// </summary>
        public int posToIndex(System.Drawing.Point p)
        {
            int x = detailContainer.Location.X;


            int index = (int)Math.Round((float)(-x) / (float)this.Size.Width);
            return index;
        }

        /// <summary>
        /// Pages that overlap the view for a non-positive strip offset. Width 240, X = -300: i = 1
        /// and mod = 60, so pages 1 and 2. At X = -480 only page 2.
        /// </summary>
        public int[] visibleIndecies()
        {
            int x = detailContainer.Location.X;

            int[] index = null;

            int i = -x / this.Size.Width;
            int mod = -x % this.Size.Width;
            if (mod != 0)
            {
                index = new int[]{i, i+1};
            }
            else
            {
                index = new int[] { i };
            }
            return index;
        }

        /// <summary>
        /// Releasing an arrow restores its normal bitmap and queues a page change. Touching it only
        /// shows the pressed bitmap.
        /// </summary>
        private void arrowRight_RELEASED(IViewable src, System.Drawing.Point p)
        {
            arrowRight.Picture = bmpRightArrow;
            loadNext();
        }

        private void arrowRight_TOUCHED(IViewable src, System.Drawing.Point p)
        {
            arrowRight.Picture = bmpRightArrowPressed;
            Viewer.refresh();
        }

        private void arrowLeft_RELEASED(IViewable src, System.Drawing.Point p)
        {
            arrowLeft.Picture = bmpLeftArrow;
            loadPrev();
        }

        private void arrowLeft_TOUCHED(IViewable src, System.Drawing.Point p)
        {
            arrowLeft.Picture = bmpLeftArrowPressed;
            Viewer.refresh();
        }

        private void RightMenu_MENU_TRIGGERED(RensaRix.UI.ViewableMenuItem item)
        {
            if (item == register)
            {
                Viewer.Viewable = new RegisterSelectorViewable(this);
                Viewer.refresh();
            }
            else if (item == help)
            {
                PushPluginController.instance().AnalyticsReporter.reportHelpOpened(IAnalyticsReporter_Fields.SCREEN_RESULT_LIST);

                string url = StringProvider.instance().getURL(IStringProvider_Fields.URL_HELP_FLIPLIST);
                Viewer.Viewable = new BrowserViewable(this, url);
            }
            else if (item == pin)
            {
                // Pinning runs on the worker. It toggles the pinned state of the event on the
                // current page.
                worker.addWorkingItem(pinObjectCallback);
            }
        }

        private void pinObjectCallback(object o)
        {
            lock (monitor)
            {
                if (currentIndex != verifyIndex(currentIndex)) 
                {
                    return;
                }

                IPushEvent e = currentEvents[currentIndex];
                PushPluginController.instance().pinEvent(e, !e.getPinned());
            }
        }

        /// <summary>
        /// Runs on the read timer's thread. It marks the current event read through the controller,
        /// and only if it is not read already.
        /// </summary>
        private void setRead()
        {
            lock (monitor)
            {
                if (currentIndex != verifyIndex(currentIndex)) 
                {
                    return;
                }
                IPushEvent e = currentEvents[currentIndex];
                if (!e.getRead())
                {
                    PushPluginController.instance().EventRead = e;
                }
            }
        }

        public void loadNext()
        {
            worker.addWorkingItem(loadNextCallback);
        }
        private void loadNextCallback(object state)
        {
            lock (monitor)
            {
                // currentIndex is incremented before the call, and loadEventCallback clamps it. At
                // the last page, loadNext therefore reloads the same page.
                loadEventCallback(currentIndex = currentIndex + 1);
            }
        }

        public void loadPrev()
        {
            worker.addWorkingItem(loadPrevCallback);
        }
        private void loadPrevCallback(object state)
        {
            lock (monitor)
            {
                loadEventCallback(currentIndex = currentIndex - 1);
            }
        }

        /// <summary>
        /// Queues a load of the given index. The worker passes the boxed int to loadEventCallback
        /// as its state.
        /// </summary>
        private void loadEvent(int index)
        {
            worker.addWorkingItem(loadEventCallback, index);
        }


        /// <summary>
        /// Runs on the worker. state is either a boxed int index or an object[] of index and
        /// rebuild flag. It fills the page cache, places the strip on the page, updates the arrows
        /// and bar, merges the event's own menu into the actions menu, and arms the read timer.
        /// </summary>
        private void loadEventCallback(object state)
        {
            lock (monitor)
            {
                object[] args = state is int ? new object[] { state, false } : state as object[];
                currentIndex = verifyIndex((int)args[0]);
                // On an empty list currentIndex is now -1. The method returns before any page is
                // used, so hideWait and the read timer are skipped.
                if (currentEvents.Length == 0) 
                {
                    return;
                }
                if (!IsActivated)
                {
                    return;
                }
                readThread.Change(Timeout.Infinite, Timeout.Infinite);

                loadCachedEvent(currentIndex, (bool)args[1]);

                // A page's X is DETAILS_ARROWS_WIDTH plus index × view width, so this gives -index
                // × width. It is the same offset selectDetailItem uses and the one posToIndex
                // reads back.
                this.detailContainer.Location = new Point(-(detailContainer.Items[currentIndex].Location.X - DETAILS_ARROWS_WIDTH), detailContainer.Location.Y);
                adjustArrows(currentIndex);
                bar.Position = currentIndex;
                bar.update();

                // A fresh clone of the common actions is made on every load. The page's own menu
                // is merged into it, so actions of earlier events do not pile up.
                ViewableMenu baseMenu = commonMenu.Clone() as ViewableMenu;
                e = currentEvents[currentIndex];
                pin.Title = e.getPinned() ? StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_UNPIN) : StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_PIN);
                baseMenu.Merge((detailContainer.Items[currentIndex] as DetailsContainer).Items[0].RightMenu);

                this.RightMenu = baseMenu;
                // While the on-screen menu is open, the rebuilt soft menu stays disabled, matching
                // showOnscreenMenu.
                if (this.menu != null)
                    baseMenu.Enabled = false;

            }
            if (this.Viewer != null) 
                Viewer.rebuildMenu();
            // The timer is null after dispose(). This covers a load that is still running when the
            // view is disposed.
            if (readThread != null)
            {
                readThread.Change(MARK_AS_READ_TIME, Timeout.Infinite);
            }
            this.Viewer.hideWait();
            this.Viewer.refresh();
        }

        /// <summary>
        /// Shows an arrow only where there is a page to go to: on the first page only the right
        /// arrow, on the last page only the left one, and both in between.
        /// </summary>
        private void adjustArrows(int i)
        {
            Viewables ivs = this.Items;

            if ((i == 0) && (currentEvents.Length == 1))
            {
                ivs.Remove(arrowLeft);
                ivs.Remove(arrowRight);
            }

            if (i == 0)
            {
                ivs.Remove(arrowLeft);
                if (!ivs.Contains(arrowRight))
                {
                    ivs.Add(arrowRight);
                }
            }
            else if (i == currentEvents.Length - 1)
            {
                ivs.Remove(arrowRight);
                if (!ivs.Contains(arrowLeft))
                {
                    ivs.Add(arrowLeft);
                }
            }
            else
            {
                if (!ivs.Contains(arrowLeft))
                {
                    ivs.Add(arrowLeft);
                }
                if (!ivs.Contains(arrowRight))
                {
                    ivs.Add(arrowRight);
                }
            }
        }

        /// <summary>
        /// Looks the event up by reference in the current snapshot. It returns -1 if the event is
        /// absent, for example after it was removed, and a full update then falls back to page 0.
        /// </summary>
        private int indexOfEvent(IPushEvent e)
        {
            IPushEvent[] events = currentEvents;
            for (int i = 0; i < events.Length; ++i)
            {
                if (events[i] == e)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Skips the rebuild while the index stays inside the cached range, away from its edges.
        /// The margin is a tenth of the range, rounded up. Range 0..19 gives a margin of 2, so
        /// indices 2..17 reuse the cache. An empty strip or the rebuild flag always forces a
        /// rebuild.
        /// </summary>
        private void loadCachedEvent(int index, bool rebuild)
        {
            int numberPreCached = (int)Math.Ceiling((float)(stopCacheIndex - startCacheIndex + 1) / 10.0f);
            if ((index >= startCacheIndex + numberPreCached) &&
                (index <= stopCacheIndex - numberPreCached) &&
                (detailContainer.Items.Count > 0) &&
                !rebuild)
            {
                return;
            }
            rebuildCache(index);
        }

        /// <summary>
        /// Centres a window of up to PRELOADED_EVENT_SIZE pages on index and shifts it to stay
        /// inside the list. With 50 events and index 45: start 35, shifted to 30, stop 49. With 5
        /// events and index 3: start 0, stop 4.
        /// </summary>
        private void rebuildCache(int index)
        {
            checkContainers();
            startCacheIndex = index - 10;
            if (startCacheIndex < 0)
            {
                startCacheIndex = 0;
            }
            if (startCacheIndex + PRELOADED_EVENT_SIZE > currentEvents.Length)
            {
                startCacheIndex = Math.Max(0, currentEvents.Length - PRELOADED_EVENT_SIZE);
            }
            stopCacheIndex = startCacheIndex + Math.Max(Math.Min(PRELOADED_EVENT_SIZE - 1, currentEvents.Length - startCacheIndex - 1), 0);

            Viewables vv = detailContainer.Items;

            // Walks every page container, which relies on checkContainers having made their count
            // equal to the event count.
            for (int i = 0; i < currentEvents.Length; ++i)
            {
                DetailsContainer item = vv[i] as DetailsContainer;
                if (i >= startCacheIndex && i <= stopCacheIndex)
                {
                    DetailItemViewable itemViewableChild = null;
                    if (item.Items.Count > 0)
                    {
                        itemViewableChild = item.Items[0] as DetailItemViewable;
                    }
                    // A page is rebuilt only when it is empty or holds a different event ID.
                    // Otherwise the existing viewable is only refreshed.
                    if (itemViewableChild == null || itemViewableChild.Event.ID != currentEvents[i].ID)
                    {
                        DetailItemViewable itemViewable = new DetailItemViewable(this, currentEvents[i]);
                        itemViewable.Size = item.Size;

                        item.Items.Clear();
                        item.Items.Add(itemViewable);
                    }
                    else
                    {
                        itemViewableChild.refreshDist();
                    }
                }
                else if (item.Items.Count > 0)
                {
                    // Pages outside the window lose their content, so at most PRELOADED_EVENT_SIZE
                    // pages hold a built viewable.
                    item.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Adds or removes empty page containers at the end until there is one per event. New pages
        /// continue the existing layout.
        /// </summary>
        private void checkContainers()
        {
            int dif = currentEvents.Length - detailContainer.Items.Count;
            if (detailContainer.Items.Count < currentEvents.Length)
            {
                Rectangle r = detailContainer.Items.Count == 0 ? new Rectangle(0, 0, 0, 0) : detailContainer.Items[detailContainer.Items.Count - 1].Bounds;
                Size s = this.Size;
                Rectangle barBounds = bar.Bounds;
                for (int i = 0; i < dif; ++i)
                {
                    DetailsContainer itemDetailContainer = new DetailsContainer();
                    // The first page starts one arrow width from the left. Each later page starts
                    // two arrow widths after the previous one's right edge. Since a page is two
                    // arrow widths narrower than the view, pages sit exactly one view width apart.
                    itemDetailContainer.Location = new Point(r.Right + (r.X != 0 ? 2 : 1) * DETAILS_ARROWS_WIDTH, r.Y);
                    itemDetailContainer.Size = new Size(s.Width - 2 * DETAILS_ARROWS_WIDTH, s.Height - barBounds.Bottom - DETAILS_VIEWABLE_V_PADDING);
                    Rectangle bItemsGetBounds = itemDetailContainer.Bounds;
                    r = bItemsGetBounds;
                    detailContainer.Items.Add(itemDetailContainer);
                }
                // The strip is as wide as the right edge of its last page.
                detailContainer.Size = new Size(r.Right, r.Height);
            }
            else if (detailContainer.Items.Count > currentEvents.Length)
            {
                for (int i = 0; i < -dif; ++i)
                {
                    detailContainer.Items.Remove(detailContainer.Items.Count - 1);
                }
            }
        }

        /// <summary>
        /// Back closes the on-screen menu if it is open. Otherwise it leaves for the event list of
        /// the same service.
        /// </summary>
        private void backMenu_MENU_TRIGGERED(RensaRix.UI.ViewableMenuItem item)
        {
            if (menu != null)
            {
                menu_RELSEASED();
            }
            else
            {
                Viewer.showWait();
                Viewer.Viewable = new EventListFrameViewable(service);
            }
            Viewer.refresh();
        }

        public ReadUnreadBarViewable Bar
        {
            get
            {
                return bar;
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
                // Setting an equal size does nothing, which avoids a relayout and a queued reset.
                if (value.Equals(this.Size))
                {
                    return;
                }
                base.Size = value;
                resize();
            }
        }

        /// <summary>
        /// Lays out the fixed parts for the new size. The arrows are centred on the view height and
        /// then moved down by the bar's bottom and the padding.
        /// </summary>
        private void resize()
        {
            Size s = Size;
            header.Location = new System.Drawing.Point((int)Math.Ceiling((((float)s.Width - (float)header.Size.Width) / 2.0f)), 0);
            bar.Size = new System.Drawing.Size(s.Width, DETAILS_VIEWABLE_BAR_HEIGHT);
            Rectangle barBounds = bar.Bounds;
            arrowLeft.Location = new System.Drawing.Point(0, (int)(((float)s.Height - (float)arrowLeft.Size.Height) / 2.0f) + barBounds.Bottom + DETAILS_VIEWABLE_V_PADDING);
            arrowRight.Location = new System.Drawing.Point(s.Width - arrowRight.Size.Width, (int)(((float)s.Height - (float)arrowRight.Size.Height) / 2.0f) + barBounds.Bottom + DETAILS_VIEWABLE_V_PADDING);
            // Page layout is redone on the worker only when activated, because the worker does not
            // exist before activate().
            if (IsActivated)
            {
                reset();
            }
        }

        private void reset()
        {
            worker.addWorkingItem(resetCallback);
        }

        /// <summary>
        /// Lays all pages out again with the same spacing rule as checkContainers for the current
        /// size, then snaps to the current page, because the page offsets change with the width.
        /// </summary>
        private void resetCallback(object o)
        {
            Viewables vv = detailContainer.Items;
            Rectangle r = Rectangle.Empty;
            Rectangle barBounds = bar.Bounds;
            Size s = Size;
            for (int i = 0; i < vv.Count; ++i)
            {
                DetailsContainer item = vv[i] as DetailsContainer;

                item.Location = new Point(r.Right + (r.X != 0 ? 2 : 1) * DETAILS_ARROWS_WIDTH, r.Y);
                item.Size = new Size(s.Width - 2 * DETAILS_ARROWS_WIDTH, s.Height - barBounds.Bottom - DETAILS_VIEWABLE_V_PADDING);
                Rectangle r2 = item.Bounds;
                r = r2;
            }
            detailContainer.Size = new Size(r.Right, r.Height);
            selectDetailItem(currentIndex);
        }

        /// <summary>
        /// The Left and Right keys change the page only if one exists in that direction. Up and
        /// Down scroll the current page's content viewport.
        /// </summary>
        public override void OnKeyPressed(Keys keycode)
        {
            if (menu != null)
            {
                menu.OnKeyPressed(keycode);
                return;
            }
            if (keycode == Keys.Return)
            {
                showOnscreenMenu(new Point(0, 0));
            }
            else if (keycode == Keys.Left && currentIndex > 0)
            {
                loadPrev();
            }
            else if (keycode == Keys.Right && currentIndex < currentEvents.Length - 1)
            {
                loadNext();
            }
            else if (keycode == Keys.Up)
            {
                lock (monitor)
                {
                    DetailsContainer cont = detailContainer.Items[verifyIndex(currentIndex)] as DetailsContainer;
                    if (cont.Items.Count > 0)
                    {
                        DetailItemViewable item = cont.Items[0] as DetailItemViewable;
                        Point v = item.ContentBlock.Viewport;
                        int rV = v.Y + SCROLL_HEIGHT;
                        // The viewport's Y is 0 or negative, and 0 is the top, so scrolling up
                        // stops there.
                        if (rV > 0)
                        {
                            rV = 0;
                        }
                        item.ContentBlock.Viewport = new Point(v.X, rV);
                    }
                    Viewer.refresh();
                }
            }
            else if (keycode == Keys.Down)
            {
                lock (monitor)
                {
                    DetailsContainer cont = detailContainer.Items[verifyIndex(currentIndex)] as DetailsContainer;
                    if (cont.Items.Count > 0)
                    {
                        DetailItemViewable item = cont.Items[0] as DetailItemViewable;
                        Point v = item.ContentBlock.Viewport;
                        Size clientSize = item.ContentBlock.ClientSize;
                        Size size = item.ContentBlock.Size;
                        int rV = v.Y - SCROLL_HEIGHT;
                        // The lowest allowed Y is Size.Height minus ClientSize.Height. Size 300,
                        // client 800: the lowest is -500, so from -480 one 40 px step stops at
                        // -500.
                        if (rV < size.Height - clientSize.Height)
                        {
                            rV = size.Height - clientSize.Height;
                        }
                        item.ContentBlock.Viewport = new Point(v.X, rV);
                    }
                    Viewer.refresh();
                }
            }
        }

        /// <summary>
        /// Creates the worker and both timers disabled, loads the starting page, and only then
        /// registers for event, sorting and position updates, whose handlers queue work on that
        /// worker.
        /// </summary>
        public override void activate()
        {
            Viewer.showWait();
            base.activate();
            worker = new WorkerThread();
            worker.start();
            readThread = new System.Threading.Timer(delegate(object locker)
            {
                setRead();
            }, null, Timeout.Infinite, Timeout.Infinite);
            selectThread = new System.Threading.Timer(delegate(object locker)
            {
                lock (monitor)
                {
                    // The timer thread takes the page from the strip's offset at the moment it
                    // fires. lastPos is only passed along.
                    selectDetailItem(posToIndex(lastPos));
                }
            }, null, Timeout.Infinite, Timeout.Infinite);
            selectDetailItem(currentIndex);
            PushPluginController.instance().addEventListener(this, service);
            PushPluginController.instance().addEventSortingListener(this, service);
            PushPluginController.instance().PositionUpdateListener = this;
        }

        /// <summary>
        /// The timers are disposed and set to null first, so a load still in progress skips
        /// re-arming the read timer. Then the worker stops, and the listeners are removed.
        /// </summary>
        public override void dispose()
        {
            readThread.Dispose();
            readThread = null;
            selectThread.Dispose();
            selectThread = null;
            worker.stop();
            PushPluginController.instance().PositionUpdateListener = null;
            PushPluginController.instance().removeEventSortingListener(this);
            PushPluginController.instance().removeEventListener(this);
            base.dispose();
        }

        /// <summary>
        /// Every update goes through the worker. null means the list itself changed. An event means
        /// only that event's content changed.
        /// </summary>
        private void update(IPushEvent e)
        {
            worker.addWorkingItem(updateCallback, e);
        }

        private void updateCallback(object o)
        {
            lock (monitor)
            {
                // A new snapshot is taken under the lock, so indices computed afterwards refer to
                // the new order.
                currentEvents = service.Events;

                if (o != null)
                {
                    IPushEvent changedEvent = o as IPushEvent;
                    changeLoaded(changedEvent);
                    // The pin title is refreshed only when the changed event is the shown one.
                    if (changedEvent.ID == e.ID)
                    {
                        pin.Title = e.getPinned() ? StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_UNPIN) : StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_PIN);
                        Viewer.rebuildMenu();
                    }
                }
                else
                {
                    // A full reload with rebuild forced. It stays on the shown event at its new
                    // position, or on page 0 if that event is gone.
                    loadEventCallback(new object[]{indexOfEvent(e), true});
                }
            }
            Viewer.refresh();
        }

        /// <summary>
        /// Redraws the changed event's page only if it lies in the cached range. The bar is updated
        /// in every case.
        /// </summary>
        private void changeLoaded(IPushEvent changedEvent)
        {
            int index = indexOfEvent(changedEvent);
            if (index >= startCacheIndex && index <= stopCacheIndex && (detailContainer.Items.Count > 0))
            {
                ((detailContainer.Items[index] as DetailsContainer).Items[0] as DetailItemViewable).refresh();
            }
            bar.update();
        }

        //
        // listener
        //
        public void handleBulkEventChange(IService inService, IPushEvent[] removedEvents, IPushEvent[] newEvents)
        {
            // Every listener callback except handleEventChanged triggers a full reload of the
            // list.
            update(null);
        }

        public void handleEventChanged(IPushEvent changedEvent, IService inService)
        {
            update(changedEvent);
        }

        public void handleEventRemoved(IPushEvent removed, IService inService)
        {
            update(null);
        }

        public void handleNewEvent(IPushEvent newEvent, IService inService)
        {
            update(null);
        }

        public void handleResorting(IService changedService)
        {
            update(null);
        }

        public void handlePositionUpdate(Coord nuPosition)
        {
            update(null);
        }
    }
}
