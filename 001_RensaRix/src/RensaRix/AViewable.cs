using System;
using System.Drawing;

using RensaRix.UI;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace RensaRix
{
    /// <summary>
    /// «An abstract viewable base class, defining the most attributes and methods all viewables should have.»
    /// </summary>
    public abstract class AViewable : IViewable
    {
        #region Attributes
        /// <summary>
        /// A cached region used in various places dealing with clipping
        /// </summary>
        public static Region EMPTY_REGION = new Region();

        /// <summary>
        /// The backing buffer for the property Location
        /// «Location of the associated client area»
        /// </summary>
        private Point location;


        /// <summary>
        /// «The backing buffer for the property Size»
        /// «Location of the associated client area»
        /// </summary>
        private Size size;

        /// <summary>
        /// The backing buffer for the property Parent
        /// «Reference to parent viewable»
        /// </summary>
        private IViewable parent;

        /// <summary>
        /// The backing buffer for the property Viewer
        /// «Reference to the associated viewer»
        /// </summary>
        private IViewer viewer;

        /// <summary>
        /// The backing buffer for the property IsActivated
        /// «Signals if a view is visible or not»
        /// </summary>
        private bool activated;



        #region Layout-management attributes

        /// <summary>
        /// «The backing buffer for the property Focused»
        /// </summary>
		private bool focused;

        /// <summary>
        /// The left menu 
        /// </summary>
        private ViewableMenuItem leftMenu;

        /// <summary>
        /// The right menu
        /// </summary>
        private ViewableMenuItem rightMenu;
        #endregion


        #region Events
      

        /// <summary>
        /// Handler chains are plain private delegates; the event accessors below add and remove
        /// under a lock on this instance.
        /// </summary>
        private TOUCH_EVENT touchHandlers;


        private TOUCH_EVENT releaseHandlers;


        private TOUCH_EVENT moveHandlers;


        private KEY_EVENT keyPressHandlers;


        private KEY_EVENT keyReleaseHandlers;


        private FOCUS_EVENT focusHandlers;

 
        private UNFOCUS_EVENT unfocusHandlers;

        #endregion
        #endregion


        #region Methods

        /// <summary>
        /// «Paints the viewable into the given graphics, limited to the clip area»
        /// </summary>
        /// <param name="gxOff">«GDI+ graphics object used as a backbuffer»</param>
        /// <param name="clip">«area which should be redrawn»</param>
        public abstract void paint(Graphics gxOff, Rectangle clip);

		/// <summary>
		/// «Constructs a new instance of this class»
		/// </summary>
		public AViewable() 
		{
			// A new viewable starts at (0,0) with size 0x0, so its bounds are empty until set.
			this.location = new Point();
			this.size = new Size();
		}


		/// <summary>
		/// «The location/origin of the viewable.»
		/// </summary>
		public virtual Point Location
		{
			get { return this.location; }
			set
			{
				this.location = value;
			}
		}


		/// <summary>
		/// «The size (width and height) of the viewable.»
		/// </summary>
		public virtual Size Size
		{
			get { return this.size; }
			set
			{
				this.size = value;
			}
		}

		/// <summary>
		/// «Gets or sets the bounds of the viewable.»
		/// </summary>
		public virtual Rectangle Bounds
		{
			get
			{
				Point p = Location;
				Size s = Size;

				return new Rectangle(p.X, p.Y, s.Width, s.Height);
			}
			set
			{
				// Size goes before Location and each only on a real change, so overriding setters
				// run once and a Location override that uses Size.Width sees the new width.
				if (!this.size.Equals(value.Size))
				{
					Size = value.Size;
				}

				if (!this.location.Equals(value.Location))
				{
					Location = value.Location;
				}
			}
		}

         /// <summary>
        /// «The parent of the viewable.»
        /// </summary>
        /// <remarks>
        /// «the parent can be a container or the topmost viewable»
        /// </remarks>
        public virtual IViewable Parent
        {
            get { return this.parent; }
            set
            {
                this.parent = value;
            }
        }

        /// <summary>
        /// «The viewer holding all viewables»
        /// </summary>
        /// <remarks>
        /// «The only viewable that doesn't have a different value for this is the root view item.»
        /// </remarks>
        public virtual IViewer Viewer
        {
            get { return this.viewer; }
            set
            {
                this.viewer = value;
            }
        }


        #region event invocatoin methods

        public event TOUCH_EVENT TOUCHED
        {
            // Synchronized locks this instance during add and remove; the On methods read the
            // fields without that lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { touchHandlers += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { touchHandlers -= value; }
        }
        public event TOUCH_EVENT RELEASED
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { releaseHandlers += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { releaseHandlers -= value; }
        }
        public event TOUCH_EVENT MOVED
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { moveHandlers += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { moveHandlers -= value; }
        }
        public event KEY_EVENT KEY_PRESSED
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { keyPressHandlers += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { keyPressHandlers -= value; }
        }
        public event KEY_EVENT KEY_RELEASED
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { keyReleaseHandlers += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { keyReleaseHandlers -= value; }
        }
        /// <summary>
        /// Execute all touch handlers
        /// </summary>
        /// <param name="p">«the touched point»</param>
        public virtual void OnTouch(Point p)
        {
            // A delegate with no subscribers is null, hence the check in every On method.
            if (touchHandlers != null)
            {
                touchHandlers(this, p);
            }

        }

        /// <summary>
        /// Execute all touch release handlers
        /// </summary>
        /// <param name="p">«the touched point»</param>
        public virtual void OnRelease(Point p)
        {
            if (releaseHandlers != null)
            {
                releaseHandlers(this, p);
            }
        }
        
        /// <summary>
        /// Execute all touch move handlers
        /// </summary>
        /// <param name="p">«the touched point»</param>
        public virtual void OnMove(Point p)
        {
            if (moveHandlers != null)
            {
                moveHandlers(this, p);
            }
        }

        /// <summary>
        /// Execute all key press handlers
        /// </summary>
        /// <param name="keycode">«the pressed key»</param>
        public virtual void OnKeyPressed(Keys keycode)
        {
            if (keyPressHandlers != null)
            {
                // Key handlers receive only the key code, no sender.
                keyPressHandlers(keycode);
            }
           
        }

        /// <summary>
        /// Execute all key release handlers
        /// </summary>
        /// <param name="keycode">«the pressed key»</param>
        public virtual void OnKeyReleased(Keys keycode)
        {
            if (keyReleaseHandlers != null)
            {
                keyReleaseHandlers(keycode);
            }
        }
        #endregion

        /// <summary>
        /// Returns the absolute bounds by iterating over all parents or the root of this hierarchy
        /// </summary>
        public Rectangle AbsoluteBounds
        {
            get
            {
                // Offsets add up through every ancestor until a null Parent. Example: parent
                // absolute at (10,20), own location (5,5), size 30x10 gives (15,25,30,10). It is
                // recomputed on every call.
                Point p = Location;
                Point parentLoc = new Point();
                if (Parent != null)
                {
                    parentLoc = Parent.AbsoluteBounds.Location;
                }
                Size s = Size;
                return new Rectangle(parentLoc.X + p.X, parentLoc.Y + p.Y, s.Width, s.Height);
            }
        }

        

        /// <summary>
        /// Default implementation, doing nothing just seting the activated property
        /// </summary>        
        public virtual void dispose()
        {
            // Overrides call base so IsActivated keeps matching; Viewables reads this flag to
            // choose between dispose and activate.
            activated = false;
        }

        /// <summary>
        /// Default implementation, doing nothing just seting the activated property
        /// </summary>
        public virtual void activate()
        {
            activated = true;
        }

        /// <summary>
        /// Property to access the activated state. Used to prevent non-activated viewables to get events or repreadeed painting.
        /// </summary>
        public bool IsActivated
        {
            get
            {
                return activated;
            }
            // Setting the flag directly runs neither activate nor dispose.
            set
            {
                activated = value;
            }
        }

         /// <summary>
        /// Property to retreive and modify to focus-state of the viewable.
        /// 
        /// </summary>
        /// <remarks>
        /// «does not trigger the OnFocus, no methods are involved everything is managed by the system.»
        /// </remarks>
        public bool Focused
        {
            get { return this.focused; }
            set
            {
                this.focused = value;
            }
        }


        #region event invocatoin methods

        public event FOCUS_EVENT FOCUSED
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { focusHandlers += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { focusHandlers -= value; }
        }
        public event UNFOCUS_EVENT UNFOCUSED
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { unfocusHandlers += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { unfocusHandlers -= value; }
        }

        /// <summary>
        /// Execute all focus handlers
        /// </summary>
        public virtual void OnFocus()
        {
            // Focused is set before handlers run, so handlers already see the new state.
            this.focused = true;

            if (focusHandlers != null)
            {
                focusHandlers();
            }
        }

        /// <summary>
        /// Execute all unfocus handlers
        /// </summary>
        public virtual void OnUnfocus()
        {
            // Cleared before the handlers run, mirroring OnFocus.
            this.focused = false;
            if (unfocusHandlers != null)
            {
                unfocusHandlers();
            }
        }
        #endregion

        /// <summary>
        /// Left menu for this item
        /// </summary>
        public ViewableMenuItem LeftMenu
        {
            get
            {
                return this.leftMenu;
            }
            set
            {
                this.leftMenu = value;
            }
        }



        /// <summary>
        /// Right menu for this item
        /// </summary>
        public ViewableMenuItem RightMenu
        {
            get
            {
                return this.rightMenu;
            }
            set
            {
                this.rightMenu = value;
            }
        }

  
        #endregion
    }
}
