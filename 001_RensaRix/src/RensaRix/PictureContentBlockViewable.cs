/*
 * Lays out a content block's picture and its description text, either side by side or stacked,
 * whichever leaves less area unused. The constructor requests the picture from PictureController
 * when the block has an icon URL and shows the controller's loading picture in the meantime.
 * activate registers for picture changes; once loading finishes, pictureChanged swaps in the
 * bitmap, sets the size, asks contentBlocks to arrange and refreshes the viewer. Every Size
 * assignment narrows the width by the scroller padding and reruns resize, which bounds the picture
 * and places both children.
 */
using System;
using System.Drawing;
using com.evrerio.me.shared.events;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.utils.android.java4cs;
using com.evrerio.me.client_modules.shared.gui;

namespace RensaRix {
    class PictureContentBlockViewable : ViewableContainer, IPictureChangedListener {
        
        /// <summary>
        /// Smallest picture height in the stacked layout, two centimetres converted to pixels.
        /// </summary>
        static readonly int MIN_VERT_PCIT_SIZE = UI.Sizes.cmToPx(2f);
        /// <summary>
        /// Subtracted from each side of every assigned width.
        /// </summary>
        static readonly int ADDITIONAL_H_PADDING = UI.Sizes.SCROLLER_WIDTH;

        int PICTURE_CONTENT_BLOCK_H_PADDING = UI.Sizes.cmToPx(.1f);
        int PICTURE_CONTENT_BLOCK_V_PADDING = UI.Sizes.cmToPx(.1f);


        /// <summary>
        /// Null when the block has no icon URL; resize tests this to decide whether a picture takes
        /// part in the layout.
        /// </summary>
        private com.evrerio.me.client_modules.shared.gui.ILoadedPicture loadedPicture;

        private ImageViewable picture;
        private TextViewable imgDescription;
        private ContentBlocksViewable contentBlocks;

        public PictureContentBlockViewable(PictureDominatedContentBlock block, ContentBlocksViewable contentBlocks) {
            this.contentBlocks = contentBlocks;
            this.picture = new ImageViewable( false );

            string description = block.getDescription();
            // A missing description becomes empty text, so the text viewable and its height
            // measurement always receive a string.
            if (description == null) description = "";
            this.imgDescription = new TextViewable( description );
            this.imgDescription.Font = new Font( FontFamily.GenericSansSerif, TextViewable.FontHeightPixel(UI.Sizes.DETAILS_TEXT_FONT_SIZE, FontFamily.GenericSansSerif, FontStyle.Regular), FontStyle.Regular );
            this.imgDescription.MultiLine = true;
            this.imgDescription.Adapt = true;

            // Crop and Adapt make the picture viewable take the size of whatever bitmap it ends up
            // showing, and the layout code reads that size back.
            this.picture.Crop = true;
            this.picture.Adapt = true;

            // Without an icon URL no picture is requested and only the description is added.
            if( block.getIconUrl() != "" ) {
                this.loadedPicture = PushPluginController.instance().PictureController.getPicture(block.getIconUrl());
                this.picture.Picture = PushPluginController.instance().PictureController.LoadingPicture as Bitmap;

                Items.Add( picture );
            }
            Items.Add( imgDescription );
        }

        public override void activate() {
            base.activate();
            if (this.loadedPicture != null) {
                loadedPicture.addPictureChangedListener(this);
                // Applies the picture's current state at once, in case it finished loading before
                // the listener was added.
                this.pictureChanged(loadedPicture);
            }
        }

        public override void dispose() {
            // Unregisters before base disposal so later picture changes no longer reach this
            // viewable.
            if (this.loadedPicture != null) loadedPicture.removePictureChangedListener(this);
            base.dispose();
        }

        /// <summary>
        /// The height comes from contentBlocks, not from this viewable. The picture is bounded to
        /// half the width less two paddings, and to between half and all of that height: width 400,
        /// padding 4 and height 300 give MinSize 196x150 and MaxSize 196x300.
        /// </summary>
        private void resize() {
            Size oldSize = this.Size;
            Size newSize = new Size(oldSize.Width, contentBlocks.Size.Height);

            picture.MaxSize = new Size((int) (newSize.Width / 2f) - (2 * PICTURE_CONTENT_BLOCK_H_PADDING), newSize.Height);
            picture.MinSize = new Size((int) (newSize.Width / 2f) - (2 * PICTURE_CONTENT_BLOCK_H_PADDING), (int) (newSize.Height / 2f));
            
            // With both children present, calcBestPos picks the layout; without a picture, the
            // description spans the full width; the last branch only centres the picture.
            if( imgDescription != null && loadedPicture != null) {
                this.calcBestPos();
            } else if(loadedPicture == null) {
                this.imgDescription.Bounds = new Rectangle(PICTURE_CONTENT_BLOCK_H_PADDING, 0,
                                                          newSize.Width - (2 * PICTURE_CONTENT_BLOCK_H_PADDING),
                                                          TextViewable.getStingHeight(imgDescription.Text, imgDescription.Font, newSize.Width - (2 * PICTURE_CONTENT_BLOCK_H_PADDING))); 
            } else {
                picture.Location = new Point( ( newSize.Width  - picture.Size.Width) / 2, 0 );
            }

            // Uses base.Size so the override, which calls resize, is not entered again.
            if (loadedPicture == null) {
                base.Size = new Size(newSize.Width, imgDescription.Size.Height);
            }else base.Size = new Size(newSize.Width, Math.Max( imgDescription.Bounds.Bottom, picture.Size.Height ) );
        }

