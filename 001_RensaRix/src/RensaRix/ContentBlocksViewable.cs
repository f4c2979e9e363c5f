using System;
using System.Drawing;
using com.evrerio.me.shared.events;
using com.evrerio.me.client_modules.shared.gui;
using RensaRix.UI;

namespace RensaRix
{
    /// <summary>
    /// The content blocks of one event, one under the other in the event's order, in a container
    /// that scrolls vertically. Each block gets its viewer from ContentBlockViewableFactory.
    /// </summary>
    class ContentBlocksViewable : VScrollableViewableContainer
    {
        private static readonly int V_PADDING = Sizes.cmToPx(0.1f);

        private IPushEvent e;

        /// <summary>
        /// The block array the viewers were made from. The event gets a new array when its
        /// content changes, which is when the viewers are made again.
        /// </summary>
        private ContentBlock[] shown;

        private readonly object monitor = new object();

        public ContentBlocksViewable(IPushEvent e)
        {
            this.e = e;
            // The blocks only show content, so a drag never has a selection to clear.
            NotSelectable = true;
        }

        /// <summary>
        /// Makes the block viewers again if the event's blocks changed, then lays them out.
        /// </summary>
        public void refresh()
        {
            lock (monitor)
            {
                ContentBlockList list = e.ContentBlocks;
                ContentBlock[] blocks = list != null ? list.ContentBlocks : null;
                if (blocks != shown || ScrollableContainer.Items.Count == 0)
                {
                    shown = blocks;
                    Viewables items = ScrollableContainer.Items;
                    items.Clear();
                    for (int i = 0; blocks != null && i < blocks.Length; i++)
                    {
                        // Block types without a viewer are left out.
                        IViewable v = ContentBlockViewableFactory.create(blocks[i], this);
                        if (v != null)
                        {
                            items.Add(v);
                        }
                    }
                }
                arrange();
            }
        }

        /// <summary>
        /// Stacks the blocks at the client width, each as high as it makes itself, and sizes the
        /// scrollable area to them, but never lower than the view.
        /// </summary>
        public void arrange()
        {
            lock (monitor)
            {
                Viewables items = ScrollableContainer.Items;
                int width = ClientSize.Width;
                int y = 0;
                for (int i = 0; i < items.Count; i++)
                {
                    IViewable v = items[i];
                    // Blocks may take their padding off the width, so they are centred.
                    v.Size = new Size(width, v.Size.Height);
                    v.Location = new Point((width - v.Size.Width) / 2, y);
                    y = v.Bounds.Bottom + V_PADDING;
                }
                ClientSize = new Size(width, Math.Max(y, Size.Height));

                // Content that got shorter must not stay scrolled past its end.
                int min = Size.Height - ClientSize.Height;
                if (Viewport.Y < min)
                {
                    Viewport = new Point(Viewport.X, min);
                }
            }
        }
    }
}
