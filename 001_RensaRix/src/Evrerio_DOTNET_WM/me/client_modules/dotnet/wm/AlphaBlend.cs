using System.Drawing;

namespace Evrerio_DOTNET_WM.wm.com.evrerio.me.client_modules.dotnet.wm
{
    /// <summary>
    /// Semi-transparent drawing through the system's alpha blend. It takes the Graphics and the
    /// source image rather than device contexts: a GDI+ Graphics gives no Win32 device context
    /// under Mono.
    /// </summary>
    public static class AlphaBlend
    {
        public const byte AC_SRC_ALPHA = 1;

        /// <summary>
        /// Blends the source rectangle of src, stretched, onto the destination rectangle of dest.
        /// </summary>
        public static void Draw(Graphics dest, int x, int y, int w, int h, Image src, int sx, int sy, int sw, int sh, BlendFunction bf)
        {
            global::StandIns.Coredll.AlphaBlend(dest, new Rectangle(x, y, w, h), src, new Rectangle(sx, sy, sw, sh), bf.SourceConstantAlpha, bf.AlphaFormat == AC_SRC_ALPHA);
        }
    }
}
