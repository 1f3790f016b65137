/*
 * Holds one Label per node of an instance and answers questions about the current placement: hit
 * testing, the most overlapped label, counts of labeled and overlapping labels, and a text dump.
 * Each label is linked to the other labels whose nodes canIntersect its own, and overlap checks
 * look only along these links. The copy constructor copies every label and then rebuilds the links
 * among the copies. A one-permit semaphore serialises use between threads, so acquireAccess must
 * come before the work and releaseAccess after it.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Threading;

namespace PointLabeler 
{
    public class Solution 
    {

        /// <summary>
        /// Passes true, so labels with neighbours start at a random corner.
        /// </summary>
        public Solution(Instance inst) : this(inst, true)
        {
        }

        private Instance instance = null;
        private Label[] labels = new Label[0];
        /// <summary>
        /// One permit, so only one caller holds access at a time.
        /// </summary>
        private Semaphore sem = new Semaphore(1);

        /// <summary>
        /// With init_solution false, each label keeps the offsets its Label constructor gave it,
        /// half its width and half its height.
        /// </summary>
        public Solution(Instance inst, bool init_solution) 
        {
            instance = inst;
            if (instance != null) 
            {
                // A null instance leaves labels empty.
                labels = new Label[instance.getNodes().Count()];
                for (int i = 0; i < instance.getNodes().Count(); i++)
                    labels[i] = new Label(instance.getNodes()[i], i);
            }

            // Runs only after the whole array is filled, because each link points at another entry
            // of the same array.
            setNeighbours();
            if (init_solution) findInitialPlacement();
        }

        /// <summary>
        /// The Label copy constructor gives each copy an empty neighbour list, so setNeighbours
        /// links the copies to each other and never to the source's labels.
        /// </summary>
        public Solution(Solution s) 
        {
            instance = s.instance;
            labels = new Label[s.getLabels().Count()];

            for (int i = 0; i < s.getLabels().Count(); i++) 
                labels[i] = new Label(s.getLabels()[i]);

            setNeighbours();
        }

        public Solution(String file) 
        {
            
        }

        /// <summary>
        /// Tests each ordered pair (i, j) with i != j, so the work grows with the square of the
        /// label count. Each list ends up holding every other label whose node canIntersect this
        /// one's.
        /// </summary>
        private void setNeighbours() 
        {
            for (int i = 0; i < labels.Count(); i++) 
            {
                Label l = labels[i];
                for (int j = 0; j < labels.Count(); j++) 
                {
                    if (i != j) 
                    {
                        if (l.getNode().canIntersect(labels[j].getNode())) 
                        {
                            l.addNeighbour(labels[j]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A label with no neighbours gets offsets (0, 0), which isTopRight reports as the
        /// top-right corner. Any other label gets one of the four corners at random. Fixed labels
        /// ignore both moves.
        /// </summary>
        private void findInitialPlacement() 
        {
            for (int i = 0; i < labels.Count(); i++) 
            {
                if (labels[i].hasNeighbours())
                {
                    labels[i].findInitialPlacement();
                }
                else 
                {
                    labels[i].moveTo(0, 0);
                }
            }
        }

        /// <summary>
        /// Scans from the last label to the first, so where boxes overlap the later label is found.
        /// A label's box matches only if it is placeable. Otherwise a 4 by 4 square around the
        /// point is tried: a point at (10, 10) matches anything within (8, 8) to (12, 12). Returns
        /// null if nothing matches.
        /// </summary>
        public Label findLabelByCoordinates(Point2D p) 
        {
            for (int i = labels.Count() - 1; i >= 0; i--) 
            {
                Rectangle2D r = labels[i].getRectangle();
                if (r.contains(p) && !labels[i].getUnplacable())
                    return labels[i];
                else 
                {
                    PointFeature f = labels[i].getNode();
                    int padding = 2;		// Point (cities have size 4 pixel)
                    Rectangle2D dot = new Rectangle2D(f.getX() - padding, f.getY() - padding,
                                                      2*padding, 2*padding);
                    if (dot.contains(p)) 
                        return labels[i];
                }
            }
            return null;	
        }

        /// <summary>
        /// For each placeable label, adds up the areas it shares with its placeable, intersecting
        /// neighbours, and returns the index with the largest positive sum, or -1 if nothing
        /// overlaps. For example, overlaps of 2 by 3 and 1 by 1 sum to 7. Because the comparison is
        /// strict, a tie keeps the earlier index. The inter rectangle is reused as the output of
        /// every intersect call.
        /// </summary>
        public int getMostIntersectingLabelIndex() 
        {
            double bigger_intersection = -1;
            int bigger_intersected = -1;
            Rectangle2D inter = new Rectangle2D();
            for (int i = 0; i < labels.Count(); i++) 
            {
                Label l = labels[i];
                if (l.getUnplacable()) continue;
                Vector nbor = l.getNeighbours();
                double local_intersection=0;
                
                foreach(Label n in nbor)
                {
                    if (n.getUnplacable() || (!l.doesIntersect(n))) continue;
                    
                    Rectangle2D.intersect(l.getRectangle(), n.getRectangle(), inter);
                    
                    local_intersection += inter.getWidth() * inter.getHeight();
                }
                if ((local_intersection > 0) && (local_intersection > bigger_intersection)) {
                    bigger_intersection = local_intersection;
                    bigger_intersected = i;
                }
            } 
            return bigger_intersected;	
        }

        // Getters
        public Label[] getLabels() 
        {
            return labels;
        }

        /// <summary>
        /// Unplaceable labels never count, because isOverlapping returns false for them.
        /// </summary>
        public int countOverlappingCities() 
        {
            int count = 0;
            for (int i = 0; i < labels.Count(); i++) 
            {
                if (labels[i].isOverlapping()) count++;
            }
            return count;	
        }

        /// <summary>
        /// Counts labels that are placed and overlap no placed neighbour; dumpSolution writes these
        /// labels with flag 1.
        /// </summary>
        public int countLabeledCities() 
        {
            int count = 0;
            for (int i = 0; i < labels.Count(); i++) 
            {
                if (!labels[i].getUnplacable() && !labels[i].isOverlapping())
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Unplaceable and overlapping labels both count as unlabeled.
        /// </summary>
        public int countUnlabeledCities() 
        {
            return labels.Count() - countLabeledCities();	
        }

        public bool existsOverlapping() 
        {
            for (int i = 0; i < labels.Count(); i++)
            {
                if (labels[i].isOverlapping()) return true;
            }
            return false;	
        }

        public int size() 
        {
            if (instance == null) return 0;
            return instance.size();
        }

        public Instance getInstance() 
        {
            return instance;
        }

        // Concurrent Access
        public void acquireAccess() 
        {
            // An interrupt is logged and passed on, so the caller never runs without the permit.
            try 
            {
                sem.acquire();
            } 
            catch (ThreadInterruptedException)
            {
                Console.WriteLine("acquire_access() interrupted!");
                throw;
            }	
        }

        public void releaseAccess() 
        {
            sem.release();
        }

        /// <summary>
        /// Rounds to two decimals with Math.Round's default round-half-to-even: 3.14159 becomes
        /// 3.14, and 0.125 becomes 12.5, then 12, then 0.12.
        /// </summary>
        private static double r100(double d) 
        {
            return Math.Round(d * 100) / 100;
        }

        /// <summary>
        /// Writes one line per label in array order, in the form (x,y) width height "text"
        /// (cornerx,cornery) flag, with every number rounded to two decimals.
        /// </summary>
        internal void dumpSolution(String filename) 
        {
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");
            // Fixes the decimal point as '.' for the file; the thread's own culture comes back
            // afterwards.
            System.Globalization.CultureInfo oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;

            try 
            { 
                // The using block closes the writer even when a write throws.
                using (System.IO.StreamWriter fos = new System.IO.StreamWriter(filename))
                {
                    String result = "";
                    for (int i = 0; i < labels.Count(); i++) 
                    {
                        Label l = labels[i];
                        PointFeature f = l.getNode();
                        // Starts a fresh line for each label, so only that label's fields are
                        // written.
                        result = "(" + r100(f.getX()) + "," + r100(f.getY()) + ") ";
                        result += r100(l.getWidth()) + " " + r100(l.getHeight()) + " ";
                        result += '\"' + f.getText() + "\" ";
                        result += "(" + r100(l.getTopleft().x) + "," + r100(l.getTopleft().y) + ") ";
                        // Uses the same test as countLabeledCities: 1 only for a placed label that
                        // overlaps nothing.
                        if (l.getUnplacable() || l.isOverlapping()) 
                            result += "0";
                        else 
                            result += "1"; 

                        result += "\n";
                        fos.Write(result);
                    }
                }
            } 
            catch (System.IO.IOException e) 
            {
                throw e;
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;
            }
        }

    }


}
