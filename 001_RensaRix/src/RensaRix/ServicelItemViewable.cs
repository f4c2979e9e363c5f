using System;
using System.Collections;
using System.Drawing;
using com.evrerio.me.shared.util;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared;
using com.evrerio.me.shared.events;
using Evrerio.Properties;
using RensaRix.UI;

namespace RensaRix
{
    /// <summary>
    /// Tile for one subscribed channel: a framed icon with a count badge, and the name below it. It
    /// listens for the icon download so the tile can redraw once the picture arrives.
    /// </summary>
    class ServicelItemViewable : ViewableContainer, IPictureChangedListener
    {

        private ILoadedPicture loadedPicture = null;
        private IService service;

        private ServiceIcon serviceIcon;
        private TextViewable title;
        private TextViewable count;
        private ServiceCountBackground countBackground;

        private RensaRix.UI.HighlightViewable marker;
        
        private ServiceDecViewable serviceDec;

        /// <summary>
        /// One third of the icon frame height, so the title line is a third of the frame tall.
        /// CHANNEL_ITEM_SIZE adds this below the frame.
        /// </summary>
        public static int CHANNEL_ITEM_TITLE_SIZE
        {
            get
            {
                return (int)(Sizes.ICON_BORDER_SIZE.Height / 3.0f);
            }
        }

        public ServicelItemViewable(IService service, ServiceDecViewable serviceDec)
        {
            Viewables allItems = this.Items;

            this.service = service;
            this.serviceDec = serviceDec;

            // The picture may still be loading. activate() and refresh() swap it in once it has
            // finished.
            loadedPicture = PushPluginController.instance().PictureController.getPicture(service.IconUrl);

            serviceIcon = new ServiceIcon();
            serviceIcon.IconMax = Sizes.ICON_ITEM_SIZE;
            serviceIcon.IconMin = Sizes.MIN_ICON_ITEM_SIZE;
            serviceIcon.Size = Sizes.ICON_BORDER_SIZE;
            allItems.Add(serviceIcon);

            // Setting Read before the icon has a size only stores the flag. The bitmap is built
            // once Size is assigned.
            serviceIcon.Read = !service.Unread;

            title = new TextViewable(service.getName());
            title.Font = new Font(FontFamily.GenericSansSerif, TextViewable.FontHeightPixel(CHANNEL_ITEM_TITLE_SIZE, FontFamily.GenericSansSerif, FontStyle.Regular), FontStyle.Regular);  
            title.Alignment = TextViewable.Align.CENTER;
            title.Shorten = true;
            allItems.Add(title);

            countBackground = new ServiceCountBackground();
            // Nothing is drawn yet, because CountSize is still zero. resize() sets it, and that
            // first builds the badge.
            countBackground.Read = !service.Unread;
            allItems.Add(countBackground);

            count = new TextViewable(service.OverallEventCount.ToString());
            count.Color = Color.WhiteSmoke;
            count.Alignment = TextViewable.Align.RIGHT;
            Items.Add(count);

            marker = new RensaRix.UI.HighlightViewable();
            Items.Add(marker);

            // Assigning the size runs resize(), which lays out title, badge and count. The
            // children must already exist at this point.
            this.Size = ServicelItemViewable.CHANNEL_ITEM_SIZE;
            FOCUSED += new FOCUS_EVENT(ChannelItem_FOCUSED);
            UNFOCUSED += new UNFOCUS_EVENT(ChannelItem_UNFOCUSED);
        }

        void ChannelItem_UNFOCUSED()
        {
            marker.Enabled = false;
        }

        void ChannelItem_FOCUSED()
        {
            marker.Enabled = true;
        }

        /// <summary>
        /// Opens the channel only when it has events. A channel without a bundle is reported as
        /// entered. A channel with child services opens as a bundle deck, and any other as an event
        /// list.
        /// </summary>
        public override void OnRelease(Point p)
        {
            // The focus is cleared before leaving, so the highlight is not left on.
            this.OnUnfocus();
            if (service.Events.Length > 0)
            {
                Viewer.showWait();
                IViewable nextViewable = null;
                if (service.Bundle == null)
                {
                    PushPluginController.instance().AnalyticsReporter.reportChannelEntered(service);
                }
                if (service.ChildServices == null)
                {
                    nextViewable = new EventListFrameViewable(service);
                }
                else
                {
                    nextViewable = new BundleDecViewable(service);
                }
                Viewer.Viewable = nextViewable;
            }
            Viewer.refresh();
        }

        public override void OnTouch(Point p)
        {
            this.OnFocus();
            Viewer.refresh();
        }

        /// <summary>
        /// Re-reads read state, name and count from the service. If the download finished while the
        /// icon still shows the placeholder, the picture is swapped in here without an extra
        /// redraw.
        /// </summary>
        public void refresh()
        {
            serviceIcon.Read = !service.Unread;
            title.Text = service.getName();
            count.Text = service.OverallEventCount.ToString();
            countBackground.Read = !service.Unread;
            serviceIcon.Read = !service.Unread;
            if (loadedPicture.hasFinishedLoading() && serviceIcon.IconPict == ServiceIcon.bmpServiceLoading)
            {
                pictureChanged(loadedPicture, false);
            }
            // The count text may have changed width, so the badge is laid out again.
            resize();
        }

