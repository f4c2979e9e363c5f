/*
 * Shows the detail view of one push event: the service icon, a distance line, a pin toggle, a
 * separator, the headline and the event's content blocks. The constructor builds the children and
 * the menu, and resize places them. refresh reads the event again and lays the children out again,
 * and every Size assignment calls it. The service icon loads asynchronously: the listener is
 * registered in activate and removed in dispose, and pictureChanged swaps in the real icon once
 * loading has finished.
 */
namespace RensaRix
{
    using System.Windows.Forms;
    using com.evrerio.me.client_modules.shared;
    using com.evrerio.me.client_modules.shared.gui;
    using com.evrerio.me.client_modules.shared.gui.chat;
    using com.evrerio.me.shared;
    using com.evrerio.me.shared.events;
    using System.Drawing;
    using RensaRix.UI;

    class DetailItemViewable : ViewableContainer, IPictureChangedListener
    {
        /// <summary>
        /// Spacing is given in centimetres and converted to pixels once, when the class loads.
        /// </summary>
        static int DETAILS_ITEM_H_PADDING = Sizes.cmToPx(0.02f);
        static int DETAILS_ITEM_V_PADDING = Sizes.cmToPx(0.1f);
        static int DETAILS_ITEM_SEPERATOR_HEIGHT = Sizes.cmToPx(0.01f);
        /// <summary>
        /// The title line is two thirds of the icon height, so a 48 px icon gives a 32 px title.
        /// </summary>
        static int DETAILS_ITEM_TITLE_HEIHT = (int)(Sizes.ICON_ITEM_SIZE.Height / 1.5f);

        /// <summary>
        /// Every instance shares both pin bitmaps, and the event's pinned state picks between them.
        /// </summary>
        static Bitmap bmpPinned = Evrerio.Properties.Resources.pin_button_pinned;
        static Bitmap bmpNotPinned = Evrerio.Properties.Resources.pin_button_unpinned;

        private IPushEvent e;

        private ImageViewable serviceIcon = null;
        private TextViewable range = null;
        private ImageViewable pinned = null;

        private TextViewable title = null;
        private LineSeperatorViewable seperator = null;
        private ContentBlocksViewable contentBlock = null;

        private ILoadedPicture loadedIcon = null;

        public DetailItemViewable(IViewable frame, IPushEvent e)
        {
            this.e = e;
            // The icon URL comes from the service that owns the event's subscription, found by
            // subscription id.
            loadedIcon = PushPluginController.instance().PictureController.getPicture(PushPluginController.instance().getServiceToId(e.getSubscriptionId()).IconUrl);

            Bitmap defaultIcon = PushPluginController.instance().PictureController.ServiceLoadingFailedPicture as Bitmap;
            // The loading-failed picture is shown until pictureChanged receives a finished icon.
            serviceIcon = new ImageViewable(defaultIcon, true);
            serviceIcon.Size = Sizes.ICON_ITEM_SIZE;
            serviceIcon.Location = new Point(DETAILS_ITEM_H_PADDING, 0);

            range = new TextViewable(e.showDistanceLine() ? e.DistanceText : "");
            // The distance font height is a third of the icon height, so the line fits in the icon
            // row.
            range.Font = new Font(FontFamily.GenericSansSerif, TextViewable.FontHeightPixel((int)(serviceIcon.Size.Height / 3f), FontFamily.GenericSansSerif, FontStyle.Regular), FontStyle.Regular);
            range.Alignment = TextViewable.Align.CENTER;
            range.VerticalAlignment = TextViewable.VAlign.CENTER;

            pinned = new ImageViewable(e.getPinned() ? bmpPinned : bmpNotPinned, true);
            pinned.Size = serviceIcon.Size;

            seperator = new LineSeperatorViewable();
            seperator.Color = Color.LightGray;

            title = new TextViewable(e.Headline);
            title.Alignment = TextViewable.Align.CENTER;
            title.Shorten = true;
            title.Color = Color.Gray;
            title.Font = new Font(FontFamily.GenericSansSerif, TextViewable.FontHeightPixel(DETAILS_ITEM_TITLE_HEIHT, FontFamily.GenericSansSerif, FontStyle.Regular), FontStyle.Regular);

            contentBlock = new ContentBlocksViewable(e);

            Items.Add(serviceIcon);
            Items.Add(range);
            Items.Add(pinned);
            Items.Add(title);
            Items.Add(seperator);
            Items.Add(contentBlock);

            ViewableMenu menu = new ViewableMenu();
            menu.Title = "Menu";
            // The menu entries are built from the event's execute actions and are bound to the
            // given frame.
            WinMoActionFactory.actionsToMenu(e.OnExecuteAction, menu, frame, e);

            // Releasing the pin button only asks the controller to flip the pinned state. The
            // bitmap changes when refresh reads getPinned again.
            pinned.RELEASED += new TOUCH_EVENT(delegate(IViewable src, Point p) { PushPluginController.instance().pinEvent(e, !e.getPinned()); });
            RightMenu = menu;
        }

