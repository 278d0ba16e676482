// The add-in's own Resources3 of the comment thread forms (missing from the tree), written from its caller
// AbstractCommentThreadForm. The image files are not in the tree: the images are drawn in code.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenvoNia.Forms
{
    /// <summary>
    /// Image resources of the comment thread forms: the close button, plain and under the mouse, each
    /// drawn once and then shared.
    /// </summary>
    public static class Resources3
    {
        private static readonly Lazy<Bitmap> _close = new Lazy<Bitmap>(() => DrawClose(Color.FromArgb(245, 245, 245), Color.FromArgb(110, 110, 110)));
        private static readonly Lazy<Bitmap> _closeHover = new Lazy<Bitmap>(() => DrawClose(Color.FromArgb(232, 17, 35), Color.White));

        /// <summary>
        /// Close button image.
        /// </summary>
        public static Bitmap Image06()
        {
            return _close.Value;
        }

        /// <summary>
        /// Close button image while the mouse is over it.
        /// </summary>
        public static Bitmap Image07()
        {
            return _closeHover.Value;
        }

        /// <summary>
        /// Draws a cross on a background, the size of the close label (35 x 19).
        /// </summary>
        private static Bitmap DrawClose(Color background, Color cross)
        {
            Bitmap bitmap = new Bitmap(35, 19);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(cross, 2))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.Clear(background);
                graphics.DrawLine(pen, 13, 5, 22, 14);
                graphics.DrawLine(pen, 22, 5, 13, 14);
            }
            return bitmap;
        }
    }
}
