using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenvoNia.Forms
{
    [ComVisible(true)]
    public class RoundedRectangle
    {
        #region Enumerations
        /// <summary>
        /// Values determining which corner will be rounded
        /// </summary>
        public enum CornerFlags
        {
            None2 = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = TopLeft | TopRight | BottomLeft | BottomRight
        }
        #endregion Enumerations

        #region Methods
        /// <summary>
        /// Creates a round cornered rectangle path from given parameters
        /// </summary>
        public static GraphicsPath Create(int x, int y, int width, int height, int radius, CornerFlags corners)
        {
            int xw = x + width;
            int yh = y + height;
            int xwr = xw - radius;
            int yhr = yh - radius;
            int xr = x + radius;
            int yr = y + radius;
            int r2 = radius * 2;
            int xwr2 = xw - r2;
            int yhr2 = yh - r2;

            GraphicsPath p = new GraphicsPath();
            p.StartFigure();

            if ((CornerFlags.TopLeft & corners) == CornerFlags.TopLeft)
                p.AddArc(x, y, r2, r2, 180, 90);
            else
            {
                p.AddLine(x, yr, x, y);
                p.AddLine(x, y, xr, y);
            }

            p.AddLine(xr, y, xwr, y);

            if ((CornerFlags.TopRight & corners) == CornerFlags.TopRight)
                p.AddArc(xwr2, y, r2, r2, 270, 90);
            else
            {
                p.AddLine(xwr, y, xw, y);
                p.AddLine(xw, y, xw, yr);
            }

            p.AddLine(xw, yr, xw, yhr);

            if ((CornerFlags.BottomRight & corners) == CornerFlags.BottomRight)
                p.AddArc(xwr2, yhr2, r2, r2, 0, 90);
            else
            {
                p.AddLine(xw, yhr, xw, yh);
                p.AddLine(xw, yh, xwr, yh);
            }

            p.AddLine(xwr, yh, xr, yh);

            if ((CornerFlags.BottomLeft & corners) == CornerFlags.BottomLeft)
                p.AddArc(x, yhr2, r2, r2, 90, 90);
            else
            {
                p.AddLine(xr, yh, x, yh);
                p.AddLine(x, yh, x, yhr);
            }

            p.AddLine(x, yhr, x, yr);

            p.CloseFigure();

            return p;
        }

        /// <summary>
        /// Creates a round cornered rectangle path from given parameters
        /// </summary>
        public static GraphicsPath Create(Rectangle rect, int radius, CornerFlags corners)
        {
            return RoundedRectangle.Create(rect.X, rect.Y, rect.Width, rect.Height, radius, corners);
        }

        /// <summary>
        /// Creates a round cornered rectangle path from given parameters
        /// </summary>
        public static GraphicsPath Create(int x, int y, int width, int height, int radius)
        {
            return RoundedRectangle.Create(x, y, width, height, radius, RoundedRectangle.CornerFlags.All);
        }

        /// <summary>
        /// Creates a round cornered rectangle path from given parameters
        /// </summary>
        public static GraphicsPath Create(Rectangle rect, int radius)
        {
            return RoundedRectangle.Create(rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        /// <summary>
        /// Creates a round cornered rectangle path from given parameters
        /// </summary>
        public static GraphicsPath Create(int x, int y, int width, int height)
        {
            return RoundedRectangle.Create(x, y, width, height, 15);
        }

        /// <summary>
        /// Creates a round cornered rectangle path from given parameters
        /// </summary>
        public static GraphicsPath Create(Rectangle rect)
        {
            return RoundedRectangle.Create(rect.X, rect.Y, rect.Width, rect.Height);
        }
        #endregion Methods
    }
}
