using System;
using System.Collections;
using System.Drawing;
using RensaRix.UI;

namespace RensaRix
{
    /// <summary>
    /// A text inside its bounds: one line, cut with "..." when Shorten is set, or wrapped at word
    /// boundaries when MultiLine is set, and aligned both ways. With Adapt the viewable takes the
    /// height its lines need at its width.
    /// </summary>
    public class TextViewable : AViewable
    {
        public enum Align
        {
            LEFT, CENTER, RIGHT
        }

        public enum VAlign
        {
            TOP, CENTER, BOTTOM
        }

        private const string ELLIPSIS = "...";

        /// <summary>
        /// One measuring surface for every text. GDI+ objects are not thread safe, so it is only
        /// used under a lock on it.
        /// </summary>
        private static readonly Bitmap measureBmp = new Bitmap(1, 1);
        private static readonly Graphics measure = Graphics.FromImage(measureBmp);

        private string text;
        private Font font = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Regular);
        private SolidBrush brush = new SolidBrush(Color.Black);
        private Align alignment = Align.LEFT;
        private VAlign verticalAlignment = VAlign.TOP;
        private bool shorten;
        private bool multiLine;
        private bool adapt;

        /// <summary>
        /// The laid-out TextLines, built on the next paint after any change; null means stale.
        /// </summary>
        private ArrayList lines;
        private readonly object monitor = new object();

        public TextViewable(string text)
        {
            this.text = text != null ? text : "";
        }

        public string Text
        {
            get { return this.text; }
            set
            {
                this.text = value != null ? value : "";
                changed();
            }
        }

        public Font Font
        {
            get { return this.font; }
            set
            {
                this.font = value;
                changed();
            }
        }

        public Color Color
        {
            set { this.brush.Color = value; }
        }

        public Align Alignment
        {
            set { this.alignment = value; }
        }

        public VAlign VerticalAlignment
        {
            set { this.verticalAlignment = value; }
        }

        /// <summary>
        /// Cuts a line that is too wide, or the last line that fits the height, with "...".
        /// </summary>
        public bool Shorten
        {
            set
            {
                this.shorten = value;
                changed();
            }
        }

        public bool MultiLine
        {
            set
            {
                this.multiLine = value;
                changed();
            }
        }

        public bool Adapt
        {
            set
            {
                this.adapt = value;
                changed();
            }
        }

        /// <summary>
        /// With Adapt only the width is taken; the height follows from the text.
        /// </summary>
        public override Size Size
        {
            get { return base.Size; }
            set
            {
                lock (this.monitor)
                {
                    if (this.adapt)
                    {
                        value = new Size(value.Width, textHeight(value.Width));
                    }
                    base.Size = value;
                    this.lines = null;
                }
            }
        }

        private void changed()
        {
            lock (this.monitor)
            {
                this.lines = null;
                if (this.adapt)
                {
                    // The width stays, so this goes past any Size override of a subclass.
                    Size s = base.Size;
                    base.Size = new Size(s.Width, textHeight(s.Width));
                }
            }
        }

        private int textHeight(int width)
        {
            if (this.text.Length == 0)
            {
                return 0;
            }
            lock (measure)
            {
                int count = this.multiLine ? wrap(this.text, this.font, width).Count : 1;
                return count * lineHeight(this.font);
            }
        }

        public override void paint(Graphics gxOff, Rectangle clip)
        {
            Rectangle r = AbsoluteBounds;
            Rectangle visible = r;
            visible.Intersect(clip);
            if (visible.IsEmpty)
            {
                return;
            }

            ArrayList ls;
            int lh;
            lock (this.monitor)
            {
                ls = layout();
                lock (measure)
                {
                    lh = lineHeight(this.font);
                }
            }

            gxOff.Clip = new Region(visible);
            int free = r.Height - ls.Count * lh;
            int y = r.Y + (this.verticalAlignment == VAlign.TOP ? 0 : this.verticalAlignment == VAlign.CENTER ? free / 2 : free);
            for (int i = 0; i < ls.Count; i++)
            {
                TextLine line = ls[i] as TextLine;
                int space = r.Width - (int)Math.Ceiling(line.Size.Width);
                int x = r.X + (this.alignment == Align.LEFT ? 0 : this.alignment == Align.CENTER ? space / 2 : space);
                gxOff.DrawString(line.Text, this.font, this.brush, x, y);
                y += lh;
            }
            gxOff.Clip = AViewable.EMPTY_REGION;
        }

