using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using RensaRix.UI;
using RensaRix;
using com.evrerio.me.client_modules.shared.gui;

namespace RensaRix {
    /// <summary>
    /// Scrollable list of pushed events. Every public mutator only queues a callback on the worker
    /// thread, so list changes, key handling and resizing run one at a time in queue order, off the
    /// caller's thread.
    /// </summary>
    internal class EventListViewable : VScrollableViewableContainer {
        // A Worker thread that is used for all the worker stuff.
        WorkerThread worker;
        public EventListViewable()
            : base() {
        }

        /// <summary>
        /// Index into ScrollableContainer.Items of the item reached by keypad, or NO_ITEM_SELECTED
        /// before the first arrow key and after Return has been handled.
        /// </summary>
        private int lastSelected = NO_ITEM_SELECTED;
        private const int NO_ITEM_SELECTED = -1;

        #region IViewable Members

        /// <summary>
        /// Called everytime the IViewable gets refresehd or gets the focus again cause the application got active.
        /// Allows the IViewable to do any necessary repaints and refreshes.
        /// </summary>
        public override void activate() {
            base.activate();
            // Create the Worker thread.
            this.worker = new WorkerThread();
            this.worker.start();
        }

        /// <summary>
        /// Releases all blocking resources and sets the IViewable to the sleeping mode. 
        /// Must not leave references in any use.
        /// </summary>
        public override void dispose() {
            this.worker.stop();
            base.dispose();
        }

        public override void OnKeyPressed(Keys keycode) {
            // Only queued here; the work happens in keyPressedCallback on the worker thread.
            worker.addWorkingItem(new WaitCallback(this.keyPressedCallback), keycode);
        }

        private void keyPressedCallback(object o) {
            Keys keycode = (Keys)o;
            if (keycode == Keys.Up || keycode == Keys.Down || keycode == Keys.Left || keycode == Keys.Right) {
                if (this.ScrollableContainer.Items.Count > 0) {
                    // Left and Right also land here: they clear the touched state and refocus the
                    // current item without moving the selection.
                    this.clearTouched(false);
                    IViewable selected = null;
                    Viewables items = this.ScrollableContainer.Items;
                    if (keycode == Keys.Up) {
                        // Up wraps from the first item to the last, e.g. with 5 items index 0
                        // becomes 4; Max(1, ...) keeps the modulo off zero.
                        this.lastSelected = (lastSelected == 0 ? items.Count - 1 : (lastSelected - 1)) % Math.Max(1, items.Count);
                    }
                    if (keycode == Keys.Down) {
                        // Down wraps from the last item to the first, e.g. 4 becomes 0 with 5
                        // items. From NO_ITEM_SELECTED (-1) it gives 0.
                        this.lastSelected = (lastSelected + 1) % Math.Max(1, items.Count);
                    }
                    // Up from NO_ITEM_SELECTED gives -2, so negative results are clamped to the
                    // first item.
                    if (this.lastSelected < 0) {
                        this.lastSelected = 0;
                    }
                    else if (this.lastSelected >= items.Count) {
                        this.lastSelected = items.Count - 1;
                    }

                    // If items were removed since the last key, lastSelected can be past the end
                    // here; it is clamped to the last item.
                    selected = items[this.lastSelected];

                    selected.OnFocus();

                    Rectangle b = selected.AbsoluteBounds;
                    // Scrolls by exactly the overhang so the selected item just touches the top or
                    // bottom edge, e.g. an item 30 px above the visible top moves the viewport up
                    // by 30.
                    if (b.Y < this.AbsoluteBounds.Y) {
                        this.Viewport = new Point(this.Viewport.X, this.Viewport.Y - (selected.AbsoluteBounds.Y - this.AbsoluteBounds.Y));
                    }
                    else if (selected.AbsoluteBounds.Bottom > this.AbsoluteBounds.Bottom) {
                        this.Viewport = new Point(this.Viewport.X, this.Viewport.Y - (selected.AbsoluteBounds.Bottom - this.AbsoluteBounds.Bottom));
                    }

                    this.Viewer.refresh();
                }
            }
        }

        public override void OnKeyReleased(Keys keycode) {
            worker.addWorkingItem(new WaitCallback(this.keyReleasedCallback), keycode);
        }

        private void keyReleasedCallback(object o) {
            Keys keycode = (Keys)o;
            // Return acts only on release and only after an arrow key has picked an item; the
            // selection is then cleared, so the next arrow starts again from the ends.
            if (keycode == Keys.Return && this.lastSelected != NO_ITEM_SELECTED && this.ScrollableContainer.Items.Count > 0 && this.lastSelected < this.ScrollableContainer.Items.Count) {
                IViewable selected = this.ScrollableContainer.Items[lastSelected];
                selected.OnRelease(new Point());
                this.lastSelected = NO_ITEM_SELECTED;
            }
        }

        /// <summary>
        /// The Size of this IViewable. Changes to this size will automatically set the size for this
        /// IViewable's children IViewables if the children are not set before. Also, if this IViewable is
        /// an IScrollable and the Size is larger than the virtual size, the virtual size will
        /// be set to this IViewable's Size. Invalidates and resets the focused and the touched children.
        /// </summary>
        public override Size Size {
            get {
                return base.Size;
            }

            set {
                base.Size = value;
                // While inactive no worker is running, so children are resized only once
                // activated.
                if (this.IsActivated) {
                    this.resizeAll();
                }
            }
        }
        #endregion
        #region IScrollableViewable

        /// <summary>
        /// Called to resize all the viewables in the collection.
        /// </summary>
        public void resizeAll() {
            this.worker.addWorkingItem(new WaitCallback(this.resizeAllCallback));
        }

