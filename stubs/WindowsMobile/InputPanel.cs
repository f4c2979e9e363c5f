// Stands in for Microsoft.WindowsCE.Forms.InputPanel, the soft input panel (on-screen keyboard) of
// a Pocket PC. There is no such panel here and typing goes through the real keyboard: the stand-in
// keeps the shown/hidden state, raises EnabledChanged on a change and reports the strip at the
// bottom of the screen the panel would cover.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        /// <summary>
        /// Height of the panel on a 96 dpi Pocket PC screen.
        /// </summary>
        private const int HEIGHT = 80;

        private bool enabled;

        public event EventHandler EnabledChanged;

        /// <summary>
        /// True while the panel is shown.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;
                enabled = value;
                if (EnabledChanged != null)
                    EnabledChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Screen area of the panel.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                Rectangle wa = Screen.PrimaryScreen.WorkingArea;
                return new Rectangle(wa.Left, wa.Bottom - HEIGHT, wa.Width, HEIGHT);
            }
        }
    }
}
