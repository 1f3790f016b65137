/*
 * Static state shared by the labeling algorithms: the current instance and solution, one random
 * generator, and the runnable algorithms. registerAlgorithms must run before onAlgorithmChanged
 * picks one by list index. onStartAlgorithm runs the picked algorithm on a background thread and
 * clears busy when run returns or throws. Loading a new point list clears solution until an
 * algorithm sets one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PointLabeler.search;

namespace PointLabeler
{
    /// <summary>
    /// Holds the instance and solution that the algorithms work on, and runs the selected one.
    /// </summary>
    public static class PFLPApp
    {
        public static Instance instance = null;
        public static Solution solution = null;
        public static Random random_generator = new Random();
        /// <summary>
        /// Map units per screen pixel, as the pane measured the labels.
        /// </summary>
        public static double ratioWidth = 1, ratioHeight = 1;

        private static List<SearchThread> algorithms = new List<SearchThread>();
        private static SearchThread algorithm = null;
        private static bool pointSelection = false;
        /// <summary>
        /// volatile, so a caller polling isBusy sees the worker thread's reset without locking.
        /// </summary>
        private static volatile bool busy = false;

        /// <summary>
        /// In the order of the pane's algorithm list.
        /// </summary>
        public static void registerAlgorithms()
        {
            algorithms.Clear();
            algorithms.Add(new ForceDirectedLabeling());
            algorithms.Add(new SimulatedAnnealing());
            algorithms.Add(new HirschLabeling());
            algorithms.Add(new LeftmostHeuristic());
            algorithms.Add(new CornerPlacement(0, "random placement"));
            algorithms.Add(new ResizeLabels());
            algorithms.Add(new CornerPlacement(Label.TOPLEFT, "top left"));
            algorithms.Add(new CornerPlacement(Label.TOPRIGHT, "top right"));
            algorithms.Add(new CornerPlacement(Label.BOTTOMLEFT, "bottom left"));
            algorithms.Add(new CornerPlacement(Label.BOTTOMRIGHT, "bottom right"));
        }

        public static void onAlgorithmChanged(int index)
        {
            // The index must follow the registration order; an index out of range throws from the
            // list.
            algorithm = algorithms[index];
        }

        public static void onCreateInstanceFromList(List<PointFeature> points, String name)
        {
            instance = new Instance(points, name);
            solution = null;
        }

        public static void setOptionPointSelection(bool value) { pointSelection = value; }
        public static bool getOptionPointSelection() { return pointSelection; }

        public static void onStartAlgorithm()
        {
            // busy is set before the thread starts, so isBusy is already true when
            // onStartAlgorithm returns.
            busy = true;
            // Copied to a local so that a later onAlgorithmChanged cannot switch the algorithm
            // this thread runs.
            SearchThread a = algorithm;
            Thread t = new Thread(delegate()
            {
                try { a.run(); }
                finally { busy = false; }
            });
            // A background thread does not keep the process alive when the application exits.
            t.IsBackground = true;
            t.Start();
        }

        public static bool isBusy() { return busy; }
    }
}