        private void resizeAllCallback(object o) {
            Viewables items = this.ScrollableContainer.Items;
            // Only widths follow the list; each item keeps its own height.
            for (int i = 0; i < items.Count; i++) {
                IViewable eventItemViewable = items[i];
                eventItemViewable.Size = new Size(this.Size.Width, eventItemViewable.Size.Height);
            }
        }

        #endregion
        #region EventListHelper

        /// <summary>
        /// Looks up the item's index and stacks it under its predecessor.
        /// </summary>
        private void arrangeEvent(EventListItemViewable item) {
            Viewables items = this.ScrollableContainer.Items;
            int index = items.IndexOf(item);
            this.arrangeEvent(item, index);
        }


        /// <summary>
        /// Places the item directly under items[index - 1] (or at 0 for the first) and makes the
        /// virtual height at least the visible height, so a short list still fills the view.
        /// </summary>
        private void arrangeEvent(EventListItemViewable item, int index) {
            Viewables items = this.ScrollableContainer.Items;

            int top;
            if (index >= 1) {
                top = items[index - 1].Bounds.Bottom;
            }
            else {
                top = 0;
            }

            item.Location = new Point(0, top);
            // Uses the last item's bottom, so this is correct only when items are arranged in
            // order from the top.
            this.ClientSize = new Size(this.ClientSize.Width, Math.Max(items[items.Count - 1].Bounds.Bottom, this.Size.Height));
        }

        #endregion

        /// <summary>
        /// Adds an Event to the list of events.
        /// </summary>
        /// <param name="e"></param>
        public void AddEvent(IPushEvent[] e) {
            this.worker.addWorkingItem(new WaitCallback(this.AddEventCallback), e);
        }

        public void AddEventCallback(object state) {
            IPushEvent[] events = state as IPushEvent[];
            // Refresh is held back while the batch is added so the list is painted once at the
            // end, not once per event.
            this.Viewer.showWait();
            this.Viewer.stopRefresh();
            for (int i = 0; i < events.Length; i++) {
                EventListItemViewable item = new EventListItemViewable(events[i]);
                // Width is set before arranging, since arrangeEvent reads the previous item's
                // bottom.
                item.Size = new Size(this.Size.Width, item.Size.Height);
                this.ScrollableContainer.Items.Add(item);
                this.arrangeEvent(item);
            }
            this.Viewer.resumeRefresh();
            this.Viewer.refresh();
            this.Viewer.hideWait();
        }

        /// <summary>
        /// Changes an event in the internal list of events.
        /// </summary>
        /// <param name="e"></param>
        public void changeEvent(IPushEvent e) {
            this.worker.addWorkingItem(new WaitCallback(this.changeEventCallback), e);
        }

        public void changeEventCallback(object state) {
            IPushEvent e = state as IPushEvent;
            Viewables items = this.ScrollableContainer.Items;
            for (int i = 0; i < items.Count; i++) {
                EventListItemViewable eve = items[i] as EventListItemViewable;
                // Events are matched by reference, not by value.
                if (eve.Event == e) {
                    eve.refresh();
                }
            }
            this.Viewer.refresh();
        }

        /// <summary>
        /// Removes an event from the list of events.
        /// </summary>
        /// <param name="e"></param>
        public void RemoveEvent(IPushEvent[] e) {
            this.worker.addWorkingItem(new WaitCallback(this.RemoveEventCallback), e);
        }

        public void RemoveEventCallback(object state) {
            IPushEvent[] removedEvents = state as IPushEvent[];
            Viewables items = this.ScrollableContainer.Items;
            bool mustResort = false;
            // Removing shifts later items down, so i is stepped back to revisit the same index.
            for (int i = 0; i < items.Count; i++) {
                EventListItemViewable eve = (items[i] as EventListItemViewable);
                bool foundRemoved = false;
                for (int j = 0; j < removedEvents.Length; j++) {
                    if (eve.Event == removedEvents[j]) {
                        items.Remove(eve);
                        i--;
                        mustResort = true;
                        foundRemoved = true;
                        break;
                    }
                }
                // Once anything has been removed, each remaining later item is restacked at its
                // new index to close the gap.
                if (mustResort && !foundRemoved) {
                    this.arrangeEvent(eve, i);
                }
            }

            this.Viewer.refresh();
        }

        /// <summary>
        /// Resorts events after an update.
        /// </summary>
        public void resort(IPushEvent[] events) {
            this.worker.addWorkingItem(new WaitCallback(this.resortCallback), events);
        }

        /// <summary>
        /// Pairs events with items by position: events[i] updates items[i], so the array must not
        /// be longer than the list.
        /// </summary>
        public void resortCallback(object o) {
            IPushEvent[] events = o as IPushEvent[];
            Viewables items = this.ScrollableContainer.Items;
            for (int i = 0; i < events.Length; i++) {
                (items[i] as EventListItemViewable).update(events[i]);
            }
            this.Viewer.refresh();
        }

        /// <summary>
        /// Called when the location changed.
        /// </summary>
        public void locChanged() {
            this.worker.addWorkingItem(new WaitCallback(this.locChangedCallback));
        }

        public void locChangedCallback(object state) {
            this.Viewer.refresh();
        }

        /// <summary>
        /// Resets the EventListViewable.
        /// </summary>
        public void reset() {
            this.worker.addWorkingItem(new WaitCallback(this.resetCallback));
        }

        private void resetCallback(object o) {
            Viewables items = this.ScrollableContainer.Items;
            items.Clear();
        }
    }
}
