/*
 * Shows one push event as a row in an event list: an icon, a bold headline, a snippet line, a
 * right-aligned distance line, optional rating stars, a read/pinned marker, a highlight layer and
 * a bottom separator line. The constructor builds the child viewables, and assigning Size runs
 * resize, which lays them out in three stacked text lines beside the icon. The icon starts as a
 * fallback bitmap and is swapped in pictureChanged or refresh once the event picture or the
 * service icon has loaded, with the event picture taking priority. activate registers the row as a
 * listener on both pictures, and update and dispose remove it again.
 */
using System.Drawing;
using Microsoft.WindowsCE.Forms;
using com.evrerio.me.shared.util;
using Evrerio.Properties;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared;
using com.evrerio.me.shared.events;
using RensaRix.UI;

namespace RensaRix
{
    class EventListItemViewable : ViewableContainer, IPictureChangedListener
    {
        /// <summary>
        /// Content snippet type that marks a review; only such snippets get a RatingStarViewable
        /// and a non-zero star count.
        /// </summary>
        private const int REVIEW_SNIPPET_TYPE = 1;

        /// <summary>
        /// Picture named by the event's IconUrl; when loaded it takes priority over loadedIcon for
        /// the row's icon.
        /// </summary>
        private ILoadedPicture loadedPicture = null;
        /// <summary>
        /// Icon of the event's service; stays null when no service matches the event's subscription
        /// id, which is why every use of it is null-checked.
        /// </summary>
        private ILoadedPicture loadedIcon = null;

        /// <summary>
        /// Height of one of the three text lines: the row height minus the vertical padding, split
        /// into thirds and truncated. For a row height of 100 the padding is 10, so each line is
        /// (100 - 10) / 3 = 30 pixels.
        /// </summary>
        public int EVENT_ITEM_TEXT_LINE_HEIGHT {
            get {
                return (int)((Sizes.ICON_BORDER_SIZE.Height - this.EVENT_LIST_ITEM_V_PADDING) / 3.0f);
            }
        }

        /// <summary>
        /// Ten percent of the row height, truncated; used as the top offset of the title line.
        /// </summary>
        public int EVENT_LIST_ITEM_V_PADDING
        {
            get
            {
                return (int)(Sizes.ICON_BORDER_SIZE.Height * 0.1f);
            }
        }

        public static int EVENT_LIST_PICTURE_ITEM_PADDING = Sizes.cmToPx(0.1f);
        public static int EVENT_LIST_SEPERATOR_HEIGHT = 1;
        public static int EVENT_LIST_READ_UNREAD_SIZE = Sizes.cmToPx(0.1f);
        public static int EVENT_LIST_ITEM_H_PADDING = Sizes.cmToPx(0.2f);

        private IPushEvent e;
		

        private ImageViewable iconViewable;
        private TextViewable titleViewable;
        private TextViewable snippetViewable;
        private TextViewable rangeViewable;
        private ReadUnreadMarkerViewable readUnreadMarker;
        private LineSeperatorViewable lineSeperator;
        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        private object monitor = new object();
        private RensaRix.UI.RatingStarViewable stars = null;

        private RensaRix.UI.HighlightViewable highlightViewable;