        public ContentBlocksViewable ContentBlock
        {
            get { return contentBlock; }
        }

        /// <summary>
        /// The rows are stacked from top to bottom, and each one is placed from the bottom of the
        /// row above it, so these steps must keep their order. The service icon's bounds are fixed
        /// in the constructor.
        /// </summary>
        public void resize()
        {
            Rectangle bIcon = serviceIcon.Bounds;
            range.Location = new Point(bIcon.Right + DETAILS_ITEM_H_PADDING, bIcon.Top);
            pinned.Location = new Point(this.Size.Width - pinned.Size.Width - DETAILS_ITEM_H_PADDING, 0);            
            // The distance text fills the width between the icon and the pin. For example, a width
            // of 240 with a 48 px icon, a 48 px pin and 2 px padding gives 240 - 48 - 48 - 4 =
            // 140.
            range.Size = new Size(Size.Width - bIcon.Width - pinned.Size.Width - 2*DETAILS_ITEM_H_PADDING, bIcon.Height);

            seperator.Location = new Point(0, bIcon.Bottom + DETAILS_ITEM_V_PADDING);
            seperator.Size = new Size(Size.Width, DETAILS_ITEM_SEPERATOR_HEIGHT);

            title.Location = new Point(DETAILS_ITEM_H_PADDING, seperator.Bounds.Bottom + DETAILS_ITEM_V_PADDING);
            title.Size = new Size(Size.Width - 2*DETAILS_ITEM_H_PADDING, DETAILS_ITEM_TITLE_HEIHT);

            contentBlock.Location = new Point(DETAILS_ITEM_H_PADDING + DetailsViewable.DETAILS_ARROWS_WIDTH, title.Bounds.Bottom + DETAILS_ITEM_V_PADDING);
            // The content blocks are inset by the details arrow width on both sides and take all
            // the height below the title.
            contentBlock.Size = new Size(Size.Width - 2 * DETAILS_ITEM_H_PADDING - 2 * DetailsViewable.DETAILS_ARROWS_WIDTH, Size.Height - contentBlock.Location.Y);
        }

        public void refresh()
        {
            // The icon is applied again here in case it finished loading before the listener was
            // registered.
            pictureChanged(loadedIcon);
            pinned.Picture = e.getPinned() ? bmpPinned : bmpNotPinned;

            refreshDist();
            title.Text = e.Headline;
            resize();

            // This runs after resize, so the blocks already have their new size when they refresh.
            contentBlock.refresh();
        }

        public void refreshDist()
        {
            range.Text = e.showDistanceLine() ? e.DistanceText : "";
        }

        public override Size Size
        {
            get { return base.Size; }
            set
            {
                base.Size = value;
                // Every size change causes a full refresh, which reads the event again and repeats
                // the layout.
                refresh();
            }
        }

        public override void activate()
        {
            base.activate();
            // The listener is paired with its removal in dispose, so each activate needs a
            // matching dispose.
            loadedIcon.addPictureChangedListener(this);
        }

        public override void dispose()
        {
            loadedIcon.removePictureChangedListener(this);
            base.dispose();
        }

        public IPushEvent Event
        {
            get { return e; }
        }

        public IViewable Pinned
        {
            get { return pinned; }
        }

        public void pictureChanged(ILoadedPicture picture)
        {
            // Notifications for a picture that is still loading are ignored, and the current icon
            // stays.
            if (picture.hasFinishedLoading())
            {
                this.serviceIcon.Picture = picture.picture() as Bitmap;

                // Viewer stays null until the item is attached, so a repaint is requested only
                // after that.
                if (this.Viewer != null)
                    this.Viewer.refresh();
            }
        }
    }
}
