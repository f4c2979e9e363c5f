using System.Drawing;
namespace RensaRix.UI
{
    /// <summary>
    /// A simple wrapper class used to provide necessary context information for a menu-action.
    /// A generic usage is not intended, it is expanded by more specialized class.
    /// </summary>
    public class ViewableMenuItem
    {
        #region Attributes
		/// <summary>
		/// The icon that should be printed to the launchbar
		/// </summary>
		private Bitmap pict;

        /// <summary>
        /// The title of the item
        /// </summary>
        private string tile = "";


        /// <summary>
        /// «The backing buffer for the property Selected»
        /// «Indicator, if this item has been selected by the user»
        /// </summary>
        private bool selected;

        /// <summary>
        /// «The backing buffer for the property Selectable»
        /// «Indicator, if this item is selectable by the user or not»
        /// </summary>
        private bool selectable;


        /// <summary>
        /// «The backing buffer for the property Enabled»
        /// «Indicator, if this item is enabled or not»
        /// </summary>
        private bool enabled;
        /// <summary>
        /// «The backing buffer for the property Visible»
        /// «Indicator, if this item is visible or not»
        /// </summary>
        private bool visible;

        /// <summary>
        /// «A field to hold the menu item for the concrete gui. This item will be token in favor of this item to have device independend usage»
        /// </summary>
        private object mappedMenuItem;


        #endregion

        #region Events

		/// <summary>
		/// Event triggered whenever a menu item hase been selected by the user
		/// </summary>
        public event MENU_TRIGGERED_HANDLER MENU_TRIGGERED;

        #endregion

        #region Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public ViewableMenuItem()
        {

            // Enabled and Visible default to true, Selected and Selectable to false; Title starts
            // as an empty string, never null.
            this.enabled = true;
            this.visible = true;
        }


        /// <summary>
        /// The “displayed name” of the menu item.
        /// </summary>
        public string Title
        {
            get
            {
                return this.tile;
            }
            set
            {
                this.tile = value;
            }
        }

        /// <summary>
        /// Indicator, if the item has been selected by the user.
        /// </summary>
        public bool Selected
        {
            get { return this.selected; }
            set
            {
                this.selected = value;
            }
        }

        /// <summary>
        /// Property to indicate that the item can be selected by the user
        /// </summary>
        public bool Selectable
        {
            get { return this.selectable; }
            set
            {
                this.selectable = value;
            }
        }


        /// <summary>
        /// If <b>true</b>, the item is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return this.enabled; }
            set
            {
                this.enabled = value;
            }
        }
		
		
        /// <summary>
        /// If <b>true</b>, the item is visible.
        /// </summary>
        public bool Visible
        {
            get { return this.visible; }
            set
            {
                this.visible = value;
            }
        }


        /// <summary>
        /// The icon that should be printed to the launchbar
        /// </summary>
		public Bitmap Pict
		{
			// The bitmap is only referenced; this class never disposes it.
			get { return this.pict; }
			set
			{
				this.pict = value;
			}
		}



		/// <summary>
		/// Event method, executes all selection event handlers
		/// </summary>
		public virtual void OnMenuTriggered()
		{
			// Subscribers receive the item itself. Overrides such as AWinMoAction do not call
			// this, so their MENU_TRIGGERED handlers never run.
			if (MENU_TRIGGERED != null)
			{
				MENU_TRIGGERED(this);
			}
		}


        /// <summary>
        /// Stored and returned unchanged with no type check; callers cast it.
        /// </summary>
        public object MappedMenuItem
        {
            get { return this.mappedMenuItem; }
            set
            {
                this.mappedMenuItem = value;
            }
        }
        #endregion




    }
}