        /// <summary>
        /// The badge and count are anchored to the bottom right corner of the composed picture
        /// centred in the icon frame, not to the frame itself. For example, a 60x60 frame holding a
        /// 48x48 picture gives a picture rectangle at offset (6,6), so the badge's right edge lands
        /// at x = 54.
        /// </summary>
        public void resize()
        {
            Bitmap internalPict = serviceIcon.InternalPict;
            Rectangle iconRect = serviceIcon.Bounds;
            Rectangle pictRect = new Rectangle(iconRect.X + (int)((iconRect.Width - internalPict.Width) / 2.0f),
                                               iconRect.Y + (int)((iconRect.Height - internalPict.Height) / 2.0f),
                                               internalPict.Width, internalPict.Height);

            title.Bounds = new Rectangle(0, iconRect.Bottom, this.Size.Width, CHANNEL_ITEM_TITLE_SIZE);

            SizeF countTextSize = TextViewable.getStingSize(count.Text, count.Font);
            // Rounded up so the badge is never narrower than the text.
            Size countSize = new Size((int)Math.Ceiling(countTextSize.Width), (int)Math.Ceiling(countTextSize.Height));
            // Setting this rebuilds the badge bitmap, so its Size is valid only after this line.
            countBackground.CountSize = countSize;
            Size backgroundSize = countBackground.Size;
            countBackground.Location = new Point(pictRect.Right - backgroundSize.Width, pictRect.Bottom - backgroundSize.Height);

            // The count sits left of the badge's right end cap by that cap's width, so the digits
            // stay over the stretched middle part.
            count.Bounds = new Rectangle(pictRect.Right - countSize.Width - countBackground.EdgePadding, pictRect.Bottom - countSize.Height, countSize.Width, countSize.Height);

            marker.Size = this.Size;
        }

        public override void activate()
        {
            base.activate();
            // Listening starts only when the tile is activated, and dispose() stops it again. A
            // picture that had already finished before this point fires no event, so it is applied
            // directly.
            loadedPicture.addPictureChangedListener(this);
            if (loadedPicture.hasFinishedLoading())
            {
                pictureChanged(loadedPicture, true);
            }
        }

        public override void dispose()
        {
            loadedPicture.removePictureChangedListener(this);
            base.dispose();
        }

        /// <summary>
        /// Ignores pictures that are still loading. With refreshAfterwards the deck is asked to lay
        /// this tile out again and the viewer redraws. The viewer may still be null while the tile
        /// is not shown.
        /// </summary>
        public void pictureChanged(ILoadedPicture picture, bool refreshAfterwards)
        {
            if (!picture.hasFinishedLoading())
            {
                return;
            }
            Bitmap bmpIcon = picture.picture() as Bitmap;
            serviceIcon.IconPict = bmpIcon;
            if (refreshAfterwards)
            {
                serviceDec.arrange(this);
                if (Viewer != null)
                {
                    Viewer.refresh();
                }
            }
        }

