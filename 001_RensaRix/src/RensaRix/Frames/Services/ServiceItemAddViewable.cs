/*
 * Builds a deck tile from three children in one container: a drawn icon centred at the top, a
 * title below it, and a highlight covering the whole tile. Focus and unfocus events switch the
 * highlight on and off. A touch focuses the tile and asks the viewer to repaint. The release
 * unfocuses the tile and makes a BrowserViewable for the shop URL the viewer's root. The Size
 * setter alone places the children, so they stay unplaced until a size is assigned.
 */
using System;
using System.Drawing;
using com.evrerio.me.client_modules.shared;
using RensaRix.UI;

namespace RensaRix.Frames.Services
{
    /// <summary>
    /// The last tile of the main deck: a plus sign in a tile frame, titled like the add entry of
    /// the menu. Releasing it opens the shop page for adding services, with the deck as the back
    /// target.
    /// </summary>
    class ServiceItemAddViewable : ViewableContainer
    {
        /// <summary>
        /// Only kept to be handed to the browser as the screen its Back returns to.
        /// </summary>
        private IViewable decFrame;
        private ImageViewable icon;
        private TextViewable title;
        private HighlightViewable marker;

        public ServiceItemAddViewable(IViewable decFrame)
        {
            this.decFrame = decFrame;

            icon = new ImageViewable(plusIcon(Sizes.ICON_BORDER_SIZE), false);
            icon.Size = Sizes.ICON_BORDER_SIZE;

            title = new TextViewable(StringProvider.instance().getString(com.evrerio.me.client_modules.shared.gui.IStringProvider_Fields.STRING_MENU_ADD));
            title.Font = new Font(FontFamily.GenericSansSerif, TextViewable.FontHeightPixel(ServicelItemViewable.CHANNEL_ITEM_TITLE_SIZE, FontFamily.GenericSansSerif, FontStyle.Regular), FontStyle.Regular);
            title.Alignment = TextViewable.Align.CENTER;
            title.Shorten = true;

            marker = new HighlightViewable();

            Items.Add(icon);
            Items.Add(title);
            Items.Add(marker);
            FOCUSED += new FOCUS_EVENT(delegate { marker.Enabled = true; });
            UNFOCUSED += new UNFOCUS_EVENT(delegate { marker.Enabled = false; });
        }

        /// <summary>
        /// The read tile background with a grey plus over its middle half.
        /// </summary>
        private static Bitmap plusIcon(Size s)
        {
            Bitmap bmp = ImageViewable.scaleImage(Evrerio.Properties.Resources.service_read, s);
            Graphics g = Graphics.FromImage(bmp);
            // The stroke is a tenth of the width, but at least 2 px: a 48 px icon gets a 4 px
            // stroke.
            Pen pen = new Pen(Color.Gray, Math.Max(2, s.Width / 10));
            int cx = bmp.Width / 2;
            int cy = bmp.Height / 2;
            // Each arm spans half of the shorter side, centred. On 48x48 this gives cx = cy = 24
            // and half = 12, so the strokes run from 12 to 36.
            int half = Math.Min(bmp.Width, bmp.Height) / 4;
            g.DrawLine(pen, cx - half, cy, cx + half, cy);
            g.DrawLine(pen, cx, cy - half, cx, cy + half);
            // Pen and Graphics are released here; the bitmap itself goes to the ImageViewable.
            pen.Dispose();
            g.Dispose();
            return bmp;
        }

        public override void OnTouch(Point p)
        {
            OnFocus();
            Viewer.refresh();
        }

        public override void OnRelease(Point p)
        {
            OnUnfocus();
            string url = PushPluginController.instance().getShopURLAdd(null);
            // Assigning the root makes AViewer dispose the current root if it is activated, then
            // size and activate the browser, whose activate starts loading the page.
            Viewer.Viewable = new Evrerio.Frames.Web.BrowserViewable(decFrame, url);
        }

        public override Size Size
        {
            get { return base.Size; }
            set
            {
                base.Size = value;
                icon.Location = new Point((value.Width - icon.Size.Width) / 2, 0);
                // The title gets whatever height is left below the icon.
                title.Bounds = new Rectangle(0, icon.Size.Height, value.Width, value.Height - icon.Size.Height);
                marker.Size = value;
            }
        }
    }
}
