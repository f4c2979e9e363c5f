// Stands in for the Windows CE system calls (coredll) the program's Windows Mobile layer makes:
// starting a program, an alpha blend, the platform type.
// - CreateProcess starts the program with System.Diagnostics.Process when it exists here (a path,
//   or a name found on PATH); otherwise it writes what it was asked to the console and the
//   stand-ins' log file (/tmp/wm-phone.log, see PhoneLog).
// - AlphaBlend is a GDI+ draw through a ColorMatrix alpha.
// - GetPlatformType answers as a touch-screen Pocket PC does.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace StandIns
{
    public static class Coredll
    {
        /// <summary>
        /// Starts image with the arguments cmdLine; false when it cannot be started.
        /// </summary>
        public static bool CreateProcess(string image, string cmdLine)
        {
            string path = findProgram(image);
            if (path == null)
            {
                PhoneLog.Write("start \"" + image + "\" " + cmdLine + ": no such program here, not started");
                return false;
            }
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(path, cmdLine);
                psi.UseShellExecute = false;
                Process.Start(psi);
                return true;
            }
            catch (Exception e)
            {
                PhoneLog.Write("start \"" + path + "\" " + cmdLine + " failed: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Draws srcRect of src stretched onto destRect of dest at the opacity constantAlpha
        /// (0..255). With sourceAlpha the source's own alpha is multiplied in; without it the source
        /// counts as opaque (Win32 AlphaBlend with AlphaFormat 0).
        /// </summary>
        public static void AlphaBlend(Graphics dest, Rectangle destRect, Image src, Rectangle srcRect, byte constantAlpha, bool sourceAlpha)
        {
            ColorMatrix cm = new ColorMatrix();
            float a = constantAlpha / 255f;
            if (sourceAlpha)
            {
                cm.Matrix33 = a;
            }
            else
            {
                cm.Matrix33 = 0f;
                cm.Matrix43 = a;
            }
            // A stretch samples around the source rectangle, and libgdiplus reads transparency
            // there, which fades the edges. The source is drawn from a copy with its edge pixels
            // repeated around it instead.
            int w = srcRect.Width, h = srcRect.Height;
            using (Bitmap pad = new Bitmap(w + 2, h + 2))
            using (ImageAttributes ia = new ImageAttributes())
            {
                using (Graphics g = Graphics.FromImage(pad))
                {
                    g.CompositingMode = CompositingMode.SourceCopy;
                    // The centre copy comes last, over the parts the shifted copies put inside.
                    for (int i = 0; i < 9; i++)
                    {
                        int d = (i + 5) % 9;
                        g.DrawImage(src, new Rectangle(d % 3, d / 3, w, h), srcRect, GraphicsUnit.Pixel);
                    }
                }
                ia.SetColorMatrix(cm);
                dest.DrawImage(pad, destRect, 1, 1, w, h, GraphicsUnit.Pixel, ia);
            }
        }

        /// <summary>
        /// The platform type (SystemParametersInfo SPI_GETPLATFORMTYPE): "PocketPC" or "SmartPhone".
        /// </summary>
        public static string GetPlatformType()
        {
            return "PocketPC";
        }

        private static string findProgram(string image)
        {
            if (image.IndexOf(Path.DirectorySeparatorChar) >= 0)
                return File.Exists(image) ? image : null;
            string paths = Environment.GetEnvironmentVariable("PATH") ?? "";
            foreach (string dir in paths.Split(Path.PathSeparator))
            {
                if (dir.Length == 0)
                    continue;
                string p = Path.Combine(dir, image);
                if (File.Exists(p))
                    return p;
            }
            return null;
        }
    }
}
