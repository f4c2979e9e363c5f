using System;
using RensaRix;
using System.Drawing;
using System.Windows.Forms;

namespace RensaRix
{
    /// <summary>
    /// The class contains functionality to collect several Viewables in one place. It specialized by different viewable containers in this library (i.e. menus, dialogs) and should not be instatiated directely in most cases.
    /// </summary>
    public class ViewableContainer : AViewable, IViewableContainer
    {
        #region Attributes
        /// <summary>
        /// Container list and interface access
        /// </summary>
        private Viewables items;


        /// <summary>
        /// Flag to clear the background with the bgColor
        /// </summary>
        private bool clearBackground;


        /// <summary>
        /// flag to indicate to clear the bg only once 
        /// </summary>
        private bool drawBackgroundOnce;

        /// <summary>
        /// flag to indicate that the background is painted for the first time 
        /// </summary>
        private bool firstDraw;


        /// <summary>
        /// Backing buffer for the property BgColor. Serves as the color the container should be cleared with background color
        /// </summary>
        private Color bgColor;


		/// <summary>
		/// Backing buffer for the property Alpha. 
		/// </summary>
		private float alpha;

		/// <summary>
		/// the graphics for the background
		/// </summary>
		private Graphics g;

		/// <summary>
		/// the bmp for the background
		/// </summary>
		private Bitmap bmp;

		#endregion

		#region Method



		/// <summary>
		/// Constructor
		/// </summary>
		public ViewableContainer()
		{
            // Alpha 1.0 means opaque, so no blend buffer is built. firstDraw starts true so a
            // DrawBackgroundOne container still paints its background once.
            alpha = 1.0f;
			items = new Viewables(this);
            bgColor = Color.White;
            firstDraw = true;
        }

         /// <summary>
        /// Flag to clear the background with the bgColor. The background is cleared only once.
        /// </summary>
        /// <remarks>
        /// The property should be used in value on the container that is not forced to redraw every time.
        /// </remarks>
        public bool DrawBackgroundOne
        {
            get
            {
                return this.drawBackgroundOnce;
            }
            set
            {
                // firstDraw is only set true in the constructor, so with this flag on, later
                // colour or size changes never repaint the background.
                this.drawBackgroundOnce = value;
            }
        }

		/// <summary>
		/// Property to satisfy the IViewable interface
		/// </summary>
		public float Alpha
		{
			get
			{
				return this.alpha;
			}
			set
			{
				// Any alpha change rebuilds or drops the blend source.
				this.alpha = value;
				checkAlpha();
			}

		}

		/// <summary>
		/// check the size and alpha for graphics usage
		/// </summary>
		private void checkAlpha()
		{
			//first check - dispose
			if (g != null)
			{
				// g and bmp are created and released together, so g being non-null implies bmp is
				// too.
				g.Dispose();
				bmp.Dispose();
				g = null;
				bmp = null;
			}


			//check again for a new gfx
			if ((alpha != 1.0f) && ClearBackground)
			{
				bmp = new Bitmap(1, 1);
				g = Graphics.FromImage(bmp);
				g.Clear(this.bgColor);
			}

		}

        /// <summary>
        /// Property to modify the container of subitem viewables
        /// </summary>
        public Viewables Items
        {
            get { return this.items; }
        }

        /// <summary>
        /// The color used to clear the back ground at the start of the paint method.
        /// </summary>
        public Color BgColor
        {
            get { return this.bgColor; }
            set
            {				
                // The blend pixel holds the colour, so it has to be refilled.
                this.bgColor = value;
				checkAlpha();
            }
        }

