using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RensaRix.UI;
using Evrerio.UI;
using com.evrerio.me.client_modules.irina;
using System.Threading;



namespace RensaRix
{
    /// <summary>
    /// Main Screen for a PPC application.
    /// </summary>
    public class AppScreen : Form
    {
        #region Attributes
        private System.ComponentModel.IContainer components;
        private MainMenu MainMenu;
        private MenuItem fileMenu;
        private MenuItem quitItem;

        /// <summary>
        /// The main viewable class
        /// </summary>
        private FormsViewer viewer;




        /// <summary>
        /// panel for double-buffering.
        /// </summary>
        private Control wrapperPanel; 

        

        #endregion


        #region Methods

        #region Standard Properties and methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only when called with disposing true.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }



        private void InitializeComponent()
        {
            this.MainMenu = new MainMenu();
            this.fileMenu = new MenuItem();
            this.quitItem = new MenuItem();
            this.SuspendLayout();
            // 
            // MainMenu
            // 
            this.MainMenu.MenuItems.Add(this.fileMenu);
            // 
            // fileMenu
            // 
            this.fileMenu.MenuItems.Add(this.quitItem);
            this.fileMenu.Text = "Menu";
            // 
            // quitItem
            // 
            this.quitItem.Text = "Quit";
            this.quitItem.Click += new System.EventHandler(this.quitItem_Click);
            // 
            // AppScreen
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Menu = this.MainMenu;
            this.Name = "AppScreen";
            this.Text = "Evrerio";
            this.ResumeLayout(false);

        }
        #endregion

		

        /// <summary>
        /// Constructor, creating the UI
        /// </summary>
        public AppScreen()
        {
            InitializeComponent();
            // Create a wrapper panel to handle the double-buffering.
            this.wrapperPanel = new WrapperPanel();
            // The panel fills the client area and is the surface the viewer draws into.
            this.wrapperPanel.Dock = DockStyle.Fill;
            this.Controls.Add(this.wrapperPanel);


            MainDecViewable mainDec = new MainDecViewable();
            this.viewer = new FormsViewer(this.wrapperPanel, mainDec);
            
            
            viewer.HIDE += new VOID_HANDLER(this.Hide);
            viewer.QUIT += new VOID_HANDLER(viewer_QUIT);
			// Sizing runs after the viewer exists, so any resize it triggers finds a complete
			// form.
			maximizeWindow();

            // Closing detaches the viewable and shuts the program down, for every close path.
            this.Closing += new CancelEventHandler(this.MainDec_Closing);

			this.Load += new EventHandler(AppScreen_Load);

		}

        void viewer_QUIT()
        {
           // Goes through Close so the Closing handler and Program.shutdown run.
           this.Close();
         } 

		void AppScreen_Load(object sender, EventArgs e)
		{
			// init runs off the UI thread so Load returns and the form can show; its priority is
			// raised above normal.
			Thread start = new Thread(delegate()
				{
					Program.init();
				});
			start.Priority = ThreadPriority.AboveNormal;
			start.Start();
		}
        #region Resizing Event Handlers
        /// <summary>
        /// Sets the MainDec window to maximum height and width.
        /// </summary>
        private void maximizeWindow()
        {
            // Set the maximized form size.            
            this.StartPosition = FormStartPosition.Manual; // Mono otherwise puts a new form at the window system's default spot, ignoring Location; the CE shows it at the top
            this.FormBorderStyle = FormBorderStyle.None; // the phone's form has no frame; Mono takes one off the size of a form whose window exists
            this.Location = new Point(this.Location.X, SystemInformation.MenuHeight);
            // Example: working area height 294 and menu height 26 give a height of 268, placed at
            // y 26.
            this.Size = new Size(
                Screen.PrimaryScreen.WorkingArea.Size.Width,
                Screen.PrimaryScreen.WorkingArea.Size.Height - SystemInformation.MenuHeight);


        }

        /// <summary>
        /// Handle Resize event.
        /// </summary>        
        private void MainDec_Resize(object sender, EventArgs e)
        {
            maximizeWindow();
        }

        #endregion
        /// <summary>
        /// Handle closing event
        /// </summary>        
        private void MainDec_Closing(object sender, CancelEventArgs e)
        {
            // The viewable is detached from the viewer before Program.shutdown runs.
            this.viewer.Viewable = null;
			Program.shutdown();
        }

        



        /// <summary>
        /// Menuitem exit
        /// </summary>        
        private void quitItem_Click(object sender, EventArgs e)
        {
            
            // Same path as the viewer's QUIT event.
            this.Close();
        }

       
        #endregion
    }
}
