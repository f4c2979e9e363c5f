using System.Windows.Forms;

namespace Evrerio.UI
{
    class WrapperPanel : Control
    {
        protected override bool IsInputKey(System.Windows.Forms.Keys keyData) { return true; } // the CF hands every key to KeyDown; the desktop keeps the arrow keys for moving the focus unless the control asks for them

        /// <summary>
        /// Left empty so the background is never erased before painting.
        /// </summary>
        protected override void OnPaintBackground (System.Windows.Forms.PaintEventArgs e)
        {
        }
    }
}
