/*
 * Renders one menu entry as a horizontal bar with an optional picture at its left and a shortened
 * single-line title after it. Setting Size lays out the text and rebuilds two cached bar bitmaps,
 * normal and selected, from left, centre and right slices. Focus and touch swap which cached
 * bitmap the background shows and force a redraw. Releasing the entry runs the menu item's action
 * and then tells the owning MenuViewable, which raises its MENU_RELEASED event.
 */
using RensaRix.UI;
using System.Drawing;
using RensaRix.Accounting;
using RensaRix.DEBUG;
using System;
using System.Collections;

namespace RensaRix.UI
{
    class MenuItemViewable : ViewableContainer
    {
        private static readonly int V_PADDING = Sizes.cmToPx(0.05f);
        public static readonly int ITEM_HEIGHT = Sizes.cmToPx(1.2f);
        /// <summary>
        /// With V_PADDING removed from top and bottom, the picture is 80% of the padded height, and
        /// PICT_PADDING is half the picture height.
        /// </summary>
        public static readonly int ITEM_HEIGHT_PADDED = ITEM_HEIGHT - 2 * V_PADDING;
        public static readonly int PICT_HEIGHT = (int) (ITEM_HEIGHT_PADDED * 0.8F);
        private static readonly Size PICT_SIZE = new Size(PICT_HEIGHT, PICT_HEIGHT);
        private static readonly int PICT_PADDING = (int) (PICT_HEIGHT / 2.0f);
        
        private static readonly Bitmap bmp_l = Evrerio.Properties.Resources.menu_item_l;
        private static readonly Bitmap bmp_c = Evrerio.Properties.Resources.menu_item_c;
        private static readonly Bitmap bmp_r = Evrerio.Properties.Resources.menu_item_r;
        private static readonly Bitmap bmp_selected_l = Evrerio.Properties.Resources.menu_item_selected_l;
        private static readonly Bitmap bmp_selected_c = Evrerio.Properties.Resources.menu_item_selected_c;
        private static readonly Bitmap bmp_selected_r = Evrerio.Properties.Resources.menu_item_selected_r;

        private TextViewable text;
        private ViewableMenuItem item;
        private ImageViewable background;
        private Bitmap bmpMenu;
        private Bitmap bmpMenu_selected;
        private Bitmap pict;
        private MenuViewable menu;

        /// <summary>
        /// Only the item's title and picture are read here. The font's pixel height is one third of
        /// the padded item height. The background image stays empty until Size is first set.
        /// </summary>
        public MenuItemViewable(ViewableMenuItem item, MenuViewable menu) {
            this.item = item;
            this.menu = menu;
            this.pict = item.Pict;

            this.text = new TextViewable(item.Title);
            this.text.Font = new Font(FontFamily.GenericSansSerif, TextViewable.FontHeightPixel((int) (ITEM_HEIGHT_PADDED / 3.0f), FontFamily.GenericSansSerif, FontStyle.Regular), FontStyle.Regular);
            this.text.Shorten = true;
            this.text.Color = Color.WhiteSmoke;
            this.text.VerticalAlignment = TextViewable.VAlign.CENTER;

            this.background = new ImageViewable(false);

            Viewables items = Items;
            items.Add(background);
            items.Add(text);
        }

        /// <summary>
        /// bmpMenu is null until Size has been set, because only createBackground fills it.
        /// </summary>
        public override void activate() {
            base.activate();
            background.Picture = bmpMenu;
        }
        /// <summary>
        /// Both background bitmaps come from createBackground and are disposed here. Only the
        /// reference to the item's picture is dropped; that bitmap itself is not disposed.
        /// </summary>
        public override void dispose() {
            base.dispose();
            bmpMenu.Dispose();
            bmpMenu = null;
            bmpMenu_selected.Dispose();
            bmpMenu_selected = null;
            pict = null;
        }

        /// <summary>
        /// Unfocusing first restores the normal bar. The item's action then runs before the menu is
        /// notified.
        /// </summary>
        public override void OnRelease(Point p) {
            OnUnfocus();
            item.OnMenuTriggered();
            menu.OnMenuReleased();
        }

        public override void OnTouch(Point p) {
            OnFocus();
        }

