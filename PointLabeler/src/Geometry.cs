/*
 * Plain double-valued point and axis-parallel rectangle types; createIntersection fills a fresh
 * rectangle through the static intersect.
 */
using System;

namespace PointLabeler
{
    public class Point2D
    {
        public double x, y;

        public Point2D(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// An axis-parallel rectangle from its smallest corner (x, y); an empty intersection has a
    /// negative width or height.
    /// </summary>
    public class Rectangle2D
    {
        public double x, y, width, height;

        public Rectangle2D() { }

        public Rectangle2D(double x, double y, double width, double height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public double getWidth() { return width; }
        public double getHeight() { return height; }

        public bool contains(Point2D p)
        {
            // The test is half-open: left and top edges count as inside, right and bottom edges do
            // not, so a box of width 0 contains no point.
            return p.x >= x && p.y >= y && p.x < x + width && p.y < y + height;
        }

        public Rectangle2D createIntersection(Rectangle2D r)
        {
            Rectangle2D dest = new Rectangle2D();
            intersect(this, r, dest);
            return dest;
        }

        public static void intersect(Rectangle2D a, Rectangle2D b, Rectangle2D dest)
        {
            double x1 = Math.Max(a.x, b.x), y1 = Math.Max(a.y, b.y);
            // For (0,0,4,4) and (2,1,4,4): x1=2, y1=1, width=min(4,6)-2=2, height=min(4,5)-1=3.
            // Disjoint boxes (0,0,1,1) and (3,0,1,1) give width 1-3=-2.
            dest.width = Math.Min(a.x + a.width, b.x + b.width) - x1;
            dest.height = Math.Min(a.y + a.height, b.y + b.height) - y1;
            dest.x = x1;
            dest.y = y1;
        }
    }
}
