using System;
using System.Collections.Generic;

namespace PointLabeler
{
    /// <summary>
    /// The points of one labeling problem, kept as given.
    /// </summary>
    public class Instance
    {
        private List<PointFeature> nodes;
        private String name;

        public Instance(List<PointFeature> nodes, String name)
        {
            this.nodes = new List<PointFeature>(nodes);
            this.name = name;
        }

        public List<PointFeature> getNodes() { return nodes; }

        public int size() { return nodes.Count; }
    }
}
