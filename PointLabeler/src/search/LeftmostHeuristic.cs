using System;
using System.Collections.Generic;

namespace PointLabeler.search
{
    /// <summary>
    /// Greedy sweep from left to right in the sliding model: again and again the placement whose
    /// right edge lies furthest left (ties: the lower one) is taken, and the places of the other
    /// labels that its box overlaps are dropped. Placed labels never overlap.
    /// </summary>
    public class LeftmostHeuristic : SearchThread
    {
        /// <summary>
        /// The places of one label's box corner from a to b: along x at y = fix when horizontal,
        /// else along y at x = fix.
        /// </summary>
        private class Segment
        {
            public Label label;
            public bool horizontal;
            public double fix, a, b;

            public Segment(Label label, bool horizontal, double fix, double a, double b)
            {
                this.label = label;
                this.horizontal = horizontal;
                this.fix = fix;
                this.a = a;
                this.b = b;
            }

            public double right() { return (horizontal ? a : fix) + label.getWidth(); }
            public double bottom() { return horizontal ? fix : a; }
        }

        private List<Segment> segments = null;

        public LeftmostHeuristic()
        {
            name = "leftmost heuristic";
        }

        protected override void precompute()
        {
            PFLPApp.solution = new Solution(PFLPApp.instance, false);
            segments = new List<Segment>();
            List<Rectangle2D> fixedBoxes = new List<Rectangle2D>();
            foreach (Label l in PFLPApp.solution.getLabels())
            {
                l.setUnplacable(true);
                if (l.isFixed())
                {
                    fixedBoxes.Add(l.getRectangle());
                    continue;
                }
                double x = l.getNode().getX(), y = l.getNode().getY(), w = l.getWidth(), h = l.getHeight();
                segments.Add(new Segment(l, true, y, x - w, x));
                segments.Add(new Segment(l, true, y - h, x - w, x));
                segments.Add(new Segment(l, false, x - w, y - h, y));
                segments.Add(new Segment(l, false, x, y - h, y));
            }
            foreach (Rectangle2D r in fixedBoxes) cut(r);
        }

        protected override bool iterate()
        {
            if (segments.Count == 0) return true;
            Segment best = segments[0];
            foreach (Segment s in segments)
            {
                if (s.right() < best.right() || (s.right() == best.right() && s.bottom() < best.bottom()))
                    best = s;
            }
            Label l = best.label;
            l.moveTo(l.getNode().getX() - (best.horizontal ? best.a : best.fix),
                     l.getNode().getY() - (best.horizontal ? best.fix : best.a));
            l.setUnplacable(false);
            segments.RemoveAll(s => s.label == l);
            cut(l.getRectangle());
            return segments.Count == 0;
        }

        /// <summary>
        /// Shortens every segment to the places whose box does not overlap r.
        /// </summary>
        private void cut(Rectangle2D r)
        {
            List<Segment> left = new List<Segment>();
            foreach (Segment s in segments)
            {
                double w = s.label.getWidth(), h = s.label.getHeight();
                bool meets = s.horizontal ? (s.fix < r.y + r.height && r.y < s.fix + h)
                                          : (s.fix < r.x + r.width && r.x < s.fix + w);
                if (!meets)
                {
                    left.Add(s);
                    continue;
                }
                // Boxes whose corner lies strictly between lo and hi overlap r.
                double lo = s.horizontal ? r.x - w : r.y - h;
                double hi = s.horizontal ? r.x + r.width : r.y + r.height;
                if (s.a <= Math.Min(s.b, lo)) left.Add(new Segment(s.label, s.horizontal, s.fix, s.a, Math.Min(s.b, lo)));
                if (Math.Max(s.a, hi) <= s.b) left.Add(new Segment(s.label, s.horizontal, s.fix, Math.Max(s.a, hi), s.b));
            }
            segments = left;
        }
    }
}
