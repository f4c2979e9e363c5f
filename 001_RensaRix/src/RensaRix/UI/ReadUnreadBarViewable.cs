using System;
using System.Drawing;
using com.evrerio.me.client_modules.shared.gui;

namespace RensaRix.UI
{
    /// <summary>
    /// A bar with one segment per event of a service, in the list's order: grey when read, red
    /// when unread, framed when pinned; the shown event is outlined. Touching a segment raises
    /// BAR_TOUCHED with its index.
    /// </summary>
    public class ReadUnreadBarViewable : AViewable
    {
        public event BAR_TOUCHED_EVENT BAR_TOUCHED;

        private IService service;
        private IPushEvent[] events;
        private int position;

        private SolidBrush readBrush = new SolidBrush(Color.LightGray);
        private SolidBrush unreadBrush = new SolidBrush(Color.Red);
        private Pen pinnedPen = new Pen(Color.Gray);
        private Pen positionPen = new Pen(Color.Black, 2f);

        public ReadUnreadBarViewable(IService service)
        {
            this.service = service;
            this.events = service.Events;
        }

        /// <summary>
        /// Index of the event shown.
        /// </summary>
        public int Position
        {
            set { this.position = value; }
        }

        /// <summary>
        /// Takes the service's current events; their read and pinned states are read when painted.
        /// </summary>
        public void update()
        {
            this.events = service.Events;
        }

        /// <summary>
        /// Segment i spans from i * width / count to (i + 1) * width / count.
        /// </summary>
        private Rectangle segment(Rectangle bar, int i, int count)
        {
            int x0 = bar.X + (int)((long)bar.Width * i / count);
            int x1 = bar.X + (int)((long)bar.Width * (i + 1) / count);
            // Segments wide enough keep a one pixel gap between them.
            int gap = x1 - x0 > 3 ? 1 : 0;
            return new Rectangle(x0, bar.Y, x1 - x0 - gap, bar.Height);
        }

        public override void paint(Graphics gxOff, Rectangle clip)
        {
            IPushEvent[] evs = this.events;
            Rectangle bar = AbsoluteBounds;
            Rectangle visible = bar;
            visible.Intersect(clip);
            if (visible.IsEmpty || evs == null || evs.Length == 0)
            {
                return;
            }
            gxOff.Clip = new Region(visible);
            for (int i = 0; i < evs.Length; i++)
            {
                Rectangle s = segment(bar, i, evs.Length);
                gxOff.FillRectangle(evs[i].getRead() ? readBrush : unreadBrush, s);
                if (evs[i].getPinned())
                {
                    gxOff.DrawRectangle(pinnedPen, s.X, s.Y, s.Width - 1, s.Height - 1);
                }
            }
            if (position >= 0 && position < evs.Length)
            {
                Rectangle s = segment(bar, position, evs.Length);
                gxOff.DrawRectangle(positionPen, s.X + 1, s.Y + 1, Math.Max(0, s.Width - 2), Math.Max(0, s.Height - 2));
            }
            gxOff.Clip = AViewable.EMPTY_REGION;
        }

        public override void OnTouch(Point p)
        {
            base.OnTouch(p);
            IPushEvent[] evs = this.events;
            Rectangle bar = AbsoluteBounds;
            if (evs == null || evs.Length == 0 || bar.Width <= 0)
            {
                return;
            }
            int index = (int)((long)(p.X - bar.X) * evs.Length / bar.Width);
            index = Math.Max(0, Math.Min(evs.Length - 1, index));
            BAR_TOUCHED_EVENT h = BAR_TOUCHED;
            if (h != null)
            {
                h(index);
            }
        }
    }
}
