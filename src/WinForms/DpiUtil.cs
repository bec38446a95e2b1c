/*
 * Converts pixel values laid out for 96 DPI into pixels for the desktop's horizontal DPI. The DPI
 * is read lazily into a static cache, and every Scale overload goes through it. The Point, Size
 * and Image overloads round each coordinate through the integer overload, so they all agree with
 * it.
 */
using System;
using System.Drawing;

namespace Telvinex.UtilsManaged.WinForms
{
    /// <summary>
    /// Scales pixel values from the standard 96 DPI to the screen's DPI.
    /// </summary>
    public static class DpiUtil
    {
        private const float StandardDpi = 96f;

        /// <summary>
        /// Stays null until Dpi is first read. Later reads reuse the cached value, so a DPI change
        /// while the process runs is not picked up.
        /// </summary>
        private static float? _dpi;

        private static float Dpi
        {
            get
            {
                // Read once from the Graphics of the desktop.
                if (_dpi == null)
                {
                    using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        _dpi = g.DpiX;
                    }
                }
                return _dpi.Value;
            }
        }

        public static bool IsNonStandard
        {
            get { return Dpi != StandardDpi; }
        }

        public static int Scale(int value)
        {
            // Multiplies before dividing, then rounds with Math.Round's default
            // round-half-to-even. At 144 DPI, 40 becomes 40*144/96 = 60, and 3 becomes 4.5, which
            // rounds to 4.
            return (int)Math.Round(value * Dpi / StandardDpi);
        }

        public static Point Scale(Point point)
        {
            return new Point(Scale(point.X), Scale(point.Y));
        }

        public static Size Scale(Size size)
        {
            return new Size(Scale(size.Width), Scale(size.Height));
        }

        /// <summary>
        /// Builds a new Bitmap at the scaled size and stretches the source onto it. The source
        /// image is left untouched, and the returned bitmap belongs to the caller.
        /// </summary>
        public static Image Scale(Image image)
        {
            Bitmap bmp = new Bitmap(Scale(image.Width), Scale(image.Height));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.DrawImage(image, 0, 0, bmp.Width, bmp.Height);
            }
            return bmp;
        }
    }
}