        public override void OnFocus() {
            base.OnFocus();
            background.Picture = bmpMenu_selected;
            Viewer.forceRefresh();
        }

        public override void OnUnfocus() {
            base.OnUnfocus();
            background.Picture = bmpMenu;
            Viewer.forceRefresh();
        }

        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // Returns early only if the size is unchanged and the bitmaps already exist, so
                // the first assignment always builds them, even at the default size.
                if(value.Equals(Size) && bmpMenu!=null){
                    return;
                }
                base.Size = value;

                // With a picture the text starts after padding, picture and padding again. For
                // example, a 40 px picture gives 20 + 40 + 20 = 80 px; without a picture it starts
                // at 20 px.
                this.text.Location = new Point(PICT_PADDING + (pict != null ? PICT_SIZE.Width + PICT_PADDING : 0), 0);
                this.text.Size = new Size(value.Width - this.text.Location.X, ITEM_HEIGHT_PADDED);

                this.background.Size = new Size(value.Width, ITEM_HEIGHT_PADDED);
                createBackground();
            }
        }

        /// <summary>
        /// Builds index 0 (normal) and index 1 (selected) using the same steps, so bgs[state] and
        /// the slice choice must stay in that order.
        /// </summary>
        private void createBackground() {
            Bitmap[] bgs = new Bitmap[2];
            for (int state = 0; state < bgs.Length; ++state) {
                ArrayList images = new ArrayList();

                Bitmap bgLeft = ImageViewable.scaleImage(state == 1 ? bmp_selected_l : bmp_l, Size, MenuViewable.ROUNDED_BG_COLOR, true);
                Bitmap bgRight = ImageViewable.scaleImage(state == 1 ? bmp_selected_r : bmp_r, Size, MenuViewable.ROUNDED_BG_COLOR, true);
                // The centre slice is stretched to whatever width the scaled end caps leave. For
                // example, a 300 px item with 20 px caps gets a 260 px centre.
                Bitmap bgCenter = ImageViewable.strechImage(state == 1 ? bmp_selected_c : bmp_c, new Size(Size.Width - bgLeft.Width - bgRight.Width, Size.Height));
                
                images.Add(bgLeft);
                images.Add(bgCenter);
                images.Add(bgRight);

                Bitmap bg = ImageViewable.concatImages(images, ImageViewable.ImageViewable_CONCAT.HORIZONTAL);

                // With a picture, the bar and picture are composed onto a blank canvas filled with
                // the menu's rounded-background colour. Each image in images pairs with the same
                // index in useRects and positions.
                if (pict != null) {
                    images.Clear();
                    images.Add(bg);
                    images.Add(pict);

                    Rectangle useRect = new Rectangle(0, 0, bg.Width, bg.Width);
                    ArrayList positions = new ArrayList();
                    // The picture is placed PICT_PADDING from the left and vertically centred
                    // within the full ITEM_HEIGHT.
                    Rectangle destRect = new Rectangle(PICT_PADDING, (int) ((ITEM_HEIGHT - PICT_HEIGHT) / 2.0f), PICT_HEIGHT, PICT_HEIGHT);
                    positions.Add(useRect);
                    positions.Add(destRect);

                    ArrayList useRects = new ArrayList();
                    Rectangle pictRect = new Rectangle(0, 0, pict.Width, pict.Height);
                    useRects.Add(useRect);
                    useRects.Add(pictRect);

                    Bitmap bm = new Bitmap(bg.Width, bg.Height);
                    Graphics g = Graphics.FromImage(bm);
                    g.Clear(MenuViewable.ROUNDED_BG_COLOR);
                    g.Dispose();

                    Bitmap result = ImageViewable.composeImages(bm, images, useRects, positions);
                    // Only the composed result is kept; the intermediate bar and canvas are
                    // released.
                    bg.Dispose();
                    bm.Dispose();

                    bgs[state] = result;
                } else {
                    bgs[state] = bg;
                }
            }

            // The old bitmaps are disposed only after both new ones have been built.
            if (bmpMenu != null) {
                bmpMenu.Dispose();
            }
            if (bmpMenu_selected != null) {
                bmpMenu_selected.Dispose();
            }

            this.bmpMenu = bgs[0];
            this.bmpMenu_selected = bgs[1];
        }
        
		~MenuItemViewable()
        {
        } 
    }
}
