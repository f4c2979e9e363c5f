using System.Drawing;
using RensaRix;
using RensaRix.UI;

namespace Evrerio.Frames
{
    /// <summary>
    /// A question over the area it is given, answered with the soft keys: the left one gives true,
    /// the right one false. RESULT_TRIGGERED carries the first answer.
    /// </summary>
    class MessageScreen : ViewableContainer
    {
        public delegate void ResultEvent(bool result);

        public event ResultEvent RESULT_TRIGGERED;

        private static readonly int PADDING = Sizes.cmToPx(0.3f);
        private static readonly SolidBrush ground = new SolidBrush(Color.White);

        private TextViewable message;
        private bool answered;

        public MessageScreen(string message, string yes, string no)
        {
            this.message = new TextViewable(message);
            this.message.Font = new Font(FontFamily.GenericSansSerif, TextViewable.FontHeightPixel(Sizes.DETAILS_TEXT_FONT_SIZE, FontFamily.GenericSansSerif, FontStyle.Regular), FontStyle.Regular);
            this.message.MultiLine = true;
            this.message.Alignment = TextViewable.Align.CENTER;
            this.message.VerticalAlignment = TextViewable.VAlign.CENTER;
            Items.Add(this.message);

            LeftMenu = new ViewableMenuItem();
            LeftMenu.Title = yes;
            LeftMenu.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(delegate(ViewableMenuItem item) { answer(true); });
            RightMenu = new ViewableMenuItem();
            RightMenu.Title = no;
            RightMenu.MENU_TRIGGERED += new MENU_TRIGGERED_HANDLER(delegate(ViewableMenuItem item) { answer(false); });
        }

        /// <summary>
        /// A second key press before the screen is gone is ignored.
        /// </summary>
        private void answer(bool result)
        {
            lock (this)
            {
                if (answered)
                {
                    return;
                }
                answered = true;
            }
            ResultEvent h = RESULT_TRIGGERED;
            if (h != null)
            {
                h(result);
            }
        }

        /// <summary>
        /// Shown over a screen that is already up, so it asks for a repaint itself.
        /// </summary>
        public override void activate()
        {
            base.activate();
            Viewer.refresh();
        }

        /// <summary>
        /// Covers what lies beneath within its own bounds inside the parent only, as ClearBackground
        /// would fill its bounds even beyond the parent. The text is laid out in the part of the
        /// area inside the parent, which may have shrunk since the area was given.
        /// </summary>
        public override void paint(Graphics gxOff, Rectangle clip)
        {
            Rectangle own = AbsoluteBounds;
            Rectangle r = own;
            if (Parent != null)
            {
                r.Intersect(Parent.AbsoluteBounds);
            }
            Rectangle text = new Rectangle(r.X - own.X + PADDING, r.Y - own.Y + PADDING, r.Width - 2 * PADDING, r.Height - 2 * PADDING);
            if (!message.Bounds.Equals(text))
            {
                message.Bounds = text;
            }
            r.Intersect(clip);
            if (r.IsEmpty)
            {
                return;
            }
            gxOff.FillRectangle(ground, r);
            base.paint(gxOff, clip);
        }
    }
}
