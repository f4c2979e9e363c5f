using System;
using System.Windows.Forms;
using System.Drawing;
using RensaRix.UI;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.me.shared.events;
using RensaRix;
using com.evrerio.me.client_modules.shared;
using RensaRix.Properties;
using com.evrerio.me.client_modules.shared.events;
using com.evrerio.me.shared.location;

namespace RensaRix {
    /// <summary>
    /// A IViewable showing a review content block with provider logo, rating and review text.
    /// </summary>
    internal class ReviewContentBlockViewable : ViewableContainer, IPictureChangedListener {

        private IViewable stars;
        private ImageViewable providerIcon;
        private TextViewable text;
        private ILoadedPicture loadedPicture;
        private ILoadedPicture loadedStars;
        private ContentBlocksViewable contentBlocks;
        private ReviewContentBlock reviewBlock;
        
        //HACK
        private int REVIEW_CONTENT_BLOCK_H_PADDING = Sizes.cmToPx(0.1f);
        private int REVIEW_CONTENT_BLOCK_V_PADDING = Sizes.cmToPx(0.1f);

        /// <summary>
        /// Creates a new IViewable.
        /// </summary>
        /// <param name="block">The ReviewContentBlock to show.</param>
        /// <param name="contentBlocks">The ContentBlocksViewable containing this IViewable.</param>
        public ReviewContentBlockViewable(ReviewContentBlock block, ContentBlocksViewable contentBlocks)
            : base() {
                this.contentBlocks = contentBlocks;
                this.reviewBlock = block;

                // An empty stars URL means the rating is drawn from block.Value; otherwise a stars
                // image is loaded on activate.
                if (block.StarsImageUrl == "")
                {
                    this.stars = new RatingStarViewable((int)block.Value);
                }
                else
                {
                    ImageViewable starsImageViewable = new ImageViewable(false);
                    starsImageViewable.Adapt = true;
                    this.stars = starsImageViewable;
                }

                this.text = new TextViewable(block.ReviewText);
                this.text.Font = new Font(FontFamily.GenericSansSerif, TextViewable.FontHeightPixel(Sizes.DETAILS_TEXT_FONT_SIZE, FontFamily.GenericSansSerif, FontStyle.Regular), FontStyle.Regular);
                this.text.MultiLine = true;
                this.text.Adapt = true;

                this.loadedPicture = PushPluginController.instance().PictureController.getPicture(block.ReviewProviderLogoUrl);
                // Shows whatever the picture holds now; pictureChanged swaps in the loaded logo
                // later.
                this.providerIcon = new ImageViewable(loadedPicture.picture() as Bitmap, true);
                // The logo is a square twice as tall as one rating star.
                int iHeight = RatingStarViewable.STAR_HEIGHT * 2;
                this.providerIcon.Size = new Size(iHeight, iHeight);

                this.Items.Add(providerIcon);
                this.Items.Add(text);
                this.Items.Add(stars);
        }

        #region IViewable methods

        public override void activate() {
            base.activate();
            // The listener is added before the finished check, so a load that finishes in between
            // is still reported.
            this.loadedPicture.addPictureChangedListener(this);
            if (this.loadedPicture.hasFinishedLoading()) {
                this.pictureChanged(this.loadedPicture);
            }

            if (this.stars is ImageViewable)
            {
                // The stars picture is fetched only on activate, so loadedStars stays null until
                // then; dispose checks for that.
                this.loadedStars = PushPluginController.instance().PictureController.getPicture(this.reviewBlock.StarsImageUrl);
                this.loadedStars.addPictureChangedListener(this);
                if (this.loadedStars.hasFinishedLoading())
                {
                    ((ImageViewable)this.stars).Picture = ImageViewable.scaleImage(this.loadedStars.picture() as Bitmap, new Size(1000, RatingStarViewable.STAR_HEIGHT));
                }
            }
        }

        public override void dispose()
        {
            this.loadedPicture.removePictureChangedListener(this);
            if (this.loadedStars != null)
            {
                this.loadedStars.removePictureChangedListener(this);
            }
            base.dispose();
        }

        /// <summary>
        /// The Size of this IViewable. Changes to this size will automatically set the size for this
        /// IViewable's chilren IViewables if the children are not set before. Also, if this IViewable is
        /// an IScrollable and the Size is larger than the virtual size, the virtual size will
        /// be set to this IViewable's Size. Invalidates and resets the focused and the touched children.
        /// </summary>
        public override Size Size {
            get {
                return base.Size;
            }

            set {
                // The width is reduced by the scroller width on both sides before laying out the
                // children.
                base.Size = new Size(value.Width - 2*ADDITIONAL_H_PADDING, value.Height);

                //HACKHACKHACK
                this.resize();
            }
        }
            

        #endregion

        /// <summary>
        /// Resizes this IViewable
        /// </summary>
        public void resize() {
                int width = this.Size.Width;
                int starsWidth = this.stars.Size.Width;
                // Height 1 is a start value; with Adapt the text sets its own height, which the
                // next lines read.
                this.text.Size = new Size(width, 1);
                // The header row is as tall as the taller of stars and logo; the stars are centred
                // vertically within it, e.g. a 40 px row with 20 px stars puts them at y = 10.
                int vCenter = Math.Max(this.stars.Size.Height, providerIcon.Size.Height);
                this.stars.Location = new Point(width - starsWidth, (int)((vCenter - this.stars.Size.Height)/2F));
                this.text.Location = new Point(0, vCenter + REVIEW_CONTENT_BLOCK_V_PADDING);
                // Sets base.Size directly, so the width is not reduced a second time as the Size
                // setter would do.
                base.Size = new Size(width, this.text.Bounds.Bottom + REVIEW_CONTENT_BLOCK_V_PADDING);
        }

        #region IPictureChangedListener

        public void pictureChanged(ILoadedPicture picture) {
            // On failure nothing changes and the placeholder stays.
            if (!picture.hasLoadingFailed()) {
                if (picture == this.loadedPicture) {
                    this.providerIcon.Picture = picture.picture() as Bitmap;
                }
                else if (picture == this.loadedStars)
                {
                    ((ImageViewable)this.stars).Picture = ImageViewable.scaleImage(this.loadedStars.picture() as Bitmap, new Size(1000, RatingStarViewable.STAR_HEIGHT));
                }
                
                //HACKHACKHACK
                this.resize();
                // A new picture can change this block's height, so the parent re-arranges its
                // blocks after resize.
                this.contentBlocks.arrange();

                this.Viewer.refresh();
            }
        }

        #endregion

        //Hackhack
        private static readonly int ADDITIONAL_H_PADDING = Sizes.SCROLLER_WIDTH;
    }
}
