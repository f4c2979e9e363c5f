/*
 * Shows a translucent pop-up menu: a rounded background holding a bold title above a vertically
 * scrollable list of MenuItemViewable rows built from a ViewableMenu. Pointer events inside the
 * rounded background go to the list; a touch outside closes the menu by raising MENU_RELEASED.
 * Arrow keys move a selection index through the rows, scrolling the list so the chosen row is
 * visible and focusing it. Releasing Return activates that row. The Size setter centres the title
 * and list block, caps the list height to the space left, and resizes every row, which makes each
 * row rebuild its bitmaps.
 */
using System;
using RensaRix.UI;
using System.Drawing;
using RensaRix.Accounting;
using RensaRix.DEBUG;
using UserInterface;
using System.Windows.Forms;

namespace RensaRix.UI
{
    class MenuViewable : ViewableContainer
    {
        public event VOID_HANDLER MENU_RELEASED;
        private const int NO_ITEM_SELECTED = -1;

        private static readonly int H_PADDING = Sizes.cmToPx(0.5f);
        private static readonly int BORDER_SIZE = Sizes.cmToPx(0.2f);

        private int V_PADDING;

        public static readonly Color ROUNDED_BG_COLOR = Color.FromArgb(0x313D3D);

        private VScrollableViewableContainer menuItems;
        private TextViewable title;
        private RoundedRectangleViewable background;

        /// <summary>
        /// Index into the list rows, or NO_ITEM_SELECTED. It is reset after Return so the next
        /// arrow key starts afresh.
        /// </summary>
        private int lastSelected = NO_ITEM_SELECTED;

        public MenuViewable(ViewableMenu menu, String title) {
            // The value here is clamped to between 0 and 0.5 cm. The Size setter recomputes it
            // with BORDER_SIZE as the lower bound.
            V_PADDING = Math.Max(0, Math.Min(Size.Height - 3 * MenuItemViewable.ITEM_HEIGHT, Sizes.cmToPx(0.5f)));

            this.BgColor = Color.FromArgb(0x364344);
            this.Alpha = 0.8F;
            this.ClearBackground = true;

            this.menuItems = new VScrollableViewableContainer();
            Viewables items = menuItems.ScrollableContainer.Items;
            // Rows are taken from the last menu entry backwards, so the menu's final entry sits at
            // the top (y = 0). Each row sits one ITEM_HEIGHT below the previous one.
            for (int i = 0; i < menu.Count; ++i) {
                MenuItemViewable menuItem = new MenuItemViewable(menu[menu.Count - i - 1], this);
                menuItem.Location = new Point(0, MenuItemViewable.ITEM_HEIGHT * i);
                items.Add(menuItem);
            }

            background = new RoundedRectangleViewable();
            background.Color = Color.WhiteSmoke;
            background.BgColor = MenuViewable.ROUNDED_BG_COLOR;

            this.title = new TextViewable(title);
            this.title.Font = new Font(FontFamily.GenericSansSerif, TextViewable.FontHeightPixel((int) (MenuItemViewable.ITEM_HEIGHT / 2.0f), FontFamily.GenericSansSerif, FontStyle.Bold), FontStyle.Bold);
            this.title.Location = new Point(H_PADDING, V_PADDING);
            this.title.VerticalAlignment = TextViewable.VAlign.CENTER;
            this.title.Color = Color.WhiteSmoke;

            Items.Add(background);
            Items.Add(menuItems);
            Items.Add(this.title);
        }

        public override void dispose() {
            base.dispose();
        }

        public override void OnTouch(Point p) {
            if (background.AbsoluteBounds.Contains(p)) {
                menuItems.OnTouch(p);
            } else {
                OnMenuReleased();
            }
        }

        /// <summary>
        /// A full garbage collection runs and pending finalizers are awaited before MENU_RELEASED
        /// is raised. The event is raised only if a handler is subscribed.
        /// </summary>
        public void OnMenuReleased() {
			GC.Collect();
			GC.WaitForPendingFinalizers();
			if (MENU_RELEASED != null) {
				MENU_RELEASED();
			}
        }

        public override void OnMove(Point p) {
            if (background.AbsoluteBounds.Contains(p)) {
                menuItems.OnMove(p);
            }
        }

        public override void OnRelease(Point p) {
            if (background.AbsoluteBounds.Contains(p)) {
                menuItems.OnRelease(p);
            } else {
                // Refreshing is paused while the base container handles the release and resumed
                // afterwards.
                Viewer.stopRefresh();
                base.OnRelease(p);
                Viewer.resumeRefresh();
            }
        }

