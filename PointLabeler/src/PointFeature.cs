using System;

namespace PointLabeler
{
    /// <summary>
    /// A point to label: its position, priority, text and the size of its label box in map units,
    /// with the font the box was measured in.
    /// </summary>
    public class PointFeature
    {
        private double x, y, width, height, size;
        private int priority;
        private String text, font;

        public PointFeature(double x, double y, int priority, String text, double width, double height, String font, double size)
        {
            this.x = x;
            this.y = y;
            this.priority = priority;
            this.text = text;
            this.width = width;
            this.height = height;
            this.font = font;
            this.size = size;
        }

        public double getX() { return x; }
        public double getY() { return y; }
        public String getText() { return text; }
        public double getWidth() { return width; }
        public double getHeight() { return height; }
        public String getFont() { return font; }
        public double getSize() { return size; }
        public int getPriority() { return priority; }

        /// <summary>
        /// Priority 1 is normal; -1 marks a label that may not move.
        /// </summary>
        public void setPriority(int p) { priority = p; }

        /// <summary>
        /// A new font size comes with the box measured at that size.
        /// </summary>
        public void setSize(double size, double width, double height)
        {
            this.size = size;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// True when the labels of both points could meet wherever they sit around their points.
        /// </summary>
        public bool canIntersect(PointFeature other)
        {
            return Math.Abs(x - other.x) <= width + other.width && Math.Abs(y - other.y) <= height + other.height;
        }
    }
}
