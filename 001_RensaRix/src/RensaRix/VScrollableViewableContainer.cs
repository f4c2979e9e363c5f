using System;
using System.Drawing;
using RensaRix.UI;

namespace RensaRix
{
    /// <summary>
    /// A container with support for dragging, scrollings and item layouting. It is a wrapper class to make viewables usable in listboxes for example.
    /// </summary>
    class VScrollableViewableContainer : ViewableContainer, IScrollableViewable 
    {

		#region Attributes
		/// <summary>
		/// Constant defining the threshold for touch event and unintended drag movements
		/// </summary>
		private static int SELECTION_THRESHOLD = Sizes.cmToPx(0.5f);


		/// <summary>
		/// The container that is actually layouted and scrollable. 
		/// </summary>
		private ViewableContainer scrollableContainer;


        /// <summary>
        /// Flag to prevent a subitem from being selected by a touch event.
        /// </summary>
        /// <remarks>
        /// «This flag overwrites any drag events and is a rigid prevention of selecting.»
        /// </remarks>
        private bool nonSelectable;

        /// <summary>
        /// A cache object used to store the last event position and do a cheap drag computation
        /// </summary>
        private Point lastPos;

        /// <summary>
        /// To compute clicks
        /// </summary>
        private Point touchPos;


        /// <summary>
        /// Flag to prevent any refreshes in this container.
        /// </summary>
        private bool noAutoRefresh;

		/// <summary>
		/// The scroll bar shown at the right side
		/// </summary>
		private VScroller scroller;
		#endregion

		#region Methods
		/// <summary>
		/// Constructor
		/// </summary>
		public VScrollableViewableContainer()
		{
			// The scroller is not in Items; it gets Parent, Viewer and paint calls explicitly.
			// scrollableContainer is the only item, so content goes into
			// ScrollableContainer.Items.
			this.scroller = new VScroller(this);
			scroller.Parent = this;
			this.scrollableContainer = new ViewableContainer();
			this.Items.Add(this.scrollableContainer);            
        }



          /// <summary>
        /// Flag to prevent items from being selected
        /// </summary>
        public bool NotSelectable
        {
            get { return this.nonSelectable; }
            set
            {
                this.nonSelectable = value;
            }
        }

        /// <summary>
        /// Flag to prevent forced refressing after painting.
        /// </summary>
        /// <remarks>«This flag is setup to no be necessary»</remarks>
        public bool NoAutoRefresh
        {
            get { return this.noAutoRefresh; }
            set
            {
                this.noAutoRefresh = value;
            }
        }
        #region IScrollableViewable

        /// <summary>
        /// Property to access the viewport location. The viewport is an origin location used to translate all items relative to it.
        /// </summary>
        public Point Viewport
        {
            get
            {
                return this.scrollableContainer.Location;
            }
            set
            {
                // Same position returns early. CURRENT is the negated Y, e.g. viewport Y -120 sets
                // CURRENT 120.
                if (value.Equals(this.scrollableContainer.Location))
                {
                    return;
                }
				this.scroller.CURRENT = -value.Y;
				this.scrollableContainer.Location = value;
            }
        }


        /// <summary>
        /// Access the size of the area that is used to layout the items
        /// </summary>
		/// <remarks>
		/// When set, the scroller has to be setup
		/// </remarks>
        public Size ClientSize
        {
            get
            {
                return this.scrollableContainer.Size;
            }
            set
            {
                if (value.Equals(this.scrollableContainer.Size))
                {
                    return;
                }
				// Uses the current Size, so set Size first. Example: content 600 high, view 200
				// gives MAX 400 and ratio 200/600, about 0.33; a content height of 0 gives an
				// infinite ratio, since double division does not throw.
				this.scroller.MAX = value.Height - this.Size.Height;
				this.scroller.CURRENT = - this.Viewport.Y;
				this.scroller.VIEWABLE_RATION = (double)this.Size.Height/ (double)value.Height;
                this.scrollableContainer.Size = value;
                
            }
        }

        #endregion



        #region ViewableContainer

        public override void paint(Graphics gxOff, Rectangle clip)
        {

			// The scroller is not an item, so base.paint would not draw it; it is drawn first and
			// items may cover it.
			this.scroller.paint(gxOff, clip);
			base.paint(gxOff, clip);
        }
        /// <summary>
        /// User can set thew new size
        /// </summary>
        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                if (value.Equals(base.Size))
                {
                    return;
                }
                base.Size = value;
                // Content width follows the container width minus the scroller; content height
                // stays as it was.
                this.ClientSize = new Size(value.Width - Sizes.SCROLLER_WIDTH, ClientSize.Height);
                this.scroller.MAX = ClientSize.Height - value.Height;
                this.scroller.VIEWABLE_RATION = (double)value.Height / (double)ClientSize.Height;
               