        /// <summary>
        /// Size setter ensuring that transparent background always has the same size as the container itself.
        /// </summary>
        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // Recreates the one-pixel source; stretching at paint time makes it cover the
                // current bounds.
                base.Size = value;
				checkAlpha();
            }
        }


        /// <summary>
        /// Parent property to update the container parent field.
        /// </summary>
        public override IViewable Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
               
            }
        }

        /// <summary>
        /// Viewer property. 
        /// Updates the containers viewer but also the viewer of all items accordingly.
        /// </summary>
        public override IViewer Viewer
        {
            get
            {

                return base.Viewer;
            }
            set
            {

                // Items that are containers override Viewer too, so the viewer reaches every
                // descendant.
                base.Viewer = value;
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].Viewer = value;
                }
            }
        }



        #region Viewable implementation

        /// <summary>
        /// Paint method, drawing only visible items.
        /// </summary>
        /// <param name="gxOff">«GDI+ graphics object used as a backbuffer»</param>
        /// <param name="clip">«area which should be redrawn»</param>
        public override void paint(Graphics gxOff, Rectangle clip)
        {
            

            // Nothing is drawn when the container misses the clip; children get the intersection,
            // not the original clip.
            Rectangle currentRect = this.AbsoluteBounds;
            Rectangle intersection = currentRect;
            intersection.Intersect(clip);
            if (intersection.IsEmpty)
            {
                return;
            }

            // paint background
            if (this.clearBackground){
				if (this.firstDraw || !this.drawBackgroundOnce)
				{
                    
					// Alpha is compared exactly, so only 1.0f takes the plain Clear path.
					if (alpha == 1.0f)
					{
						using (SolidBrush bgBrush = new SolidBrush(this.bgColor))
						{
							gxOff.FillRectangle(bgBrush, currentRect);
						}
					}
					else
					{
						Evrerio_DOTNET_WM.wm.com.evrerio.me.client_modules.dotnet.wm.BlendFunction b = new Evrerio_DOTNET_WM.wm.com.evrerio.me.client_modules.dotnet.wm.BlendFunction();
						// Win32 BLENDFUNCTION: AlphaFormat 0 means only the constant alpha is
						// used, with no per-pixel alpha.
						b.BlendOp = (byte)0; //	AC_SRC_OVER 0x00  
						b.BlendFlags = (byte)0;
						// Alpha in 0..1 maps to 0..255 with truncation, e.g. 0.5 gives 127.
						b.SourceConstantAlpha = (byte)(255.0f * alpha);// constant alpha for whole image
						b.AlphaFormat = (byte)0;
						

						// The 1x1 source is stretched to the container's absolute rectangle.
						Evrerio_DOTNET_WM.wm.com.evrerio.me.client_modules.dotnet.wm.AlphaBlend.Draw(gxOff,
							currentRect.X, currentRect.Y,
															currentRect.Width, currentRect.Height,
															bmp, 0,0,bmp.Width, bmp.Height, b);
					}
					// Cleared only after a background was actually painted, so a first paint
					// outside the clip does not count.
					this.firstDraw = false;
				}
			}//background


			//paint items
            for (int i = 0; i < items.Count; i++)
            {
                // Items paint in list order, later ones over earlier; items missing the
                // intersection are skipped.
                IViewable v = items[i];

                Rectangle r = v.AbsoluteBounds;
                if (r.IntersectsWith(intersection) )
                {
                    v.paint(gxOff, intersection);
                }
            }
        }

        /// <summary>
        /// Activation of all subitems together with container itself
        /// </summary>
        public override void activate()
        {
            // Children are activated before the own flag; checkAlpha runs last so settings made
            // before activation take effect.
            for (int i = 0; i < items.Count; i++)
            {
                if (!items[i].IsActivated)
                {
                    items[i].activate();
                }
            }
            base.activate();
			this.checkAlpha();
           
        }

        /// <summary>
        /// Disposes container and all subitems
        /// </summary>
        public override void dispose()
        {

			// The blend buffer is freed here; a later activate builds it again.
			if (g != null)
			{
				g.Dispose();
				bmp.Dispose();
				g = null;
				bmp = null;
			}


			for (int i = 0; i < items.Count; i++)
            {
                if (items[i].IsActivated)
                {
                    items[i].dispose();
                }
            }
            base.dispose();
        }

        /// <summary>
        /// Event, delegating events to all subitems containing the point in their AbsoluteBounds
        /// </summary>
        /// <param name="p">«the touched point»</param>
        public override void OnTouch(Point p)
        {
            // Every item containing the point gets the touch, not only the topmost; the
            // container's own handlers run after its children.
            for (int i = 0; i < items.Count; i++)
            {
                IViewable v = items[i];                
                if (v.AbsoluteBounds.Contains(p))
                {
                    v.OnTouch(p);
                }
            }

            base.OnTouch(p);
        }

        /// <summary>
        /// Event, delegating events to all subitems containing the point in their AbsoluteBounds or unfocusing them if not contained
        /// </summary>
        /// <param name="p">«the touched point»</param>
        public override void OnRelease(Point p)
        {
            for (int i = 0; i < items.Count; i++)
            {
                IViewable v = items[i];               
                // Nested containers are always unfocused when the point misses them, so focused
                // descendants get cleared too.
                if (v.AbsoluteBounds.Contains(p))
                {
                    v.OnRelease(p);
                }
                else if (v.Focused || v is ViewableContainer)
                {
					v.OnUnfocus();
                }
            }
            base.OnRelease(p);
        }

        /// <summary>
        /// Event, delegating events to all subitems containing the point in their AbsoluteBounds or unfocusing them if not contained
        /// </summary>
        /// <param name="p">«the touched point»</param>
        public override void OnMove(Point p)
        {
            for (int i = 0; i < items.Count; i++)
            {
                IViewable v = items[i];
                // Unlike release, only items that are themselves focused are unfocused here.
                if (v.AbsoluteBounds.Contains(p))
                {
                    v.OnMove(p);
                }
                else if (v.Focused)
                {
					v.OnUnfocus();
                }
            }
            base.OnMove(p);
        }



        /// <summary>
        /// Event, delegating events to all subitems
        /// </summary>
        /// <param name="keycode">«the pressed key»</param>
        public override void OnKeyPressed(Keys keycode)
        {
            // Keys go to every item regardless of focus or activation state.
            for (int i = 0; i < items.Count; i++)
            {
                IViewable v = items[i];
                v.OnKeyPressed(keycode);
            }

            base.OnKeyPressed(keycode);
        }

        /// <summary>
        /// Event, delegating events to all subitems
        /// </summary>
        /// <param name="keycode">«the pressed key»</param>
        public override void OnKeyReleased(Keys keycode)
        {
            for (int i = 0; i < items.Count; i++)
            {
                IViewable v = items[i];
                v.OnKeyReleased(keycode);
            }

            base.OnKeyReleased(keycode);
        }

        /// <summary>
        /// Event, delegating events to all subitems
        /// </summary>
        public override void OnUnfocus()
        {
            // Unfocus cascades through all descendants.
            for (int i = 0; i < items.Count; i++)
            {
                IViewable v = items[i];
                v.OnUnfocus();
            }
            base.OnUnfocus();
        }
        #endregion

        #region IViewableContainer
        /// <summary>
        /// «Flag to indicate a clear background operation before each paint operation.»
        /// </summary>
        /// <remarks>
        /// «If the value is set to false, the exact client area for each viewable has to be determined correctly using 
        /// the clip parameter in the paint method.»
        /// </remarks>
        public bool ClearBackground
        {
            get
            {
                return this.clearBackground;
            }
            set
            {
                this.clearBackground = value;
                checkAlpha();
            }
        }
        #endregion
        #endregion
    }
}
