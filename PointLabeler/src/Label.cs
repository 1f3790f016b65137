using System;

namespace PointLabeler
{
    /// <summary>
    /// The label of one point. Its box corner is the point less the two offsets, 0 &lt;= h &lt;= width
    /// and 0 &lt;= v &lt;= height, in map units with y growing upward. A label of priority -1 keeps
    /// the place it was created at: centred on its point, where an unmoved Manifold label sits.
    /// </summary>
    public class Label
    {
        public const int TOPLEFT = 1;
        public const int TOPRIGHT = 2;
        public const int BOTTOMLEFT = 3;
        public const int BOTTOMRIGHT = 4;

        private PointFeature node;
        private int index;
        private double offset_h, offset_v;
        private bool unplacable = false;
        private Vector neighbours = new Vector();

        public Label(PointFeature node, int index)
        {
            this.node = node;
            this.index = index;
            offset_h = node.getWidth() / 2;
            offset_v = node.getHeight() / 2;
        }

        /// <summary>
        /// Copies position and state; the copy has no neighbours of its own.
        /// </summary>
        public Label(Label l)
        {
            node = l.node;
            index = l.index;
            offset_h = l.offset_h;
            offset_v = l.offset_v;
            unplacable = l.unplacable;
        }

        public PointFeature getNode() { return node; }
        public int getIndex() { return index; }
        public double getWidth() { return node.getWidth(); }
        public double getHeight() { return node.getHeight(); }
        public double getOffsetHorizontal() { return offset_h; }
        public double getOffsetVertical() { return offset_v; }
        public bool getUnplacable() { return unplacable; }

        /// <summary>
        /// A label of priority -1 may not move.
        /// </summary>
        public bool isFixed() { return node.getPriority() == -1; }

        public void setUnplacable(bool u)
        {
            if (!isFixed()) unplacable = u;
        }

        public void moveTo(double h, double v)
        {
            if (isFixed()) return;
            offset_h = h;
            offset_v = v;
        }

        public void moveTo(int position)
        {
            moveTo((position == TOPLEFT || position == BOTTOMLEFT) ? getWidth() : 0,
                   (position == BOTTOMLEFT || position == BOTTOMRIGHT) ? getHeight() : 0);
        }

        public bool isTopLeft() { return offset_h == getWidth() && offset_v == 0; }
        public bool isTopRight() { return offset_h == 0 && offset_v == 0; }
        public bool isBottomLeft() { return offset_h == getWidth() && offset_v == getHeight(); }
        public bool isBottomRight() { return offset_h == 0 && offset_v == getHeight(); }

        public Point2D getTopleft()
        {
            return new Point2D(node.getX() - offset_h, node.getY() - offset_v);
        }

        public Rectangle2D getRectangle()
        {
            Point2D p = getTopleft();
            return new Rectangle2D(p.x, p.y, getWidth(), getHeight());
        }

        /// <summary>
        /// Boxes that only touch do not intersect; a rounding error of the offsets is touching.
        /// </summary>
        public bool doesIntersect(Label other)
        {
            Rectangle2D inter = getRectangle().createIntersection(other.getRectangle());
            return inter.getWidth() > 1e-9 * getWidth() && inter.getHeight() > 1e-9 * getHeight();
        }

        public bool isOverlapping()
        {
            if (unplacable) return false;
            foreach (Label n in neighbours)
            {
                if (!n.getUnplacable() && doesIntersect(n)) return true;
            }
            return false;
        }

        public Vector getNeighbours() { return neighbours; }
        public void addNeighbour(Label l) { neighbours.add(l); }
        public bool hasNeighbours() { return !neighbours.isEmpty(); }

        public void findInitialPlacement()
        {
            moveTo(PFLPApp.random_generator.Next(4) + 1);
        }
    }
}
