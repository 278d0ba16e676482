// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// Page.Export: draws a page into an image file (96 dots per inch, format from the extension:
// .png, .jpg/.jpeg, .gif, .bmp, .tif/.tiff; others get PNG). A plain picture: each 2-D shape is a
// box of its Width x Height around PinX/PinY with its text, each 1-D shape a line from its begin
// to its end (a glued end at the glued shape's pin). Cells whose formulas are not literals count
// as 0 (no formula evaluator).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace VisioStandIn
{
    internal static class PageImage
    {
        private const float DotsPerInch = 96;

        public static void Export(VisioPage page, string fileName)
        {
            double pageWidth = Number(page.HostPageSheet, "PageWidth", 8.5);
            double pageHeight = Number(page.HostPageSheet, "PageHeight", 11);
            int width = Math.Max(1, (int)Math.Ceiling(pageWidth * DotsPerInch));
            int height = Math.Max(1, (int)Math.Ceiling(pageHeight * DotsPerInch));
            string path = Path.GetFullPath(fileName.Replace('\\', Path.DirectorySeparatorChar));
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 9))
            {
                graphics.Clear(Color.White);
                // Only shapes whose parent is the page itself are drawn, so the members of a group
                // never appear, and every 1-D shape is drawn over every 2-D one; Visio's export
                // draws group members and keeps the page's stacking order.
                foreach (VisioShape shape in page.AllShapes().Where(s => s.Kind == SheetKind.Shape2D && s.Parent == page))
                {
                    DrawBox(graphics, font, shape, pageHeight);
                }
                foreach (VisioShape shape in page.AllShapes().Where(s => s.Kind == SheetKind.Shape1D && s.Parent == page))
                {
                    DrawLine(graphics, shape, pageHeight);
                }
                bitmap.Save(path, FormatOf(path));
            }
            HostOutput.Line("exported page " + page.Name + " to " + path);
        }

        private static void DrawBox(Graphics graphics, Font font, VisioShape shape, double pageHeight)
        {
            double w = Number(shape, "Width", 1);
            double h = Number(shape, "Height", 1);
            RectangleF box = new RectangleF(
                ToDots(Number(shape, "PinX", 0) - w / 2),
                ToDots(pageHeight - Number(shape, "PinY", 0) - h / 2),
                ToDots(w),
                ToDots(h));
            graphics.DrawRectangle(Pens.Black, box.X, box.Y, box.Width, box.Height);
            using (StringFormat centred = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                graphics.DrawString(shape.Text, font, Brushes.Black, box, centred);
            }
        }

        private static void DrawLine(Graphics graphics, VisioShape shape, double pageHeight)
        {
            PointF begin = new PointF(ToDots(Number(shape, "BeginX", 0)), ToDots(pageHeight - Number(shape, "BeginY", 0)));
            PointF end = new PointF(ToDots(Number(shape, "EndX", 0)), ToDots(pageHeight - Number(shape, "EndY", 0)));
            foreach (VisioConnect glue in shape.GluesFromHere())
            {
                VisioShape target = (VisioShape)glue.ToSheet;
                PointF pin = new PointF(ToDots(Number(target, "PinX", 0)), ToDots(pageHeight - Number(target, "PinY", 0)));
                if (glue.FromPart == VisioConnect.BeginPart)
                {
                    begin = pin;
                }
                else
                {
                    end = pin;
                }
            }
            using (Pen pen = new Pen(Color.Black, 1.5f))
            {
                // Every connector gets an arrowhead at its end here, whatever its own cells say;
                // Visio draws the arrowheads that the shape's BeginArrow and EndArrow cells ask
                // for.
                pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                graphics.DrawLine(pen, begin, end);
            }
        }

        private static double Number(VisioShape shape, string cellName, double fallback)
        {
            VisioCell cell = shape.Sheet.Find(cellName, false);
            if (cell == null || cell.StoredFormula == null)
            {
                return fallback;
            }
            return cell.ResultIU;
        }

        private static float ToDots(double inches)
        {
            return (float)(inches * DotsPerInch);
        }

        private static ImageFormat FormatOf(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg":
                    return ImageFormat.Jpeg;
                case ".gif":
                    return ImageFormat.Gif;
                case ".bmp":
                    return ImageFormat.Bmp;
                case ".tif":
                case ".tiff":
                    return ImageFormat.Tiff;
                default:
                    return ImageFormat.Png;
            }
        }
    }
}
