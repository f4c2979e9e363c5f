using System.Drawing;

namespace com.evrerio.me.client_modules.dotnet
{
    /// <summary>
    /// Picture factory of the Windows Mobile client. Pictures load as on the desktop; the GUI draws
    /// them with colorKey as the transparent colour, since the Compact Framework draws no alpha.
    /// </summary>
    public class WMPictureFactory : DotNetPictureFactory
    {
        /// <summary>
        /// Magenta, the colour that stands for transparent in the GUI's bitmaps.
        /// </summary>
        public static readonly Color colorKey = Color.FromArgb(255, 0, 255);
    }
}
