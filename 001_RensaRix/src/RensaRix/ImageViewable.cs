/*
 * Displays a bitmap inside a viewable and offers static helpers that scale, stretch, compose and
 * join bitmaps. The viewable keeps the source bitmap in orginalPict and the bitmap it actually
 * draws in pict, which is either the same object or a scaled copy made by scaleImage or
 * strechImage. Setting Picture, Size, MaxSize, MinSize or Resize reruns the same choice: a
 * positive MaxSize or MinSize width goes through adaptMinMaxSize, otherwise Resize scales to the
 * viewable's own size. paint centres pict over a background fill, and dispose frees pict only when
 * it is a copy, which activate rebuilds later.
 */
using System;
using com.evrerio.me.client_modules.dotnet;
using System.Drawing.Imaging;
using System.Drawing;
using System.Collections;

namespace RensaRix {
	public class ImageViewable : AViewable { 

		public enum PictureAlignment {
			LEFT,
			RIGHT, CENTER
		}

        public enum Aspect {
            Lanscape, Portrait
        }

        /// <summary>
        /// Direction in which concatImages joins bitmaps.
        /// </summary>
        public enum ImageViewable_CONCAT {
            HORIZONTAL
        }

        /// <summary>
        /// Shown in place of a null bitmap passed to the constructor or to Picture.
        /// </summary>
        private static readonly Bitmap bmpNoPict = Evrerio.Properties.Resources.loading_failed;

		/// <summary>
		/// Shared 1x1 bitmap used as a blank picture by the bool constructor and by subclasses.
		/// </summary>
		protected static Bitmap EMPTY_BMP = new Bitmap( 1, 1 );
		
		/// <summary>
		/// Bitmap that paint draws; either orginalPict itself or a scaled copy owned by this
		/// viewable.
		/// </summary>
		private Bitmap pict;
        private Bitmap orginalPict;

		private bool resize;
		private bool adapt;

		/// <summary>
		/// A width of -1 means unset; only the Width of MaxSize and MinSize is tested when deciding
		/// whether min/max scaling applies.
		/// </summary>
		private Size maxSize = new Size( -1, -1 );
		private Size minSize = new Size( -1, -1);

		private Color bgColor;

		/// <summary>
		/// When set, adaptMinMaxSize changes the viewable's own size to match the scaled picture.
		/// </summary>
		private bool crop;

        private bool strech;

		public ImageViewable( Bitmap pict, bool resize ) {
			this.resize = resize;
            this.orginalPict = pict != null ? pict : bmpNoPict;
            this.pict = this.orginalPict;
		}

		public ImageViewable( Bitmap pict ): this(pict, false ) { }

		public ImageViewable( bool resize ) : this( EMPTY_BMP, resize ) { }

        public bool Strech {
            get { return this.strech; }
            set { this.strech = value; }
        }

		public Color BgColor {
			get { return this.bgColor; }
			set { this.bgColor = value; }
		}

		public bool Crop {
			get{ return crop; }
			set{ this.crop = value; }
		}

        public Bitmap InternalPict {
            get { return pict; }
        }
				
		/// <summary>
		/// After dispose has released a scaled copy, pict is null, and reassigning Picture rebuilds
		/// it from the kept source.
		/// </summary>
		public override void activate() {
			base.activate();
            if (orginalPict != null && pict == null) Picture = orginalPict;
		}

		public override void dispose() {
			base.dispose();
            // Only a scaled copy is disposed, since orginalPict may be the shared bmpNoPict or a
            // bitmap passed in from outside.
            if (pict != orginalPict) {
                pict.Dispose();
                pict = null;
            }
		}
		
		public Bitmap Picture {
			set{ 
                this.orginalPict = value != null ? value : bmpNoPict;
                
                // Min/max limits take precedence over Resize and Adapt; with either limit set, the
                // viewable size changes only through Crop.
                if (maxSize.Width > 0 || minSize.Width > 0) {
					adaptMinMaxSize();
				}else {
				    if( resize ) {
                        this.pict = this.strech ? strechImage(orginalPict, Size) : scaleImage( orginalPict, Size );
                    } else {
                        pict = orginalPict;
                    }
				
				    if( this.adapt ) { 
                        // Goes through the Size override, which with Resize on rescales the source
                        // again to this new size.
                        Size = orginalPict.Size;
				    }
                }
			}
            get { return orginalPict; }
		}
		