                this.scroller.Location = new Point(value.Width - Sizes.SCROLLER_WIDTH, 0);
                this.scroller.Size = new Size(Sizes.SCROLLER_WIDTH, value.Height);
            }

        }

        /// <summary>
        /// Location property
        /// </summary>
        public override Point Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                base.Location = value;
               
                // The scroller position is relative to this container, so only the width matters
                // here.
                this.scroller.Location = new Point(this.Size.Width - Sizes.SCROLLER_WIDTH, 0);
            }
        }

        /// <summary>
        /// Viewer managing this container, also propagates this to the scroller ofcourse
        /// </summary>
        public override IViewer Viewer
        {
            get
            {
                return base.Viewer;
            }
            set
            {
				// Set directly because the scroller is outside Items and base.Viewer would not
				// reach it.
				this.scroller.Viewer = value;
				base.Viewer = value;
				

            }
        }

        /// <summary>
        /// Handles the touching of one element in the list 
        /// </summary>
        public override void OnTouch(Point p)
        {
            // touchPos stays fixed for the tap test; lastPos moves with each drag step. Viewer
            // must be set when auto refresh is on.
            lastPos = p;
            touchPos = p;
            base.OnTouch(p);
            if (!noAutoRefresh)
            {
                Viewer.stopRefresh();
            }
        }

        /// <summary>
        /// Item selection
        /// </summary>
        /// <param name="p">The point where the mouse has been released</param>
        public override void OnRelease(Point p)
        {
            // A tap is movement under SELECTION_THRESHOLD on both axes and is passed to the items;
            // anything larger counts as a drag and unfocuses them unless NotSelectable.
            if (Math.Abs(this.touchPos.Y - p.Y) < SELECTION_THRESHOLD && Math.Abs(this.touchPos.X - p.X) < SELECTION_THRESHOLD)
            {
                base.OnRelease(p);
            }
            else if (!this.nonSelectable)
            {
                this.clearTouched();
            }
            if (!noAutoRefresh)
            {
                // Repaints once, then lifts the stop placed in OnTouch.
                Viewer.forceRefresh();
                Viewer.resumeRefresh();
            }
        }

        /// <summary>
        /// Mouse moved event 
        /// </summary>
        public override void OnMove(Point p)
        {
            #region drag
            // check boundaries only for y since all operations are made only in y
            Size containerSizeN = this.ScrollableContainer.Size;
            // Content that fits needs no scrolling; lastPos is not updated then.
            if (containerSizeN.Height <= this.Size.Height)
            {
                // size already displayed
                return;
            }

            // Example: lastPos Y 100, p Y 130, viewport Y -50 gives -20. The result is kept
            // between view minus content height and 0, e.g. -400..0 for 600 content in a 200 view.
            int deltaY = p.Y - lastPos.Y;
            Point virtualViewPort = new Point(0, Viewport.Y + deltaY);



            Size mySize = this.Size;
            Size containerSize = ClientSize;
            if (virtualViewPort.Y > 0)
            {
                virtualViewPort = new Point(0, 0);
            }
            else if (virtualViewPort.Y + containerSize.Height < mySize.Height)
            {
                virtualViewPort = new Point(0, mySize.Height - containerSize.Height);
            }
            this.Viewport = virtualViewPort;
            #endregion
            lastPos = p;
            if (!noAutoRefresh)
                Viewer.forceRefresh();
        }

        /// <summary>
        /// Clears all touches on all items
        /// </summary>
        public void clearTouched()
        {
            clearTouched(true);
        }
        /// <summary>
        /// Clears all touches on all items
        /// </summary>
        public void clearTouched(bool refresh)
        {
            // Items holds only the scrollable container, whose OnUnfocus cascades to every list
            // entry.
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].OnUnfocus();

            }
            if (refresh)
                Viewer.refresh();
        }

        /// <summary>
        /// Notification method that Unfocusing occured
        /// </summary>
        public override void OnUnfocus()
        {
            // Base first so descendants are cleared; resumeRefresh pairs with the stop from
            // OnTouch.
            base.OnUnfocus();
            Viewer.resumeRefresh();
            if (!this.nonSelectable)
            {
                Viewer.refresh();
            }
        }


        /// <summary>
        /// The container in which the scrollings occurs. 
        /// </summary>
        public ViewableContainer ScrollableContainer
        {
            get
            {
                return this.scrollableContainer;
            }
        }
        #endregion
		#endregion
	}
}
