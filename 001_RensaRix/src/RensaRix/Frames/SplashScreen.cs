/*
 * Shows a small centred panel with a cycling progress bar and a message while the program waits.
 * The timer starts on the first paint and steps the bar until Stop is called. The layout is
 * designed at 96 DPI and scaled to the device.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evrerio;

namespace RensaRix.Frames
{
    public class SplashScreen : Panel
    {
        #region Attributs
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label messageText;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Timer progessTimer;

        #region Methodes

        private void progessTimer_Tick(object sender, EventArgs e)
        {
            // With Maximum 10 the value runs 0 to 9 and wraps to 0, so the bar never shows full.
            this.progressBar1.Value = (this.progressBar1.Value + 1) % this.progressBar1.Maximum;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.messageText = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.progessTimer = new System.Windows.Forms.Timer();
            this.SuspendLayout();

            this.messageText.BackColor = Color.Black;
            this.messageText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.messageText.ForeColor = Color.WhiteSmoke;
            this.messageText.Location = new System.Drawing.Point(0, 23);
            this.messageText.Name = "messageText";
            this.messageText.Size = new System.Drawing.Size(184, 46);
            this.messageText.Text = "Please Wait ...";
            this.messageText.TextAlign = ContentAlignment.TopCenter;
            this.progressBar1.Dock = DockStyle.Top;
            this.progressBar1.Location = new System.Drawing.Point(0, 0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(184, 20);
            this.progessTimer.Tick += new EventHandler(progessTimer_Tick);
            
            this.AutoScroll = true;
            this.BackColor = Color.DimGray;
            this.ClientSize = new Size(184, 80);

            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.messageText);

            this.ResumeLayout(false);
        }


        public SplashScreen()
        {
            this.InitializeComponent();


            
            System.Drawing.Rectangle rect = Screen.PrimaryScreen.WorkingArea;
            float ratio = UI.Sizes.DPI / 96f;
            // At 192 DPI the ratio is 2, which turns the 184 by 80 design into 368 by 160 before
            // centring.
            this.Scale(new SizeF(ratio, ratio));

            // Centres the panel using its scaled size.
            this.Location = new Point((int)((rect.Width - this.Width) / 2f), (int) ((rect.Height - this.Height) / 2f)); 

            this.progressBar1.Maximum = 10;
            this.progressBar1.Minimum = 0;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Starting the timer here means the bar moves only once the panel is actually drawn.
            if (!progessTimer.Enabled)
            {
                progessTimer.Enabled = true;
            } 
            base.OnPaint(e);
        }

        public void Stop()
        {
            this.progessTimer.Enabled = false;
        }

        public string Message
        {
            set
            {
                this.messageText.Text = value;
            }
        }

        
        #endregion

        #region GUI Event Handlers



        private void cancelMenuItem_Click(object sender, EventArgs e)
        {
            Program.shutdown();
        }

        #endregion

        
    }
}
