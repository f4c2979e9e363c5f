/*
 * Paints a vertical scrollbar: a bordered background box over the element's absolute bounds, plus
 * a gray thumb whose length and offset come from the visible ratio and the current and max values
 * set through the properties.
 */
using System;
using System.Drawing;

namespace RensaRix
{
    class VScroller : AViewable
    {
        Color SCROLLER_COLOR = Color.LightGray;
        Color SCROLLER_BG_COLOR = Color.White;
        Color SCROLLABLE_COLOR = Color.Gray;

        int min = 0;
        int max = 0;
        int current = 0;
        double viewableRation = 0;

        public VScroller(IViewable element)
        {
            // Takes the element as parent and shares its Viewer.
            this.Parent = element;
            this.Viewer = element.Viewer;
        }

        public override void paint(Graphics gxOff, Rectangle clip)
        {
            // The local named width holds the bar's vertical length; the thumb covers
            // viewableRation of it, so a length of 100 and a ratio of 0.25 give 25.
            int width = this.Size.Height;
            int height = (int)Math.Ceiling(this.viewableRation * width);

            //If viewable == size, then return.
            if (height == width)
                return;

            // The thumb offset scales current/max over the free track: current 50, max 100, length
            // 100 and thumb 25 give ceil(0.5 * 75) = 38.
            int current = (int)Math.Ceiling(((float)this.current / (float)this.max) * (width - height));
            //Background box
            Rectangle toDraw = this.AbsoluteBounds;
            gxOff.FillRectangle(new SolidBrush(this.SCROLLER_BG_COLOR), toDraw);
            gxOff.DrawRectangle(new Pen(this.SCROLLER_COLOR), toDraw);
            //Thumb
            gxOff.FillRectangle(new SolidBrush(this.SCROLLABLE_COLOR), toDraw.X, toDraw.Y + current, toDraw.Width, height);
        }

        #region Getter/Setter

        public int MIN
        {
            get { return this.min; }
            set { this.min = value; }
        }

        public int MAX
        {
            get { return this.max; }
            set { this.max = value; }
        }

        public int CURRENT
        {
            get { return this.current; }
            set { this.current = value; }
        }

        public double VIEWABLE_RATION
        {
            get { return this.viewableRation; }
            set { this.viewableRation = value; }
        }
        #endregion
    }
}