        /// <summary>
        /// Builds every child viewable once; the Size assignment at the end triggers resize, so it
        /// runs only after all children that resize positions have been created.
        /// </summary>
        public EventListItemViewable(IPushEvent e)
        {
            this.Location = new Point(-1000, -1000); //init position
            this.e = e;
            this.loadedPicture = PushPluginController.instance().PictureController.getPicture(e.IconUrl);
            
            IService service = PushPluginController.instance().getServiceToId(e.getSubscriptionId());
            Bitmap bmpIcon = null;
            if (service != null)
            {
                this.loadedIcon = PushPluginController.instance().PictureController.getPicture(service.IconUrl);
            }
            // The shown icon is always the fallback bitmap at construction; loaded pictures
            // replace it later in activate, pictureChanged or refresh.
            bmpIcon = EventListItemViewable.bmpNoServiceIcon;

            this.iconViewable = new ImageViewable(bmpIcon, true);
            this.iconViewable.Size = Sizes.ICON_ITEM_SIZE;
            this.iconViewable.MaxSize = Sizes.ICON_ITEM_SIZE;
            this.iconViewable.MinSize = Sizes.MIN_ICON_ITEM_SIZE;
            // Centres the icon vertically: with a row height of 100 and an icon height of 80 the
            // top is (100 - 80) / 2 = 10.
            this.iconViewable.Location = new Point(EVENT_LIST_ITEM_H_PADDING, (int)((Sizes.ICON_BORDER_SIZE.Height - Sizes.ICON_ITEM_SIZE.Height) / 2.0f));
            Items.Add(iconViewable);

            this.titleViewable = new TextViewable(e.Headline);
            this.titleViewable.Font = new Font(FontFamily.GenericSansSerif, TextViewable.FontHeightPixel(EVENT_ITEM_TEXT_LINE_HEIGHT, FontFamily.GenericSansSerif, FontStyle.Bold), FontStyle.Bold);
            Items.Add(titleViewable);

            this.snippetViewable = new TextViewable((e.getContentSnippet() as TextContentSnippet).Text);
            this.snippetViewable.Color = Color.LightGray;
            this.snippetViewable.Font = new Font(FontFamily.GenericSansSerif, TextViewable.FontHeightPixel(EVENT_ITEM_TEXT_LINE_HEIGHT, FontFamily.GenericSansSerif, FontStyle.Regular), FontStyle.Bold);
            Items.Add(snippetViewable);
            if (e.getContentSnippet().ContentSnippetType == REVIEW_SNIPPET_TYPE)
            {


                int nrOfStars = this.getReviewStars();

				// Stars are half a text line square; with a 30 pixel line each star area is 15 by
				// 15.
				stars = new RensaRix.UI.RatingStarViewable(nrOfStars,new System.Drawing.Size((int)(EVENT_ITEM_TEXT_LINE_HEIGHT/2.0f), (int)(EVENT_ITEM_TEXT_LINE_HEIGHT/2.0f) ));
                Items.Add(stars);
                
            }

            this.rangeViewable = new TextViewable(e.showDistanceLine() ? e.DistanceText : "");
            this.rangeViewable.Color = Color.LightGray;
            this.rangeViewable.Font = new Font(FontFamily.GenericSansSerif, TextViewable.FontHeightPixel(EVENT_ITEM_TEXT_LINE_HEIGHT, FontFamily.GenericSansSerif, FontStyle.Regular), FontStyle.Bold);
            this.rangeViewable.Alignment = TextViewable.Align.RIGHT;
            Items.Add(rangeViewable);

            this.highlightViewable = new UI.HighlightViewable();
            Items.Add(highlightViewable);

            readUnreadMarker = new ReadUnreadMarkerViewable();
            // The marker spans the full row height except the separator line at the bottom.
            readUnreadMarker.Size = new Size(EventListItemViewable.EVENT_LIST_READ_UNREAD_SIZE, Sizes.ICON_BORDER_SIZE.Height - EventListItemViewable.EVENT_LIST_SEPERATOR_HEIGHT);
            readUnreadMarker.Read = e.getRead();
            readUnreadMarker.Pinned = e.getPinned();
            Items.Add(readUnreadMarker);

            lineSeperator = new LineSeperatorViewable();
            lineSeperator.Color = Color.LightGray;
            Items.Add(lineSeperator);

            Size = Sizes.ICON_BORDER_SIZE;
        }

        /// <summary>
        /// Returns 0 for any snippet that is not a review, so callers may ask without checking the
        /// type first.
        /// </summary>
        private int getReviewStars()
        {
            AContentSnippet contentSnippet = e.getContentSnippet();

            if (contentSnippet.ContentSnippetType != REVIEW_SNIPPET_TYPE)
            {
                return 0;
            }

            return (contentSnippet as RatingContentSnippet).Rating;
        }

        /// <summary>
        /// Registers for changes and, if a picture has already finished loading, shows it right
        /// away instead of waiting for a change notification. The event picture wins over the
        /// service icon when both are ready.
        /// </summary>
        public override void activate()
        {
            base.activate();
            if (loadedIcon != null)
                loadedIcon.addPictureChangedListener(this);
            loadedPicture.addPictureChangedListener(this);

            if (loadedPicture.hasFinishedLoading())
            {
                pictureChanged(loadedPicture);
            }
            else if (loadedIcon != null && loadedIcon.hasFinishedLoading())
            {
                pictureChanged(loadedIcon);
            }
        }

        public override void OnUnfocus()
        {
            highlightViewable.Enabled = false;
            this.Focused = false;
        }

        public override void OnFocus()
        {
            highlightViewable.Enabled = true;
            this.Focused = true;
        }

        public override void OnTouch(Point p)
        {
            this.OnFocus();
            Viewer.refresh();
        }

        /// <summary>
        /// Tapping a row opens its details view for the event and its service, showing the wait
        /// indicator first and removing the highlight before the view changes.
        /// </summary>
        public override void OnRelease(Point p)
        {
            Viewer.showWait();
            this.OnUnfocus();
            Viewer.Viewable = new DetailsViewable(PushPluginController.instance().getServiceToId(e.getSubscriptionId()), e);
            Viewer.refresh();
        }

