using System;
using System.Collections.Generic;
using System.Linq;

namespace PointLabeler.search
{
    /// <summary>
    /// Force directed labeling in the sliding model: a label sits anywhere on the boundary of its
    /// point's box. Its neighbours' labels and points repel it; an obstructed label slides along
    /// its edge to where that force vanishes or jumps to another corner or edge middle, under
    /// simulated annealing.
    /// </summary>
    public class ForceDirectedLabeling : SearchThread
    {
        private static int MOVES_PER_LABEL = 30;
        private static int MAX_STAGES = 100;
        /// <summary>
        /// Sample positions per edge; a power of two keeps corners and middles exact.
        /// </summary>
        private static int STEPS = 16;
        private static double OVERLAP = 10;
        private static double EPSILON = 0.001;
        private static double[] JUMP_H = { 0, 0.5, 1, 1, 1, 0.5, 0, 0 };
        private static double[] JUMP_V = { 0, 0, 0, 0.5, 1, 1, 1, 0.5 };

        private Label[] labels = null;
        private HashSet<Label> obstructedLabels;
        private double temperature, cooling;
        private int moves, stages;
        private bool changed;

        public ForceDirectedLabeling()
        {
            name = "force directed labeling";
        }

        protected override void precompute()
        {
            PFLPApp.solution = new Solution(PFLPApp.instance);
            labels = PFLPApp.solution.getLabels();
            obstructedLabels = new HashSet<Label>(labels);

            double sum = 0;
            int count = 0;
            foreach (Label l in labels)
            {
                foreach (Label n in l.getNeighbours())
                {
                    if (n.getIndex() <= l.getIndex() || !l.doesIntersect(n)) continue;
                    sum += repulsion(l.getRectangle(), n.getRectangle());
                    count++;
                }
            }
            // A move worsening by half an average overlap is first kept with probability 0.3;
            // T falls below 1 after 15 stages.
            double overlap = count > 0 ? sum / count : OVERLAP;
            temperature = -(overlap / 2) / Math.Log(0.3);
            cooling = Math.Min(0.9, Math.Pow(1 / temperature, 1.0 / 15));
            moves = stages = 0;
            changed = false;
        }

        /// <summary>
        /// The repulsion between two boxes (a point is a box of size 0): it grows as they come
        /// closer and is far larger while they overlap.
        /// </summary>
        private static double repulsion(Rectangle2D r, Rectangle2D q)
        {
            double dx = Math.Max(q.x - r.x - r.width, r.x - q.x - q.width) / (r.width + q.width);
            double dy = Math.Max(q.y - r.y - r.height, r.y - q.y - q.height) / (r.height + q.height);
            if (dx < 0 && dy < 0) return OVERLAP * (1 + 4 * dx * dy);
            double g = 1 + 4 * (Math.Max(dx, 0) + Math.Max(dy, 0));
            return 1 / (g * g);
        }

        /// <summary>
        /// The force on label l at offsets h, v.
        /// </summary>
        private static double force(Label l, double h, double v)
        {
            PointFeature f = l.getNode();
            Rectangle2D r = new Rectangle2D(f.getX() - h, f.getY() - v, l.getWidth(), l.getHeight());
            double sum = 0;
            foreach (Label n in l.getNeighbours())
            {
                sum += repulsion(r, new Rectangle2D(n.getNode().getX(), n.getNode().getY(), 0, 0));
                if (!n.getUnplacable()) sum += repulsion(r, n.getRectangle());
            }
            return sum;
        }

        /// <summary>
        /// The place on l's edges where the force is lowest, as { h, v, force }.
        /// </summary>
        private static double[] bestSlide(Label l)
        {
            double w = l.getWidth(), h = l.getHeight();
            double oh = l.getOffsetHorizontal(), ov = l.getOffsetVertical();
            double[] best = { oh, ov, force(l, oh, ov) };
            for (int k = 0; k <= STEPS; k++)
            {
                double[][] places = { new[] { oh, h * k / STEPS }, new[] { w * k / STEPS, ov } };
                for (int edge = 0; edge < 2; edge++)
                {
                    if ((edge == 0 ? (oh != 0 && oh != w) : (ov != 0 && ov != h))) continue;
                    double e = force(l, places[edge][0], places[edge][1]);
                    if (e < best[2]) best = new[] { places[edge][0], places[edge][1], e };
                }
            }
            return best;
        }

        protected override bool iterate()
        {
            for (int count = 0; count < labels.Length; count++)
            {
                // An obstructed label overlaps, or its force would slide it.
                Label l;
                double current;
                double[] next;
                while (true)
                {
                    if (obstructedLabels.Count == 0) return finish();
                    l = obstructedLabels.ElementAt(PFLPApp.random_generator.Next(obstructedLabels.Count));
                    if (!l.getUnplacable() && !l.isFixed())
                    {
                        current = force(l, l.getOffsetHorizontal(), l.getOffsetVertical());
                        next = bestSlide(l);
                        if (l.isOverlapping() || next[2] < current - EPSILON) break;
                    }
                    obstructedLabels.Remove(l);
                }

                double oh = l.getOffsetHorizontal(), ov = l.getOffsetVertical();
                if (next[2] >= current - EPSILON)
                {
                    // It cannot slide: it jumps to another corner or edge middle.
                    int k = PFLPApp.random_generator.Next(JUMP_H.Length);
                    if (JUMP_H[k] * l.getWidth() == oh && JUMP_V[k] * l.getHeight() == ov) k = (k + 1) % JUMP_H.Length;
                    next = new[] { JUMP_H[k] * l.getWidth(), JUMP_V[k] * l.getHeight(), 0 };
                    next[2] = force(l, next[0], next[1]);
                }

                double delta = next[2] - current;
                if (delta <= 0 || PFLPApp.random_generator.NextDouble() < Math.Exp(-delta / temperature))
                {
                    l.moveTo(next[0], next[1]);
                    changed |= Math.Abs(delta) > EPSILON;
                    obstructedLabels.Add(l);
                    foreach (Label n in l.getNeighbours()) obstructedLabels.Add(n);
                }

                if (++moves >= MOVES_PER_LABEL * labels.Length)
                {
                    // A stage without a real difference unplaces the label with the most overlaps.
                    int i = PFLPApp.solution.getMostIntersectingLabelIndex();
                    if (!changed && i >= 0) unplace(labels[i]);
                    temperature *= cooling;
                    moves = 0;
                    changed = false;
                    if (++stages > MAX_STAGES) return finish();
                }
            }
            return false;
        }

        private bool finish()
        {
            if (PFLPApp.getOptionPointSelection()) cleanupSolution(PFLPApp.solution);
            return true;
        }
    }
}