		public bool Resize
		{
		    get { return this.resize; }
			set { 
                this.resize = value;
                // Reassigning the current size runs the Size override, so pict is recomputed under
                // the new Resize setting.
                this.Size = Size;
			}
		}
		
		public bool Adapt {
			get{ return this.adapt; }
			set{ 
				this.adapt = value;
				// The viewable takes the source size only while no MaxSize is set.
				if( this.adapt && maxSize.Width < 0 )
					this.Size = orginalPict.Size;
			}
		}

		
		public Size MaxSize{
			get{ return this.maxSize; }
			set{
				this.maxSize = value;
				if( maxSize.Width > 0 || minSize.Width > 0 ) {
					adaptMinMaxSize();
				}
			}
		}

		public Size MinSize {
			get{ return this.minSize; }
			set{ 
				this.minSize = value;
				if( maxSize.Width > 0 || minSize.Width > 0 ) {
					adaptMinMaxSize();
				}
			}
		}
		
		private void adaptMinMaxSize() {
			// MaxSize is checked first, so it wins when both limits apply. Example: a 400x300
			// source with MaxSize 200x200 scales to 200x150; the same source with only MinSize
			// 500x500 scales to 500x375.
			if( maxSize.Width > 0 && ( orginalPict.Width > maxSize.Width || orginalPict.Height > maxSize.Height ) ) {
			    this.pict = scaleImage( orginalPict, maxSize );
			} else if( minSize.Width > 0 && ( orginalPict.Width < minSize.Width || orginalPict.Height < minSize.Height ) ) {
			    this.pict = scaleImage( orginalPict, minSize );
			}else {
			    this.pict = orginalPict;
			}
			
			// base.Size is used so that the Size override, which would call this method again, is
			// not re-entered.
			if( crop )
				base.Size = pict.Size;
		}

        public Aspect AspectMode {
            get {
                Size s = this.Picture.Size;
                // A square picture counts as Portrait.
                if (s.Width <= s.Height) return Aspect.Portrait;
                else return Aspect.Lanscape;
            }
        }

		public override void paint(Graphics gxOff, Rectangle clip) {
			if( !this.IsActivated )
				return;
			
			// Drawing is limited to the part of the bounds that lies inside the requested clip.
			Rectangle ra = AbsoluteBounds;
			ra.Intersect( clip );
			gxOff.Clip = new Region( ra );
			
			Rectangle r = this.AbsoluteBounds;
			gxOff.FillRectangle( new SolidBrush( this.bgColor ), r );

			if( pict != null ) {
				// Centres pict in the bounds: a 60x30 picture in a 100x50 area is drawn at offset
				// (20, 10). A picture larger than the bounds gets negative offsets and is trimmed
				// by the clip.
				gxOff.DrawImage( pict,  r.X + (int) ( (r.Width - pict.Width ) / 2f ), r.Y + (int) ( ( r.Height - pict.Height ) / 2f ) );
			}

			// Resets the clip so later drawing on gxOff is not confined to this area.
			gxOff.Clip = AViewable.EMPTY_REGION;
		}

		/// <summary>
		/// Draws each bmps[i] from srcRects[i] into destRects[i] on a copy of background, in list
		/// order, so later entries cover earlier ones. Pixels of WMPictureFactory.colorKey in the
		/// sources are skipped and the background shows through. Throws ArgumentException when the
		/// three lists differ in length.
		/// </summary>
		public static Bitmap composeImages( Bitmap background, ArrayList bmps, ArrayList srcRects, ArrayList destRects ) {
			if( bmps.Count != srcRects.Count || bmps.Count != destRects.Count )
				throw new ArgumentException( "Length of all list has to be equal!" );
			
			Bitmap res = new Bitmap( background );
			Graphics g = Graphics.FromImage( res );
			ImageAttributes ia = new ImageAttributes();
			ia.SetColorKey( WMPictureFactory.colorKey, WMPictureFactory.colorKey );
			for( int i= 0; i < bmps.Count; i++ ) {
				Rectangle r = (Rectangle) srcRects[i];
				g.DrawImage( bmps[i] as Bitmap, (Rectangle) destRects[i], r.X, r.Y, r.Width, r.Height, GraphicsUnit.Pixel, ia );
			}
			g.Dispose();
			return res;
		}

