/*
 * Runs simulated annealing over four corner positions per label, with removal as an option. Each
 * move draws a random label from obstructedLabels, drops it if it is no longer obstructed, and
 * proposes another corner or, when point selection is on, removal. It then counts the change in
 * overlapping pairs against the label's neighbours and accepts by the Metropolis rule. A stage
 * ends after a set number of tries or acceptances, and then the temperature falls by 10%. The
 * search stops when the set empties, when a stage accepts nothing, or when more than 50 stages
 * have passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PointLabeler;

namespace PointLabeler.search 
{
	/// <summary>
	///	This is the simulated annealing search for point feature label placement.
	/// </summary>
	public class SimulatedAnnealing : SearchThread 
    {	
	  private double temperature = 0;
	  private int size = 0;

	  private static int MOVES_PER_ITERATION = 500;

	  /// <summary>
	  /// if you're not forcing the labels to be placed anywhere, they'll cost this much.
	  /// (since an empty label would have more overlap than an overlapping one, this is a good thing)
	  /// </summary>
	  private static long REMOVE_PENALTY = 1; 

	  /// <summary>
	  /// Counts for the current stage, kept across iterate calls and reset when a stage ends.
	  /// </summary>
	  private int nRejected = 0;
	  private int nTaken = 0 ;
	  private int nStages = 0;

	  private Label[] labels = null;
	  private Solution solution = null;
	  
	  /// <summary>
	  /// Labels that were overlapping or unplaceable when added. Entries can go stale and are
	  /// pruned only when drawn.
	  /// </summary>
	  private HashSet<Label> obstructedLabels;

	  /// <summary>
	  /// Overlapping pairs plus REMOVE_PENALTY per unplaceable label, kept current by adding each
	  /// accepted delta.
	  /// </summary>
	  private long objective = 0;

	  /**
	   * Creates an instance of SimulatedAnnealing
	   */
	  public SimulatedAnnealing() 
      {
	    name = "simulated annealing (4pos)";		
	  }
  
	  protected override void precompute() 
      {
        obstructedLabels = new HashSet<Label>();

        // A new solution starts at random corners. An existing one keeps its corners, and any
        // label off a corner is snapped to TOPLEFT; fixed labels ignore the snap.
        if (PFLPApp.solution == null) 
        {
            PFLPApp.solution = new Solution(PFLPApp.instance);
            size = PFLPApp.solution.size();
            labels = PFLPApp.solution.getLabels();
        } 
        else 
        {
            size = PFLPApp.solution.size();
            labels = PFLPApp.solution.getLabels();

            for (int i = 0; i < size; i++) 
            {
                Label l = labels[i];
                if (!l.isBottomLeft() && !l.isBottomRight() && !l.isTopLeft() && !l.isTopRight())
                    l.moveTo(Label.TOPLEFT);
            }
        }

        solution = PFLPApp.solution;
        // Equals -1/ln(1/3), about 0.91, so at the start a move that adds one overlap is accepted
        // with probability exp(-1/T) = 1/3.
        temperature = -1/Math.Log(0.3333333333333333);
        Console.WriteLine("simulated annealing starting with temperature " + temperature);
        nRejected = nTaken = nStages = 0;

        for (int i = 0; i < size; i++) 
        {
            if (labels[i].isOverlapping() || labels[i].getUnplacable())
                obstructedLabels.Add(labels[i]);
        }

        objective = calcObjectiveFunction();
	  }
  
	  /// <summary>
	  ///	Performs an algorithm step 
	  /// </summary>
	  protected override bool iterate() 
      {
            // Reused for every move: the label plus each neighbour its proposed box would overlap.
            LinkedList<Label> currentlyHighlightedLabels = new LinkedList<Label>();
				
		    for (int count=0; count < MOVES_PER_ITERATION; count++) 
            {
                Label l = null;
                bool foundMovableLabel = false;

                // Keeps drawing until it finds a label that is still overlapping or unplaceable,
                // removing stale entries along the way. It ends the search if the set runs empty.
                do
                {
                    if (obstructedLabels.Count() == 0) 
                    {
                        Console.WriteLine("stopping (optimum found)...");
                        return true;
                    }

                    int r = PFLPApp.random_generator.Next(obstructedLabels.Count());
                    // ElementAt walks the set's enumeration, so each draw costs time linear in the
                    // set's size.
                    l = obstructedLabels.ElementAt(r);

                    if (!l.getUnplacable() && !l.isOverlapping())
                        obstructedLabels.Remove(l);
                    else
                        foundMovableLabel = true;
                }
                while (!foundMovableLabel);

                int currentPosition = 0;
                int nextPosition = -1;

                // Unplaceable labels keep currentPosition 0, which later marks them as currently
                // removed.
                if (!l.getUnplacable()) 
                {
                    if (l.isTopLeft()) 
                        currentPosition = Label.TOPLEFT;
                    else if (l.isTopRight()) 
                        currentPosition = Label.TOPRIGHT;
                    else if (l.isBottomLeft()) 
                        currentPosition = Label.BOTTOMLEFT;
                    else if (l.isBottomRight()) 
                        currentPosition = Label.BOTTOMRIGHT;
                    else
                        Console.WriteLine("should be never reached [0]!");
                }
                bool pointSelectionLabel = false;
                if (PFLPApp.getOptionPointSelection())
                {
                    // Removal is proposed only for a placed label that overlaps something, with
                    // probability 0.25.
                    if(currentPosition!=0 && l.isOverlapping() &&PFLPApp.random_generator.NextDouble() <= 0.25){
                        nextPosition=0;
                        pointSelectionLabel=true;
                    }
                }
                
                if(!pointSelectionLabel){
					if ( currentPosition == 0 ) 
                        nextPosition = PFLPApp.random_generator.Next(4) + 1; 
                    else 
                        nextPosition = (currentPosition + PFLPApp.random_generator.Next(3)) %4  + 1;	            
                }
					            
                long deltaPenalty = 0;
                Label newLabel = null;
				currentlyHighlightedLabels.Clear();
				
                // Removal costs REMOVE_PENALTY but frees every pair it now forms. A label
                // overlapping three placed neighbours gives 1 - 3 = -2.
                if (nextPosition == 0) 
                {
					deltaPenalty += REMOVE_PENALTY;
					
					foreach (Label neigh in l.getNeighbours()) 
                    {
						if (!neigh.getUnplacable() && neigh.doesIntersect(l)) deltaPenalty--;
					}
            } 
            else 
            {
                // A detached copy used only to test the new box; its empty neighbour list does not
                // matter, because doesIntersect uses only the two rectangles.
                newLabel = new Label(l);
                newLabel.setUnplacable(false);
                switch (nextPosition) 
                {
                    case Label.TOPLEFT: newLabel.moveTo(Label.TOPLEFT); 
                            break;
                    case Label.TOPRIGHT: newLabel.moveTo(Label.TOPRIGHT); 
                            break;
                    case Label.BOTTOMLEFT: newLabel.moveTo(Label.BOTTOMLEFT); 
                            break;
                    case Label.BOTTOMRIGHT: newLabel.moveTo(Label.BOTTOMRIGHT); 
                            break;
                }

                // Placing a label that is currently removed takes its removal penalty away.
                if (currentPosition == 0)
                    deltaPenalty -= REMOVE_PENALTY;

                bool first = false;
                foreach (Label neigh in l.getNeighbours()) 
                {
                    if (neigh.getUnplacable()) continue;

                    bool currentIntersect = false;
                    // A removed label overlaps nothing, so every new overlap counts +1.
                    if (!l.getUnplacable()) currentIntersect = neigh.doesIntersect(l);
                    bool newIntersect = neigh.doesIntersect(newLabel);

                    if (newIntersect) 
                    {
                        // The first flag adds the moved label once, ahead of its first newly
                        // overlapped neighbour.
                        if (!first) { first = true; currentlyHighlightedLabels.AddLast(l); }
                        currentlyHighlightedLabels.AddLast(neigh);
                    }
						
					if (currentIntersect && !newIntersect) 
						deltaPenalty--;
					else if (!currentIntersect && newIntersect) 
						deltaPenalty++;
                }
            }

            double rand = PFLPApp.random_generator.NextDouble();

            // Zero-change moves are rejected, and improving moves are always taken. A worsening
            // move is taken with probability exp(-delta/T): at T ≈ 0.91 a delta of 2 passes about
            // 11% of the time.
            if ( deltaPenalty == 0 || 
                 (deltaPenalty > 0 && 
                    (rand >= Math.Exp(-deltaPenalty / temperature)))) 
            {
                nRejected++;
            } 
            else 
            {
                nTaken++;
                if (nextPosition == 0) 
                {
                    l.setUnplacable(true);

                    // The removed label stays a candidate so it can be placed again later.
                    obstructedLabels.Add(l);
                } 
                else 
                {
                    l.moveTo(newLabel.getOffsetHorizontal(), newLabel.getOffsetVertical());
                    l.setUnplacable(false);

                    // Neighbours that stop overlapping stay in the set until they are drawn and
                    // pruned.
                    foreach (Label obsLabel in currentlyHighlightedLabels)
                    {
                        obstructedLabels.Add(obsLabel);
                    }
                }
                objective += deltaPenalty;
			}
				
            // A stage ends after 20·size tries or more than 5·size acceptances. For example, with
            // 100 labels that is 2000 tries or 501 acceptances.
            if ((nTaken + nRejected >= 20 * size) || (nTaken > 5 * size)) 
            {   
                // A whole stage with no accepted move ends the search.
                if (nTaken == 0) 
                {
                    Console.WriteLine("stopping (nTaken == 0)...");
                    cleanupSolution();
                    return true; 	
                }
				
                temperature *= 0.9;	
                
				Console.WriteLine("decreasing temp. to " + temperature + ", nTaken = "
                    + nTaken + ", nRejected = " + nRejected + ", size = " + size);
				nStages++; 
				nRejected = 0; 
				nTaken = 0;
			} 
			
            // Stops once the temperature has fallen 51 times.
            if (nStages > 50) 
            {
				Console.WriteLine("stopping (max stages reached)...");
                cleanupSolution();

                return true; 
            }
		}
		
		return false;
	}
		
    /// <summary>
    /// A pair counts once from each side when each label lists the other, hence the halving. For
    /// example, 3 overlapping pairs and 2 removed labels give 6/2 + 2 = 5.
    /// </summary>
    private long calcObjectiveFunction()
    {
        // def 1: number of intersections + 1 if unplaceable
		long penalty=0, count_unp=0;
        int i;
        Label l;
		for(i=0; i < size; i++){
            l=labels[i];
			if(l.getUnplacable()){
				count_unp++;			
			}
			else{
				foreach(Label neigh in l.getNeighbours()){
					if((!neigh.getUnplacable()) && 
					   (neigh.doesIntersect(l)))
						penalty++;
				}
			}
		}
		
		return penalty/2 + count_unp*REMOVE_PENALTY;
	}

      /// <summary>
      /// Calls the inherited cleanup only when the point-selection option is set.
      /// </summary>
      private void cleanupSolution() 
      {
	      if (PFLPApp.getOptionPointSelection())
              cleanupSolution(solution);
	  }
	}
}
