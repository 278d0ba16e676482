// The add-in's own ActiveXHosts.ImageResources2 (missing from the tree), written from its caller FileDownload.
// The image file is not in the tree: the image is drawn in code.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ActiveXHosts
{
    /// <summary>
    /// Image resources of the file download control: the download icon, drawn once and then shared.
    /// </summary>
    public static class ImageResources2
    {
        private static readonly Lazy<Bitmap> _download = new Lazy<Bitmap>(DrawDownloadIcon);

        /// <summary>
        /// Icon of a file being downloaded.
        /// </summary>
        public static Bitmap b()
        {
            return _download.Value;
        }

        /// <summary>
        /// Draws a green arrow pointing down onto a grey tray.
        /// </summary>
        private static Bitmap DrawDownloadIcon()
        {
            Bitmap bitmap = new Bitmap(32, 32);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Brush arrow = new SolidBrush(Color.FromArgb(16, 124, 16)))
            using (Brush tray = new SolidBrush(Color.FromArgb(120, 120, 120)))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.Clear(Color.Transparent);
                graphics.FillRectangle(arrow, 13, 3, 6, 13);
                graphics.FillPolygon(arrow, new[] { new Point(6, 15), new Point(26, 15), new Point(16, 25) });
                graphics.FillRectangle(tray, 4, 27, 24, 3);
            }
            return bitmap;
        }
    }
}