        /// <summary>
        /// Compares two layouts by their leftover area, meaning the block's area minus the picture
        /// and description areas: picture on the left with the text to its right, or picture on top
        /// with the text below. Side by side wins only when it leaves strictly less unused, so ties
        /// go to the stacked layout.
        /// </summary>
        private void calcBestPos() {
            Rectangle rPict1 = new Rectangle(0, 0, picture.Size.Width , this.picture.Size.Height );


            // <PICT><DESC/> layout
            Rectangle rDesc1 = new Rectangle(  rPict1.Right + PICTURE_CONTENT_BLOCK_H_PADDING, 
                                               0, 
                                               Size.Width - rPict1.Right - (PICTURE_CONTENT_BLOCK_H_PADDING), 
                                               TextViewable.getStingHeight(imgDescription.Text, imgDescription.Font, Size.Width  - rPict1.Right - (2 * PICTURE_CONTENT_BLOCK_H_PADDING))
                                             );
        

            // <PICT/><DESC/> layout
            Rectangle rDesc2 = new Rectangle( PICTURE_CONTENT_BLOCK_H_PADDING,
                                             rPict1.Bottom + PICTURE_CONTENT_BLOCK_V_PADDING, 
                                             this.Size.Width, 
                                             TextViewable.getStingHeight(imgDescription.Text, imgDescription.Font, Size.Width - (2 * PICTURE_CONTENT_BLOCK_H_PADDING))                                             );

            // The total height is the taller child in the side-by-side layout and the
            // description's bottom in the stacked one.
            Rectangle rTotal1 = new Rectangle( 0, 0, Size.Width, Math.Max( rPict1.Bottom, rDesc1.Bottom ) );
            Rectangle rTotal2 = new Rectangle( 0, 0, Size.Width, rDesc2.Bottom);

            int leftOverPix1 = rTotal1.Width * rTotal1.Height - ( rPict1.Width * rPict1.Height) - (rDesc1.Width * rDesc1.Height);
            int leftOverPix2 = rTotal2.Width * rTotal2.Height - (rPict1.Width * rPict1.Height) - (rDesc2.Width * rDesc2.Height);

            if( leftOverPix1 < leftOverPix2 ) {
                this.picture.Bounds = rPict1;
                this.imgDescription.Bounds = rDesc1;
            } else {
                // Stacked layout: the picture may use the full width, but its height is capped at
                // two thirds of the earlier minimum height and never below MIN_VERT_PCIT_SIZE;
                // setting these limits rescales it.
                this.picture.MaxSize = new Size( Size.Width, Math.Max( (int) (picture.MinSize.Height * 0.66f), MIN_VERT_PCIT_SIZE ) );
                this.picture.MinSize = new Size(Size.Width, MIN_VERT_PCIT_SIZE);
                picture.Location = new Point( (int) (( Size.Width - picture.Size.Width ) / 2f), 0 );
                // The description's top is recomputed because the rescale above changed the
                // picture's height after rDesc2 was built.
                rDesc2.Y = picture.Bounds.Bottom + PICTURE_CONTENT_BLOCK_V_PADDING;
                this.imgDescription.Bounds = rDesc2;
            }
        }
        

        public override System.Drawing.Size Size {
            get { return base.Size; }
            // The width passed in is reduced by ADDITIONAL_H_PADDING on each side before layout.
            set { base.Size = new Size( value.Width - 2 * ADDITIONAL_H_PADDING, value.Height ); this.resize(); }
        }

        /// <summary>
        /// The parameter shadows the picture field, which is why the field is written as
        /// this.picture. Nothing happens until loading has finished.
        /// </summary>
        public void pictureChanged(ILoadedPicture picture) {
            if( picture.hasFinishedLoading() ) {
                this.picture.Picture = ( loadedPicture.picture() as Bitmap );
                // Setting Size reruns resize for the new bitmap before the container rearranges
                // its blocks.
                Size = new Size( Size.Width, this.picture.Size.Height);
                contentBlocks.arrange();
                if (Viewer != null) Viewer.refresh();
            }
        }
    }
}
