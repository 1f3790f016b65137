using System;

namespace PointLabeler.search
{
    /// <summary>
    /// Puts every label at one corner of its point (Label.TOPLEFT and so on), or with corner 0
    /// at a random one of the four.
    /// </summary>
    public class CornerPlacement : SearchThread
    {
        private int corner;

        public CornerPlacement(int corner, String name)
        {
            this.corner = corner;
            this.name = name;
        }

        protected override void precompute()
        {
            PFLPApp.solution = new Solution(PFLPApp.instance, corner == 0);
            if (corner == 0) return;
            foreach (Label l in PFLPApp.solution.getLabels())
                l.moveTo(corner);
        }

        protected override bool iterate()
        {
            if (PFLPApp.getOptionPointSelection()) cleanupSolution(PFLPApp.solution);
            return true;
        }
    }
}