        /// <summary>
        /// Splits the text into the lines to draw, with their measured sizes.
        /// </summary>
        private ArrayList layout()
        {
            if (this.lines != null)
            {
                return this.lines;
            }
            Size s = base.Size;
            ArrayList result = new ArrayList();
            lock (measure)
            {
                ArrayList raw;
                if (this.multiLine)
                {
                    raw = wrap(this.text, this.font, s.Width);
                    int max = Math.Max(1, s.Height / lineHeight(this.font));
                    // Lines below the bottom are dropped and the last one that fits ends in "...".
                    if (this.shorten && !this.adapt && raw.Count > max)
                    {
                        raw.RemoveRange(max, raw.Count - max);
                        raw[max - 1] = ellipsize(raw[max - 1] as string, this.font, s.Width, true);
                    }
                }
                else
                {
                    raw = new ArrayList();
                    string one = this.text.Replace("\r", "").Replace('\n', ' ');
                    raw.Add(this.shorten ? ellipsize(one, this.font, s.Width, false) : one);
                }
                for (int i = 0; i < raw.Count; i++)
                {
                    string l = raw[i] as string;
                    result.Add(new TextLine(l, measure.MeasureString(l, this.font)));
                }
            }
            this.lines = result;
            return result;
        }

        /// <summary>
        /// Line height in pixels. Callers hold the lock on measure.
        /// </summary>
        private static int lineHeight(Font f)
        {
            return (int)Math.Ceiling(f.GetHeight(measure));
        }

        private static bool fits(string s, Font f, int width)
        {
            return measure.MeasureString(s, f).Width <= width;
        }

        /// <summary>
        /// The longest prefix of s, at least one character, that fits the width.
        /// </summary>
        private static int fitting(string s, Font f, int width, string suffix)
        {
            int lo = 1;
            int hi = s.Length;
            while (lo < hi)
            {
                int mid = (lo + hi + 1) / 2;
                if (fits(s.Substring(0, mid) + suffix, f, width))
                {
                    lo = mid;
                }
                else
                {
                    hi = mid - 1;
                }
            }
            return lo;
        }

        /// <summary>
        /// Cuts s so that it and "..." fit the width; unless always is set, a text that fits stays
        /// as it is.
        /// </summary>
        private static string ellipsize(string s, Font f, int width, bool always)
        {
            if (width <= 0 || (!always && fits(s, f, width)))
            {
                return s;
            }
            if (s.Length == 0 || !fits(s.Substring(0, 1) + ELLIPSIS, f, width))
            {
                return fits(ELLIPSIS, f, width) ? ELLIPSIS : "";
            }
            return s.Substring(0, fitting(s, f, width, ELLIPSIS)).TrimEnd() + ELLIPSIS;
        }

        /// <summary>
        /// Wraps each paragraph at spaces; a word wider than the line is broken where it has to be.
        /// A width of 0 or less wraps only at line breaks. Callers hold the lock on measure.
        /// </summary>
        private static ArrayList wrap(string text, Font f, int width)
        {
            ArrayList result = new ArrayList();
            string[] paragraphs = text.Replace("\r", "").Split('\n');
            for (int p = 0; p < paragraphs.Length; p++)
            {
                string line = "";
                string[] words = paragraphs[p].Split(' ');
                for (int w = 0; w < words.Length; w++)
                {
                    string candidate = line.Length == 0 ? words[w] : line + " " + words[w];
                    if (width <= 0 || fits(candidate, f, width))
                    {
                        line = candidate;
                        continue;
                    }
                    if (line.Length > 0)
                    {
                        result.Add(line);
                    }
                    line = words[w];
                    while (line.Length > 1 && !fits(line, f, width))
                    {
                        int n = fitting(line, f, width, "");
                        result.Add(line.Substring(0, n));
                        line = line.Substring(n);
                    }
                }
                result.Add(line);
            }
            return result;
        }

        /// <summary>
        /// Font size in points whose line height is at most px pixels, for new Font(family, size,
        /// style). Example at 96 DPI: 20 px in a face whose line spacing is 1.15 em gives 13.
        /// </summary>
        public static int FontHeightPixel(int px, FontFamily family, FontStyle style)
        {
            float em = family.GetEmHeight(style);
            float spacing = family.GetLineSpacing(style);
            return Math.Max(1, (int)(px * em / spacing * 72f / Sizes.DPI));
        }

        public static SizeF getStingSize(string s, Font f)
        {
            lock (measure)
            {
                return measure.MeasureString(s != null ? s : "", f);
            }
        }

        /// <summary>
        /// Height of the text wrapped at the width, as a multi-line TextViewable with Adapt takes.
        /// </summary>
        public static int getStingHeight(string s, Font f, int width)
        {
            if (s == null || s.Length == 0)
            {
                return 0;
            }
            lock (measure)
            {
                return wrap(s, f, width).Count * lineHeight(f);
            }
        }
    }
}
