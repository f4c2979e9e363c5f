/*
 * Viewable that fills its whole area with one colour and serves as a thin separator line.
 */
namespace RensaRix
{
    using System.Drawing;

    public class LineSeperatorViewable : AViewable
    {
        Color color = Color.Black;

        public LineSeperatorViewable()
            : base()
        {

        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        public override void paint(Graphics gxOff, Rectangle clip)
        {
            Rectangle c = AbsoluteBounds;
            c.Intersect(clip);
            // The clip is limited to the part of the line inside the damaged area. Afterwards it
            // is set to EMPTY_REGION so this item's clip does not stay on the shared Graphics.
            gxOff.Clip = new Region(c);

            gxOff.FillRectangle(new SolidBrush(color), AbsoluteBounds);

            gxOff.Clip = EMPTY_REGION;
        }
    }
}
