using System.Drawing;
using RensaRix.UI;

namespace RensaRix {
	/// <summary>
	/// A Viewable showing the read/unread status of another viewable.
	/// </summary>
	public class ReadUnreadMarkerViewable : AViewable {
		private bool read;
        private bool pinned;
        private bool easter;

		/// <summary>
		/// Read, pinned and easter states of an item, shown as a coloured bar with an optional
		/// frame.
		/// </summary>
		private int READ_MARGIN_SIZE = Sizes.cmToPx(0.01f);
		private SolidBrush bg;
        private Pen pen;

        public ReadUnreadMarkerViewable()
			: base() {
			// Starts in the read colour.
			this.bg = new SolidBrush(Color.LightGray);
            this.pen = new Pen(Color.Gray);
        }

		#region ReadUnreadMarkerViewable members

		public bool Read {
			get {
				return this.read;
			}

			set {
				this.read = value;
                if (value)
                {
                    this.bg.Color = Color.LightGray;
                }
                else
                {
                    this.bg.Color = Color.Red;
                }
			}
		}

        public bool Pinned
        {
            get
            {
                return this.pinned;
            }

            set
            {
                this.pinned = value;
            }
        }

        public bool Easter
        {
            get
            {
                return this.easter;
            }

            set
            {
                // Sets gold whatever the value, so Easter = false leaves gold until Read is set
                // again; later Read assignments override gold.
                this.bg.Color = Color.Gold;
                this.easter = value;
            }
        }

		#endregion


		/// <summary>
		/// Called when repainting of the window becomes necessary.
		/// </summary>
		/// 
		/// <param name="clip">A pointer to a clipping rectangle, describing a rectangular area within the device.</param>
		/// <param name="gxOff">The destination device the IViewable should be drawn to.</param>
		public override void paint(Graphics gxOff, Rectangle clip) {
            this.paint(gxOff, clip, true);
        }

        public void paint(Graphics gxOff, Rectangle clip, bool useAbsoluteBounds)
        {
            // Absolute bounds for on-screen painting, local Bounds when a parent draws into its
            // own coordinates.
            Rectangle localClip = useAbsoluteBounds ? this.AbsoluteBounds : this.Bounds;
            localClip.Intersect(clip);

            if (useAbsoluteBounds)
            {
                // The clip is only set and later reset to EMPTY_REGION in absolute mode; in local
                // mode the caller's clip is left alone.
                gxOff.Clip = new Region(localClip);
            }

            //make sure the entire marker is drawn, not only the bit in the clip region
            Rectangle entireMarker = useAbsoluteBounds ? this.AbsoluteBounds : this.Bounds;

            gxOff.FillRectangle(this.bg, entireMarker);

            if (this.pinned)
            {
                // Shrunk by the pen width so the right and bottom edges of the frame stay inside
                // the marker.
                Rectangle innerMarker = new Rectangle(entireMarker.X, entireMarker.Y, entireMarker.Width - (int)this.pen.Width, entireMarker.Height - (int)this.pen.Width);
                gxOff.DrawRectangle(this.pen, innerMarker);
            }

            if (useAbsoluteBounds)
            {
                gxOff.Clip = AViewable.EMPTY_REGION;
            }
		}
	}
}
