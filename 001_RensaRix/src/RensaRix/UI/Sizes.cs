using System;
using System.Drawing;

namespace RensaRix.UI
{
    /// <summary>
    /// Screen resolution and the pixel sizes of the recurring parts, worked out from centimetres so
    /// the screens keep their proportions at any DPI.
    /// </summary>
    public static class Sizes
    {
        /// <summary>
        /// Dots per inch of the drawing surface. It comes first, since every size below uses it.
        /// </summary>
        public static readonly float DPI = readDpi();

        public static readonly int HEADER_HEIGHT = cmToPx(1.0f);
        /// <summary>
        /// Width of the header picture: 240 px at 96 DPI, the width of a QVGA screen.
        /// </summary>
        public static readonly int HEADER_MAX_WIDTH = cmToPx(6.35f);
        public static readonly Size HEADER_DEFAULT_SIZE = new Size(HEADER_MAX_WIDTH, HEADER_HEIGHT);

        /// <summary>
        /// A service or event icon (48 px at 96 DPI), the smallest one drawn at its own size, and
        /// the tile frame around an icon.
        /// </summary>
        public static readonly Size ICON_ITEM_SIZE = square(1.27f);
        public static readonly Size MIN_ICON_ITEM_SIZE = square(0.85f);
        public static readonly Size ICON_BORDER_SIZE = square(1.7f);

        public static readonly int SCROLLER_WIDTH = cmToPx(0.15f);
        /// <summary>
        /// Line height in pixels of the text in an event's content blocks.
        /// </summary>
        public static readonly int DETAILS_TEXT_FONT_SIZE = cmToPx(0.45f);
        public static readonly int DETAILS_ARROW_MAX_HEIGHT = cmToPx(1.0f);

        /// <summary>
        /// Whole pixels for a length in centimetres, rounded down but at least 1 for a positive
        /// length, so thin lines stay visible. At 96 DPI, 1 cm gives 37.
        /// </summary>
        public static int cmToPx(float cm)
        {
            int px = (int)(cm * DPI / 2.54f);
            return (cm > 0 && px < 1) ? 1 : px;
        }

        private static Size square(float cm)
        {
            int px = cmToPx(cm);
            return new Size(px, px);
        }

        private static float readDpi()
        {
            using (Bitmap b = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(b))
            {
                return g.DpiX;
            }
        }
    }
}