        public void pictureChanged(ILoadedPicture picture)
        {
            pictureChanged(picture, true);
        }

        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // An unchanged size is skipped, so layout runs only when the size really changes.
                if (this.Size.Equals(value))
                {
                    return;
                }
                base.Size = value;
                resize();
            }
        }

        public int Position
        {
            get
            {
                return service.getDeckPosition();
            }
        }

        public IService Service
        {
            get
            {
                return service;
            }
        }

        public static readonly Color READ_ITEM_COLOR = Color.Gray;
        public static readonly Color UNREAD_ITEM_COLOR = Color.Red;
        /// <summary>
        /// The frame height plus one title line.
        /// </summary>
        public static Size CHANNEL_ITEM_SIZE = new Size(Sizes.ICON_BORDER_SIZE.Width, Sizes.ICON_BORDER_SIZE.Height + CHANNEL_ITEM_TITLE_SIZE);

        /// <summary>
        /// Count badge made of three slices: left cap, stretched middle and right cap. Each set
        /// comes in a read and an unread variant.
        /// </summary>
        private class ServiceCountBackground : ImageViewable
        {

            private static readonly Bitmap bmpCountRead_l = Resources.service_number_patch_old_l;
            private static readonly Bitmap bmpCountRead_c = Resources.service_number_patch_old_c;
            private static readonly Bitmap bmpCountRead_r = Resources.service_number_patch_old_r;
            private static readonly Bitmap bmpCountUnRead_l = Resources.service_number_patch_l;
            private static readonly Bitmap bmpCountUnRead_c = Resources.service_number_patch_c;
            private static readonly Bitmap bmpCountUnRead_r = Resources.service_number_patch_r;

            public ServiceCountBackground()
                : base(false)
            {
                this.Adapt = true;
            }

            private Size countSize;
            private bool read = false;


            private int edgePadding;

            public int EdgePadding
            {
                get { return this.edgePadding; }
            }

            public bool Read
            {
                get
                {
                    return this.read;
                }
                set
                {
                    if (this.read.Equals(value))
                    {
                        return;
                    }
                    this.read = value;
                    // With no count size yet there is nothing to build, so the flag is only
                    // stored.
                    if (this.countSize.Width > 0)
                        createCountBack();
                }
            }

            public Size CountSize
            {
                get
                {
                    return countSize;
                }
                set
                {
                    if (this.countSize.Equals(value))
                    {
                        return;
                    }
                    this.countSize = value;
                    this.createCountBack();
                }
            }

            private void createCountBack()
            {
                ArrayList imageParts = new ArrayList();
                imageParts.Add(ImageViewable.scaleImage(read?bmpCountRead_l:bmpCountUnRead_l, countSize));
                imageParts.Add(ImageViewable.strechImage(read?bmpCountRead_c:bmpCountUnRead_c, countSize));
                Bitmap bmpR = ImageViewable.scaleImage(read?bmpCountRead_r:bmpCountUnRead_r, countSize);
                // The width of the right cap after scaling is kept, so the count text can be inset
                // by the same amount.
                this.edgePadding = bmpR.Width;
                imageParts.Add(bmpR);
                // The parts are joined in the order added: left, centre, right.
                Picture = ImageViewable.concatImages(imageParts, 0);  
            }
        }

        /// <summary>
        /// Channel icon drawn over a read or unread background. It starts with the loading-failed
        /// picture as a placeholder until the real one is set.
        /// </summary>
        private class ServiceIcon : ImageViewable
        {
            public static readonly Bitmap bmpRead = Resources.service_read;
            public static readonly Bitmap bmpUnRead = Resources.service_unread;
            /// <summary>
            /// refresh() compares against this same instance by reference, to tell whether the real
            /// picture is still missing.
            /// </summary>
            public static readonly Bitmap bmpServiceLoading = PushPluginController.instance().PictureController.ServiceLoadingFailedPicture as Bitmap;

            public ServiceIcon()
                : base(false)
            {
                this.iconPict = bmpServiceLoading;
            }

            private bool read = false;
            public bool Read
            {
                get
                {
                    return this.read;
                }
                set
                {
                    if (this.read.Equals(value))
                    {
                        return;
                    }
                    this.read = value;
                    // With no size yet there is nothing to build, so the flag is only stored.
                    if (this.Size.Width > 0 && this.Size.Height > 0)
                        createIcon();
                }
            }

            public override Size Size
            {
                get
                {
                    return base.Size;
                }
                set
                {
                    if (this.Size.Equals(value))
                    {
                        return;
                    }
                    base.Size = value;
                    createIcon();
                }
            }

            private Bitmap iconPict;
            private Size iconMin;
            private Size iconMax;
            private Rectangle iconBounds;

            public Size IconMax
            {
                get
                {
                    return this.iconMax;
                }
                set
                {
                    this.iconMax = value;
                }
            }

            public Size IconMin
            {
                get
                {
                    return this.iconMin;
                }
                set
                {
                    this.iconMin = value;
                }
            }

            public Bitmap IconPict
            {
                get
                {
                    return this.iconPict;
                }
                // Rebuilds the composed bitmap straight away. Size must already be set, because
                // the background is scaled to it.
                set
                {
                    this.iconPict = value;
                    createIcon();
                }
            }

            public Rectangle IconBounds
            {
                get { return iconBounds; }
            }

            private void createIcon()
            {
                ArrayList pictures = new ArrayList();
                Bitmap bmpBackground = ImageViewable.scaleImage(read ? bmpRead : bmpUnRead, this.Size);

                pictures.Add(this.iconPict);

                ArrayList rects = new ArrayList();
                Rectangle originalRect = new Rectangle(0, 0, this.iconPict.Width, this.iconPict.Height);
                ArrayList rects2 = new ArrayList();
                rects2.Add(originalRect);

                Size originalSize = originalRect.Size;

                Rectangle usedRect;

                // A picture within the min and max bounds is drawn at its own size, centred. Any
                // other picture is scaled into the max box, centred. For example, a 120x120
                // picture with a 48x48 maximum is drawn as 48x48.
                if (originalSize.Width >= iconMin.Width && originalSize.Height >= iconMin.Height &&
                    originalSize.Width <= iconMax.Width && originalSize.Height <= iconMax.Height)
                {
                    usedRect = new Rectangle((int)((bmpBackground.Width - this.iconPict.Width) / 2.0f),
                                                            (int)((bmpBackground.Height - this.iconPict.Height) / 2.0f),
                                                            this.iconPict.Width, this.iconPict.Height);
                }
                else
                {
                    usedRect = new Rectangle((int)((bmpBackground.Width - this.iconMax.Width) / 2.0f),
                                                          (int)((bmpBackground.Height - this.iconMax.Height) / 2.0f),
                                                          this.iconMax.Width, this.iconMax.Height);
                }

                iconBounds = usedRect;

                rects.Add(usedRect);

                // The whole source picture, rects2, is drawn into usedRect on top of the
                // background.
                Picture = ImageViewable.composeImages(bmpBackground, pictures, rects2, rects);
            }
        }
    }
}