        /// <summary>
        /// Every size change lays out the children again through resize.
        /// </summary>
        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                resize();
            }
        }

        /// <summary>
        /// Re-reads the event's texts and star count and picks the icon. Only the event picture
        /// sets Resize on the image viewable; the service icon is shown without it.
        /// </summary>
        internal void refresh()
        {
            if (loadedPicture.hasFinishedLoading())
            {
                iconViewable.Resize = true;
                iconViewable.Picture = loadedPicture.picture() as Bitmap;
            }
            else if (loadedIcon != null && loadedIcon.hasFinishedLoading())
            {
                iconViewable.Picture = loadedIcon.picture() as Bitmap;
            }
            titleViewable.Text = e.Headline;
            snippetViewable.Text = (e.getContentSnippet() as TextContentSnippet).Text;
            rangeViewable.Text = e.showDistanceLine() ? e.DistanceText : "";

            if (stars != null)
            {
                stars.NrOfStars = getReviewStars();
            }
        }

        /// <summary>
        /// Rebinds the row to another event without rebuilding it. Listeners are removed from the
        /// old pictures before the fields change and added to the new ones only after refresh and
        /// resize, so notifications from old pictures do not reach the row once it holds the new
        /// event.
        /// </summary>
        public void update(IPushEvent e)
        {
            loadedPicture.removePictureChangedListener(this);
            if (loadedIcon != null)
                loadedIcon.removePictureChangedListener(this);
            this.e = e;

            IPictureController picCtrl = PushPluginController.instance().PictureController;

            this.loadedPicture = picCtrl.getPicture(e.IconUrl);
            IService service = PushPluginController.instance().getServiceToId(e.getSubscriptionId());
            this.loadedIcon = service != null ? picCtrl.getPicture(service.IconUrl) : null;

            // Stars are created, updated or removed so that they exist exactly when the new event
            // carries a review snippet.
            if (e.getContentSnippet().ContentSnippetType == REVIEW_SNIPPET_TYPE)
            {
                int nrOfStars = this.getReviewStars();

                if (stars != null)
                {
                    stars.NrOfStars = nrOfStars;
                }
                else
                {
                    stars = new RensaRix.UI.RatingStarViewable(nrOfStars, new System.Drawing.Size((int)(EVENT_ITEM_TEXT_LINE_HEIGHT / 2.0f), (int)(EVENT_ITEM_TEXT_LINE_HEIGHT / 2.0f)));
                    Items.Add(stars);
                }
            }
            else if (stars != null)
            {
                Items.Remove(stars);
                stars = null;
            }

            readUnreadMarker.Read = e.getRead();
            readUnreadMarker.Pinned = e.getPinned();

            this.refresh();
            this.resize();

            loadedPicture.addPictureChangedListener(this);
            if (loadedIcon != null)
                loadedIcon.addPictureChangedListener(this);
        }

        /// <summary>
        /// Lays out the three text lines stacked below the top padding and to the right of the
        /// icon. With padding 10 and line height 30 the title sits at y = 10, the snippet at 40 and
        /// the range at 70.
        /// </summary>
        private void resize()
        {
            Rectangle bounds = this.Bounds;
            int lineHeight = EVENT_ITEM_TEXT_LINE_HEIGHT;

            titleViewable.Location = new Point(EVENT_LIST_ITEM_H_PADDING + iconViewable.Size.Width + EVENT_LIST_PICTURE_ITEM_PADDING, EVENT_LIST_ITEM_V_PADDING);
            // Text width is the row width minus the left offset and the right padding.
            titleViewable.Size = new Size(bounds.Size.Width - titleViewable.Location.X - EVENT_LIST_ITEM_H_PADDING, lineHeight);

            snippetViewable.Location = new Point(titleViewable.Location.X, titleViewable.Location.Y + titleViewable.Size.Height);
            snippetViewable.Size = titleViewable.Size;

            rangeViewable.Location = new Point(snippetViewable.Location.X, snippetViewable.Location.Y + snippetViewable.Size.Height);
            rangeViewable.Size = snippetViewable.Size;

            if (this.stars != null)
            {
                // Stars share the range line, shifted down by a quarter line; with a 30 pixel
                // line, 30 / 4 = 7.5 truncates to 7, giving y = 77.
                stars.Location = new Point(snippetViewable.Location.X, rangeViewable.Location.Y + (int)(EVENT_ITEM_TEXT_LINE_HEIGHT/4.0f));
            }

            highlightViewable.Size = this.Size;

            // The separator is drawn along the bottom edge, across the full width.
            lineSeperator.Size = new Size(this.Size.Width, EVENT_LIST_SEPERATOR_HEIGHT);
            lineSeperator.Location = new Point(0, this.Size.Height - lineSeperator.Size.Height);
        }

        /// <summary>
        /// Unregisters from both pictures so a later picture change does not reach a disposed row.
        /// </summary>
        public override void dispose()
        {
            loadedPicture.removePictureChangedListener(this);
            if(loadedIcon != null)
                loadedIcon.removePictureChangedListener(this);
            base.dispose();
        }

        /// <summary>
        /// Fallback icon shared by all rows, taken once from the picture controller when the class
        /// is initialised.
        /// </summary>
        private static readonly Bitmap bmpNoServiceIcon = PushPluginController.instance().PictureController.ServiceLoadingFailedPicture as Bitmap;

        /// <summary>
        /// Called for the event picture and the service icon alike; whichever finishes loading last
        /// replaces the shown icon, and the viewer repaints only when the row is attached to one.
        /// </summary>
        public void pictureChanged(ILoadedPicture picture)
        {
            picture.picture();
            bool x = picture.hasFinishedLoading();
            if (x)
            {
                iconViewable.Picture = picture.picture() as Bitmap;
                if (Viewer != null)
                {
                    Viewer.refresh();
                }
            }
        }

        public IPushEvent Event
        {
            get
            {
                return this.e;
            }
        }
    }
}
