/*
 * Shrinks fonts to remove overlaps. precompute gives each label in turn the corner meeting the
 * fewest earlier labels; each iterate then scales the most intersecting label's font by STEP,
 * remeasures its box and picks its corner again. A fixed label, or one that would fall under half
 * its starting size, is unplaced instead. The run stops when nothing intersects or unplace changes
 * nothing.
 */
using System;
using System.Drawing;

namespace PointLabeler.search
{
    /// <summary>
    /// Four-corner placement that lowers the font size of the most intersecting label step by
    /// step; a label that would fall below half its starting size is unplaced instead.
    /// </summary>
    public class ResizeLabels : SearchThread
    {
        /// <summary>
        /// From size 10, six shrinks reach 5.31; the seventh would give 4.78, under half of 10, so
        /// the label is unplaced instead.
        /// </summary>
        private static double STEP = 0.9;

        private Label[] labels = null;
        private double[] startSize = null;
        private ITextMeasurer measurer = null;

        public ResizeLabels()
        {
            name = "resize labels";
        }

        protected override void precompute()
        {
            PFLPApp.solution = new Solution(PFLPApp.instance, false);
            labels = PFLPApp.solution.getLabels();
            startSize = new double[labels.Length];
            measurer = new TextMeasurer();
            foreach (Label l in labels) l.setUnplacable(true);
            // Each label in turn takes the corner that overlaps the fewest labels placed before it.
            for (int i = 0; i < labels.Length; i++)
            {
                startSize[i] = labels[i].getNode().getSize();
                // The label is placed only now, so the corner choice counts overlaps with earlier
                // labels alone.
                labels[i].setUnplacable(false);
                moveToBestCorner(labels[i]);
            }
        }

        protected override bool iterate()
        {
            int i = PFLPApp.solution.getMostIntersectingLabelIndex();
            if (i < 0) return true;
            Label l = labels[i];
            PointFeature f = l.getNode();
            double size = f.getSize() * STEP;
            if (l.isFixed() || size < startSize[i] / 2) return !unplace(l);

            using (Font font = new Font(f.getFont(), (float)size))
            {
                SizeF box = measurer.MeasureString(f.getText(), font);
                // The pixel box becomes map units through the ratios stored in PFLPApp.
                f.setSize(size, box.Width * PFLPApp.ratioWidth, box.Height * PFLPApp.ratioHeight);
            }
            moveToBestCorner(l);
            return false;
        }

        private void moveToBestCorner(Label l)
        {
            int best = Label.TOPLEFT, fewest = int.MaxValue;
            for (int corner = Label.TOPLEFT; corner <= Label.BOTTOMRIGHT; corner++)
            {
                l.moveTo(corner);
                int count = 0;
                foreach (Label n in l.getNeighbours())
                {
                    if (!n.getUnplacable() && n.doesIntersect(l)) count++;
                }
                // The strict comparison keeps the first corner on ties, starting at TOPLEFT.
                if (count < fewest)
                {
                    fewest = count;
                    best = corner;
                }
            }
            l.moveTo(best);
        }
    }
}