        public override void OnKeyPressed(Keys keycode)
        {
            // Arrow keys are ignored on an empty list. Left and Right do not move the selection; they
            // re-scroll to it and refocus it, or pick the first item if none is selected.
            if((keycode == Keys.Left || keycode == Keys.Right ||keycode == Keys.Up || keycode == Keys.Down) && menuItems.ScrollableContainer.Items.Count > 0){
            	
	            menuItems.clearTouched(false);
			    IViewable it = null;
			    Viewables items = menuItems.ScrollableContainer.Items;
			    // Up wraps from row 0 to the last row, and Down wraps from the last row to row 0.
			    // For example, with 3 rows Down from 2 gives 0 and Up from 0 gives 2. From
			    // NO_ITEM_SELECTED, Down gives 0 and Up gives -2 % 3 = -2, which the clamp below
			    // turns into 0.
			    if (keycode == Keys.Up) {
			    	lastSelected = lastSelected==0?items.Count-1:(lastSelected-1) % Math.Max(1,items.Count);
			    }
			    if (keycode == Keys.Down) {
			    	lastSelected = (lastSelected+1) % Math.Max(1,items.Count);
			    }
			    if (lastSelected<0) {
			    	lastSelected=0;
			    }
			 	it = items[lastSelected];
			   	// The viewport is shifted by exactly the distance the row sticks out above the
			   	// top, or below the bottom, of the visible list.
			   	if (it.AbsoluteBounds.Y < menuItems.AbsoluteBounds.Y) {
			     		menuItems.Viewport=new Point(menuItems.Viewport.X,menuItems.Viewport.Y-(it.AbsoluteBounds.Y-menuItems.AbsoluteBounds.Y));
			       } else if (it.AbsoluteBounds.Bottom 
			           > menuItems.AbsoluteBounds.Bottom) {
			     		menuItems.Viewport = new Point(menuItems.Viewport.X, 
			                  menuItems.Viewport.Y - (it.AbsoluteBounds.Bottom - menuItems.AbsoluteBounds.Bottom));
			       }
			     it.OnFocus();
            
            }
        }

		//Here is the code that the return key is released in the menu
        public override void OnKeyReleased(Keys keycode)
        {
            if(keycode == Keys.Return)
            {
            	// Row activation uses an empty point, since MenuItemViewable.OnRelease ignores the
            	// position.
            	if(lastSelected!=NO_ITEM_SELECTED && menuItems.ScrollableContainer.Items.Count>0){
	            	IViewable it = menuItems.ScrollableContainer.Items[this.lastSelected];
	            	it.OnRelease(new Point());
	            	this.lastSelected = NO_ITEM_SELECTED;
	            }
            }
        }

        public override System.Drawing.Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                // If the height leaves less than three item heights, V_PADDING drops to
                // BORDER_SIZE; it never exceeds 0.5 cm.
                V_PADDING = Math.Max(BORDER_SIZE, Math.Min(
                        Size.Height - 3 * MenuItemViewable.ITEM_HEIGHT,
                        Sizes.cmToPx(0.5f)));
                this.title.Location = new Point(H_PADDING, V_PADDING);
                this.title.Size = new System.Drawing.Size(value.Width - 2 * H_PADDING, MenuItemViewable.ITEM_HEIGHT);

                int itemsHeight = menuItems.ScrollableContainer.Items.Count * MenuItemViewable.ITEM_HEIGHT;
                // The visible list is capped at the space left under the title, while the client
                // area keeps the full row height so extra rows scroll. For example, 5 rows with
                // room for 3 show 3 rows over a 5-row client.
                int height = Math.Min(Size.Height - 2 * V_PADDING - title.Size.Height, itemsHeight);
                menuItems.Size = new Size(value.Width - 2 * H_PADDING, height);
                menuItems.ClientSize = new System.Drawing.Size(menuItems.ClientSize.Width, itemsHeight);

                // The title plus list block is centred vertically, and the list is placed directly
                // under the title. Because the title width is value.Width - 2*H_PADDING, the
                // centred X works out to H_PADDING.
                this.title.Location = new Point((int) ((value.Width - this.title.Size.Width) / 2.0f), (int) ((this.Size.Height - this.title.Size.Height - this.menuItems.Size.Height) / 2.0f));
                menuItems.Location = new Point((int) ((value.Width - menuItems.Size.Width) / 2.0f), title.Bounds.Bottom);

                Viewables items = this.menuItems.ScrollableContainer.Items;
                for (int i = 0; i < items.Count; ++i) {
                    IViewable item = items[i];
                    // Setting each row's size makes it rebuild its bar bitmaps at the client
                    // width.
                    item.Size = new System.Drawing.Size(this.menuItems.ClientSize.Width, MenuItemViewable.ITEM_HEIGHT);
                }

                // The rounded background extends BORDER_SIZE beyond the title and list on every
                // side.
                background.Size = new System.Drawing.Size(value.Width - 2 * H_PADDING + 2 * BORDER_SIZE, title.Size.Height + menuItems.Size.Height + 2 * BORDER_SIZE);
                background.Location = new Point(this.title.Location.X - BORDER_SIZE, this.title.Location.Y - BORDER_SIZE);
            }
        }
        
        ~MenuViewable()
        {
        }

    }
}
