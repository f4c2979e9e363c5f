using System.Drawing;

namespace Evrerio.UI
{
    /// <summary>
    /// Bitmaps read once and shared by every screen.
    /// </summary>
    class LoadedResources
    {
        /// <summary>
        /// The banner at the top of each screen.
        /// </summary>
        public static readonly Bitmap BMP_HEADER = Evrerio.Properties.Resources.header;
    }
}
