/*
 * Holds a mutable box as x, y, width and height doubles with no checks, so negative or NaN sizes
 * are stored as given.
 */
namespace ZenvoNia.Models
{
    /// <summary>
    /// All four values must be given to the constructor, and each property reads or writes its
    /// field directly.
    /// </summary>
    public class Rectangle
    {
        private double x, y, width, height;

        public Rectangle(double x, double y, double width, double height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public double X
        {
            get { return x; }
            set { x = value; }
        }

        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        public double Height
        {
            get { return height; }
            set { height = value; }
        }
    }
}
