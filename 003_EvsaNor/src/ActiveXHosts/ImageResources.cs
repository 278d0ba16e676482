// The add-in's own ActiveXHosts.ImageResources (missing from the tree), written from its callers
// (AcceleratorsWrapper, ProgressForm, CustomPropertiesManager, VisioGarlatorServiceClient).
// The resource files themselves are not in the tree: the images are drawn in code and the text
// resources hold the least that their callers can work with (see the members).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ActiveXHosts
{
    /// <summary>
    /// Image and text resources of the add-in: the drag icons of the accelerators (an enabled and a
    /// disabled icon per accelerator type), the icon of the progress form, the tables of the custom
    /// property lists (CSV) and the style sheet that formats a posted drawing (XSLT). Each image is
    /// drawn once and then shared.
    /// </summary>
    public static class ImageResources
    {
        private const int IconSize = 32;

        private static readonly Color DisabledColor = Color.FromArgb(200, 200, 200);

        private static readonly Lazy<Bitmap> _image25 = new Lazy<Bitmap>(() => DrawIcon(Color.FromArgb(0, 114, 198), false));
        private static readonly Lazy<Bitmap> _image26 = new Lazy<Bitmap>(() => DrawIcon(Color.FromArgb(0, 114, 198), true));
        private static readonly Lazy<Bitmap> _image27 = new Lazy<Bitmap>(() => DrawIcon(Color.FromArgb(216, 59, 1), false));
        private static readonly Lazy<Bitmap> _image28 = new Lazy<Bitmap>(() => DrawIcon(Color.FromArgb(216, 59, 1), true));
        private static readonly Lazy<Bitmap> _image29 = new Lazy<Bitmap>(() => DrawIcon(Color.FromArgb(92, 45, 145), false));
        private static readonly Lazy<Bitmap> _image30 = new Lazy<Bitmap>(() => DrawIcon(Color.FromArgb(92, 45, 145), true));
        private static readonly Lazy<Bitmap> _image45 = new Lazy<Bitmap>(DrawProgressIcon);
        private static readonly Lazy<Bitmap> _image46 = new Lazy<Bitmap>(() => DrawIcon(Color.FromArgb(16, 124, 16), false));
        private static readonly Lazy<Bitmap> _image47 = new Lazy<Bitmap>(() => DrawIcon(Color.FromArgb(16, 124, 16), true));
        private static readonly Lazy<Bitmap> _image72 = new Lazy<Bitmap>(() => DrawIcon(Color.FromArgb(255, 185, 0), false));
        private static readonly Lazy<Bitmap> _image73 = new Lazy<Bitmap>(() => DrawIcon(Color.FromArgb(255, 185, 0), true));

        /// <summary>
        /// Drag icon of a standards accelerator.
        /// </summary>
        public static Bitmap Image25()
        {
            return _image25.Value;
        }

        /// <summary>
        /// Disabled drag icon of a standards accelerator.
        /// </summary>
        public static Bitmap Image26()
        {
            return _image26.Value;
        }

        /// <summary>
        /// Drag icon of a controls accelerator.
        /// </summary>
        public static Bitmap Image27()
        {
            return _image27.Value;
        }

        /// <summary>
        /// Disabled drag icon of a controls accelerator.
        /// </summary>
        public static Bitmap Image28()
        {
            return _image28.Value;
        }

        /// <summary>
        /// Drag icon of a metadata accelerator.
        /// </summary>
        public static Bitmap Image29()
        {
            return _image29.Value;
        }

        /// <summary>
        /// Disabled drag icon of a metadata accelerator.
        /// </summary>
        public static Bitmap Image30()
        {
            return _image30.Value;
        }

        /// <summary>
        /// Icon of the progress form.
        /// </summary>
        public static Bitmap Image45()
        {
            return _image45.Value;
        }

        /// <summary>
        /// Drag icon of a category accelerator.
        /// </summary>
        public static Bitmap Image46()
        {
            return _image46.Value;
        }

        /// <summary>
        /// Disabled drag icon of a category accelerator.
        /// </summary>
        public static Bitmap Image47()
        {
            return _image47.Value;
        }

        /// <summary>
        /// Drag icon of a scope accelerator.
        /// </summary>
        public static Bitmap Image72()
        {
            return _image72.Value;
        }

        /// <summary>
        /// Disabled drag icon of a scope accelerator.
        /// </summary>
        public static Bitmap Image73()
        {
            return _image73.Value;
        }

        /// <summary>
        /// Table (CSV with a header row) of the technology, hardware and environment lists. The list
        /// content is not in the tree: the table has its header and no rows.
        /// </summary>
        public static string String01()
        {
            return "Name\r\n";
        }

        /// <summary>
        /// Table (CSV with a header row) of the application and application service lists; a header and no rows.
        /// </summary>
        public static string String02()
        {
            return "Name\r\n";
        }

        /// <summary>
        /// Table (CSV with a header row) of the manufacturer list; a header and no rows.
        /// </summary>
        public static string String03()
        {
            return "Name\r\n";
        }

        /// <summary>
        /// Style sheet (XSLT) applied to a drawing before it is posted when the user asks for auto format.
        /// The add-in's own sheet is not in the tree: this one copies the drawing unchanged.
        /// </summary>
        public static string String04()
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">"
                + "<xsl:template match=\"@*|node()\">"
                + "<xsl:copy><xsl:apply-templates select=\"@*|node()\"/></xsl:copy>"
                + "</xsl:template>"
                + "</xsl:stylesheet>";
        }

        /// <summary>
        /// Table (CSV with a header row) of the vendor and software lists; a header and no rows.
        /// </summary>
        public static string String05()
        {
            return "Name\r\n";
        }

        /// <summary>
        /// Draws an accelerator drag icon: a rounded tile in the accelerator's colour (grey when
        /// disabled) holding a white sheet.
        /// </summary>
        private static Bitmap DrawIcon(Color color, bool disabled)
        {
            Color fill = disabled ? DisabledColor : color;
            Bitmap bitmap = new Bitmap(IconSize, IconSize);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (GraphicsPath tile = RoundedRectangle(new Rectangle(1, 1, IconSize - 3, IconSize - 3), 6))
            using (Brush tileBrush = new SolidBrush(fill))
            using (Pen border = new Pen(Color.FromArgb(fill.R * 2 / 3, fill.G * 2 / 3, fill.B * 2 / 3)))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.Clear(Color.Transparent);
                graphics.FillPath(tileBrush, tile);
                graphics.DrawPath(border, tile);
                graphics.FillRectangle(Brushes.White, 9, 7, 14, 18);
                using (Pen line = new Pen(fill, 2))
                {
                    graphics.DrawLine(line, 12, 12, 20, 12);
                    graphics.DrawLine(line, 12, 16, 20, 16);
                    graphics.DrawLine(line, 12, 20, 17, 20);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Draws the progress icon: a blue circle with a white clock hand.
        /// </summary>
        private static Bitmap DrawProgressIcon()
        {
            Bitmap bitmap = new Bitmap(IconSize, IconSize);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Brush circle = new SolidBrush(Color.FromArgb(0, 114, 198)))
            using (Pen hand = new Pen(Color.White, 3))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.Clear(Color.Transparent);
                graphics.FillEllipse(circle, 2, 2, IconSize - 5, IconSize - 5);
                graphics.DrawLine(hand, 16, 16, 16, 8);
                graphics.DrawLine(hand, 16, 16, 22, 19);
            }
            return bitmap;
        }

        private static GraphicsPath RoundedRectangle(Rectangle bounds, int radius)
        {
            int diameter = radius * 2;
            GraphicsPath path = new GraphicsPath();
            path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
            path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
            path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0, 90);
            path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
