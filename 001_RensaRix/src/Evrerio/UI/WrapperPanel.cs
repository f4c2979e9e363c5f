using System.Windows.Forms;

namespace Evrerio.UI
{
    class WrapperPanel : Control
    {
        /// <summary>
        /// Left empty so the background is never erased before painting.
        /// </summary>
        protected override void OnPaintBackground (System.Windows.Forms.PaintEventArgs e)
        {
        }
    }
}
