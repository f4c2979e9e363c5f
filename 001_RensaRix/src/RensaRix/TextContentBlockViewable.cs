using System.Drawing;
using com.evrerio.me.shared.events;
using RensaRix.UI;

namespace RensaRix
{
    /// <summary>
    /// A text content block: its description wrapped over as many lines as it needs.
    /// </summary>
    class TextContentBlockViewable : TextViewable
    {
        private static readonly int H_PADDING = Sizes.SCROLLER_WIDTH;

        public TextContentBlockViewable(TextDominatedContentBlock block)
            : base(block.getDescription())
        {
            Font = new Font(FontFamily.GenericSansSerif, FontHeightPixel(Sizes.DETAILS_TEXT_FONT_SIZE, FontFamily.GenericSansSerif, FontStyle.Regular), FontStyle.Regular);
            MultiLine = true;
            Adapt = true;
        }

        /// <summary>
        /// Like the picture and review blocks, the scroller width is kept free on both sides.
        /// </summary>
        public override Size Size
        {
            get { return base.Size; }
            set { base.Size = new Size(value.Width - 2 * H_PADDING, value.Height); }
        }
    }
}
