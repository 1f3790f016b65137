using System;

namespace PointLabeler.search
{
    /// <summary>
    /// A placement algorithm: precompute once, then iterate until iterate returns true.
    /// </summary>
    public abstract class SearchThread
    {
        public String name = "";

        protected abstract void precompute();

        protected abstract bool iterate();

        public virtual String getLabelInfo(int i)
        {
            return null;
        }

        /// <summary>
        /// Runs the algorithm on PFLPApp.instance; each step holds the solution's access.
        /// </summary>
        public void run()
        {
            precompute();
            bool done = false;
            while (!done)
            {
                Solution s = PFLPApp.solution;
                s.acquireAccess();
                try
                {
                    done = iterate();
                }
                finally
                {
                    s.releaseAccess();
                }
            }
        }

        /// <summary>
        /// Unplaces l; a label that may not move stays, and its placed overlapping neighbours are
        /// unplaced instead. False when nothing changed.
        /// </summary>
        protected bool unplace(Label l)
        {
            if (!l.isFixed())
            {
                l.setUnplacable(true);
                return true;
            }
            bool changed = false;
            foreach (Label n in l.getNeighbours())
            {
                if (n.getUnplacable() || !n.doesIntersect(l)) continue;
                n.setUnplacable(true);
                changed |= n.getUnplacable();
            }
            return changed;
        }

        /// <summary>
        /// Unplaces the most intersecting label until no placed labels overlap.
        /// </summary>
        public void cleanupSolution(Solution s)
        {
            int i;
            while ((i = s.getMostIntersectingLabelIndex()) >= 0 && unplace(s.getLabels()[i])) ;
        }
    }
}