		/// <summary>
		/// Lays the bitmaps out left to right, top-aligned, with padding between neighbours. The
		/// width is the sum of the widths plus one padding per gap, and the height is that of the
		/// tallest bitmap: widths 20 and 30 with padding 4 give a result 54 pixels wide.
		/// </summary>
		public static Bitmap concatImages( ArrayList bmps, int padding ) {
			int w = 0;
			int h = 0;
							
			for( int i = 0; i < bmps.Count; i++ ) {
				Bitmap b = bmps[i] as Bitmap;
				w += b.Width + ( i > 0 ? padding : 0 ) ;
				h = Math.Max( b.Height, h );
			}
			
			Bitmap res = new Bitmap( w, h );
			Graphics g = Graphics.FromImage( res );
			int offset = 0; 
			for( int i = 0; i < bmps.Count; i++ ) {
				Bitmap b = bmps[i] as Bitmap;
				g.DrawImage( b, offset, 0 );
				offset += b.Width + padding;
			}
			
			g.Dispose();	
			return res;
		}
		
		/// <summary>
		/// Joins bitmaps in the given direction, edge to edge.
		/// </summary>
		public static Bitmap concatImages( ArrayList bmps, ImageViewable_CONCAT direction ) {
			// Joins the bitmaps left to right with zero padding, as the padding overload does.
			return concatImages( bmps, 0 );
		}

		public static Bitmap scaleImage( Bitmap src, Size newSize ) {
			return scaleImage( src, newSize, Color.Gray, false );
		}
		
		/// <summary>
		/// Fits src inside newSize while keeping its aspect ratio: the limiting side is matched
		/// exactly and the other is rounded up. A 200x100 source fitted into 50x50 has aspect 2
		/// against 1, so the width is kept and the height becomes ceil(100*50/200) = 25, giving
		/// 50x25.
		/// </summary>
		public static Bitmap scaleImage( Bitmap src, Size newSize, Color bgColor, bool useBgColor ) {
			// When both requested sides are zero or negative, src itself is returned instead of a
			// copy.
			if( newSize.Width <= 0 && newSize.Height <= 0)
				return src;

			float wantedAspect = newSize.Width / (float) newSize.Height;
			float srcAspect = src.Width / (float) src.Height; 
			if( srcAspect < wantedAspect )
				newSize = new Size( (int) Math.Ceiling( src.Width * (float) newSize.Height / src.Height), newSize.Height);
			else
				newSize = new Size( newSize.Width, (int) Math.Ceiling( src.Height * (float) newSize.Width / src.Width ) ); 

			Bitmap res = new Bitmap( newSize.Width, newSize.Height );
			
			Graphics g = Graphics.FromImage( res );
			
			// With useBgColor, the result is first filled with bgColor and colour-keyed pixels of
			// src are skipped, so the fill shows through them.
			if( !useBgColor )
				g.DrawImage( src, new Rectangle( 0, 0, res.Width, res.Height ), 
			            new Rectangle( 0, 0, src.Width, src.Height  ), GraphicsUnit.Pixel );
			else {
				ImageAttributes ia = new ImageAttributes();
				ia.SetColorKey( WMPictureFactory.colorKey, WMPictureFactory.colorKey );
				g.Clear( bgColor );
				g.DrawImage( src, new Rectangle( 0, 0, res.Width, res.Height ), 
						    0, 0, src.Width, src.Height, GraphicsUnit.Pixel, ia );
			}
			g.Dispose();
			
			return res;
		}

        /// <summary>
        /// Scales src to exactly newSize, ignoring its aspect ratio.
        /// </summary>
        public static Bitmap strechImage(Bitmap src, Size newSize) {
			Bitmap res = new Bitmap( newSize.Width, newSize.Height );
			
			Graphics g = Graphics.FromImage( res );
			g.DrawImage( src, new Rectangle( 0, 0, res.Width, res.Height ), 
			            new Rectangle( 0, 0, src.Width, src.Height  ), GraphicsUnit.Pixel );
			g.Dispose();
			
			return res;
        }

		/// <summary>
		/// Every size change rescales: min/max limits win over Resize, and with neither set the
		/// picture is left as it is.
		/// </summary>
		public override Size Size {
			get{ return base.Size; }
			set{ 
				base.Size = value;
				if( maxSize.Width > 0 || minSize.Width > 0 ) {
					adaptMinMaxSize();
				}else if( resize ) {
					pict = strech ? strechImage( orginalPict, Size ) : scaleImage( orginalPict, Size );
				}
			}
		}
	}
}
