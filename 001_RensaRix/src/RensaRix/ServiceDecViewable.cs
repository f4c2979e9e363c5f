/*
 * Scrollable grid of service items with keyboard navigation. Every public mutation and every key
 * event only queues a callback on a WorkerThread that activate creates and dispose stops, so
 * changes to the item list happen in queue order on that one thread, and activate must run before
 * any of them. arrangeChannel places an item from its index and also sets the column count that
 * arrow-key navigation uses. An optional add icon is always kept as the last item. lastSelected
 * holds the keyboard selection, and a touch clears it.
 */
namespace RensaRix
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using com.evrerio.me.client_modules.shared.gui;
    using com.evrerio.trax.shared.io.logging;
    using RensaRix.Frames.Services;

    internal class ServiceDecViewable : VScrollableViewableContainer
    {
        private const int NO_ITEM_SELECTED = -1;

        /// <summary>
        /// The column count is written by arrangeChannel and read by the Up and Down navigation.
        /// </summary>
        private int cols;
        private int lastSelected = NO_ITEM_SELECTED;
        private WorkerThread worker = null;
        /// <summary>
        /// This is only created when the constructor's addItem is true, and it stays null
        /// otherwise.
        /// </summary>
        private IViewable addIcon;

        object monitor = new object();

        public ServiceDecViewable(IViewable decFrame, bool addItem) : base()
        {
            if (addItem)
                addIcon = new ServiceItemAddViewable(decFrame);
        }

        public override void activate()
        {
            worker = new WorkerThread();
            worker.start();
            base.activate();
        }

        public override void dispose()
        {
            worker.stop();
            base.dispose();
        }

        public override Size Size
        {
            get { return base.Size; }
            set
            {
                base.Size = value;
                // The layout is queued on the worker, which exists only after activate.
                if (this.IsActivated)
                    arrageAll();
            }
        }

        public override void OnKeyPressed(Keys keycode)
        {
            worker.addWorkingItem(new WaitCallback(keyPressedCallback), keycode);
        }

        void keyPressedCallback(object o)
        {
            Keys key = (Keys)o;
            if (key == Keys.Left || key == Keys.Right || key == Keys.Up || key == Keys.Down)
            {
                if (ScrollableContainer.Items.Count > 0)
                {
                    clearTouched(false);
                    IViewable item = null;
                    Viewables items = ScrollableContainer.Items;

                    // Left wraps from 0 to the last item. With no selection (-1), the result is
                    // -2, and the check below clamps it to 0.
                    if (key == Keys.Left)
                        lastSelected = lastSelected == 0 ? items.Count - 1 : (lastSelected - 1) % Math.Max(1, items.Count);
                    // Right with no selection gives 0. With 7 items, moving right from 6 wraps to
                    // 0.
                    if (key == Keys.Right)
                        lastSelected = (lastSelected + 1) % Math.Max(1, items.Count);
                    // Down moves one row with wrap-around. With 7 items in 3 columns, moving down
                    // from 5 gives 8 % 7 = 1.
                    if (key == Keys.Down)
                        lastSelected = lastSelected < 0 ? 0 : (lastSelected + this.cols) % Math.Max(1, items.Count);
                    // Up from the first row, or with no selection, jumps to the last item.
                    // Otherwise it moves one row up.
                    if (key == Keys.Up)
                        lastSelected = lastSelected < this.cols ? items.Count - 1 : (lastSelected - this.cols) % Math.Max(1, items.Count);
                    if (lastSelected < 0) lastSelected = 0;

                    item = items[lastSelected];
                    item.OnFocus();

                    Rectangle pos = item.AbsoluteBounds;
                    // An item above the visible area is scrolled to the top. An item below it
                    // scrolls the view up by exactly the overflow.
                    if (pos.Y < this.AbsoluteBounds.Y)
                    {
                        this.Viewport = new Point(this.Viewport.X, -item.Bounds.Y);
                    }
                    else if (item.AbsoluteBounds.Bottom > this.AbsoluteBounds.Bottom)
                        this.Viewport = new Point(this.Viewport.X, this.Viewport.Y - (item.AbsoluteBounds.Bottom - this.AbsoluteBounds.Bottom));

                    this.Viewer.refresh();
                }
            }
        }

        public override void OnKeyReleased(Keys keycode)
        {
            worker.addWorkingItem(new WaitCallback(keyReleaseCallback), keycode);
        }

        void keyReleaseCallback(object o)
        {
            Keys key = (Keys)o;

            if (key == Keys.Return && lastSelected != NO_ITEM_SELECTED)
            {
                // The bounds check covers items that were removed after they were selected.
                if (lastSelected < ScrollableContainer.Items.Count)
                {
                    IViewable item = ScrollableContainer.Items[lastSelected];
                    // Return acts like a release on the item at its origin, and then the selection
                    // is cleared.
                    item.OnRelease(new Point());
                    lastSelected = NO_ITEM_SELECTED;
                }
            }
        }

        public override void OnTouch(Point p)
        {
            // A touch drops the keyboard selection, so the next arrow key starts again from the
            // beginning.
            lastSelected = NO_ITEM_SELECTED;
            base.OnTouch(p);
        }

        private void arrageAll() {
            worker.addWorkingItem(new WaitCallback(arrangeAllCallback));
        }

        void arrangeAllCallback(object o)
        {
            Viewables items = ScrollableContainer.Items;

            for (int i = 0; i < items.Count; i++)
            {
                arrangeChannel(items[i]);
            }
        }

        private void arrangeChannel(IViewable chItem)
        {
            Viewables items = ScrollableContainer.Items;

            Size s = chItem.Size;
            int w = s.Width;
            int h = s.Height;

            int clientWith;
            int temp = this.ClientSize.Width;
            clientWith = temp;

            // The column count comes from this item's width, so the layout assumes every item has
            // the same size. The leftover width is split evenly on both sides of each column. For
            // example, a width of 240 with 70 px items gives 3 columns, a leftover of 30 and padX
            // 30 / 6 = 5.
            cols = Math.Max(1, clientWith / w);
            int padX = (int)((clientWith % w) / (double)(cols * 2));

            int pos = items.IndexOf(chItem);

            // In the same example, index 4 falls in column 1 and row 1, so x = 1 * (70 + 10) + 5 =
            // 85 and y = h.
            int xPos = pos % cols * (w + (padX * 2)) + padX;
            int yPos = (pos / cols) * h;

            chItem.Location = new Point(xPos, yPos);
            // The content height is the number of rows times the item height, but never less than
            // the viewable's own height.
            this.ClientSize = new Size(clientWith, Math.Max(h * ((int)Math.Ceiling(items.Count / (double)cols)), this.Size.Height));
        }

        public void arrange(IViewable chItems)
        {
            worker.addWorkingItem(new WaitCallback(arrangeCallback), chItems);
        }

        void arrangeCallback(object state)
        {
            arrangeChannel(state as IViewable);
        }

        public void AddChannel(IService[] service)
        {
            worker.addWorkingItem(new WaitCallback(AddChannelCallback), service);
        }

        void AddChannelCallback(object o)
        {
            IService[] services = o as IService[];
            // Repaints are paused during the batch, and one refresh follows at the end.
            Viewer.showWait();
            Viewer.stopRefresh();

            for(int i = 0; i < services.Length; i++) {
                ServicelItemViewable item = new ServicelItemViewable(services[i], this);

                if (this.addIcon != null)
                {
                    // The add icon is inserted once, with the size of a service item.
                    if (!ScrollableContainer.Items.Contains(addIcon))
                    {
                        addIcon.Size = item.Size;
                        ScrollableContainer.Items.Add(addIcon);
                    }

                    // Each new item goes in just before the add icon, so the add icon stays last.
                    // Both are arranged again because the add icon's index moves: [A, +] becomes
                    // [A, B, +].
                    ScrollableContainer.Items.Add(item, ScrollableContainer.Items.Count - 1);
                    arrangeChannel(item);
                    arrangeChannel(ScrollableContainer.Items[ScrollableContainer.Items.Count - 1]);
                }
                else
                {
                    ScrollableContainer.Items.Add(item);
                    arrangeChannel(item);
                }
            }

            Viewer.resumeRefresh();
            Viewer.hideWait();
            Viewer.refresh();
        }

        public void EventsUpdated(IService s)
        {
            worker.addWorkingItem(new WaitCallback(EventsUpdatedCallback), s);
        }

        void EventsUpdatedCallback(object o)
        {
            IService s = o as IService;

            Viewables items = ScrollableContainer.Items;

            for (int i = 0; i < items.Count; i++)
            {
                ServicelItemViewable item = items[i] as ServicelItemViewable;

                // Matches on the service id, and only the first matching item is refreshed.
                if (item != null && item.Service.getID() == s.getID()) {
                    item.refresh();
                    break;
                }
            }

            Viewer.refresh();
        }

        public void ChangeChannel(IService service)
        {
            worker.addWorkingItem(new WaitCallback(ChangeChannelCallback), service);
        }

        void ChangeChannelCallback(object state)
        {
            IService service = state as IService;

            Viewables items = ScrollableContainer.Items;

            for (int i = 0; i < items.Count; i++)
            {
                ServicelItemViewable item = items[i] as ServicelItemViewable;

                // Unlike EventsUpdated, this matches by object reference, so only the same service
                // instance is refreshed.
                if (item != null && item.Service == service)
                {
                    item.refresh();
                    break;
                }
            }

            Viewer.refresh();
        }

        public void reset()
        {
            worker.addWorkingItem(new WaitCallback(resetCallback));
        }

        void resetCallback(object o)
        {
            Viewables items = ScrollableContainer.Items;
            // The add icon is cleared as well. The next AddChannel adds it back because of its
            // Contains check.
            items.Clear();
        }

        public void RemoveChannel(IService service)
        {
            worker.addWorkingItem(new WaitCallback(RemoveChannelCallback), service);
        }

        void RemoveChannelCallback(object state)
        {
            IService service = state as IService;

            Viewables items = ScrollableContainer.Items;

            bool reorder = false;

            // Items after the removed one shift one index down, so only they are rearranged. After
            // a removal the loop index steps back so the item that moved into the removed slot is
            // visited too.
            for (int i = 0; i < items.Count; i++)
            {
                IViewable cur = items[i];
                ServicelItemViewable item = cur as ServicelItemViewable;

                // Every item that holds this service instance is removed, not only the first.
                if (item != null && item.Service == service)
                {
                    ScrollableContainer.Items.Remove(item);
                    reorder = true;
                    i--;
                }
                else
                {
                    if (reorder)
                        arrangeChannel(cur);
                }
            }

            Viewer.refresh();
        }
    }
}
