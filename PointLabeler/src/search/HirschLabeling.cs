/*
 * Moves labels along their overlap vectors until no placed label overlaps another, or until the
 * iteration limit is passed. precompute replaces the shared solution with an unplaced one, puts
 * every label at offsets (0, height) and computes the first vectors. Each iterate recomputes all
 * the vectors and then sweeps the labels. On five of every six iterations a sweep slides each
 * label along one side of its box. On every sixth it jumps each label to the corner opposite the
 * sign of its vector.
 */
using System;
using PointLabeler;

namespace PointLabeler.search 
{
	public class HirschLabeling : SearchThread 
    {
	
	  /// <summary>
	  /// Column indexes into overlap_vectors.
	  /// </summary>
	  public static int X = 0 ;
	  public static int Y = 1 ; 
	  
	  private int size = 0 ;
	  
	  private Label[] labels = null ;
	  private Solution solution = null ;
	  
	  /// <summary>
	  /// One row per label: summed horizontal and vertical push from the boxes it overlaps.
	  /// </summary>
	  private double[,] overlap_vectors = null;
	  
	  private static int MAX_ITERATIONS = 1000 ;
	  
	  private static int SLIDE_HORIZONTAL = 1 ;
	  private static int SLIDE_VERTICAL = 2 ;
	  
	  private static int METHOD1 = 1 ;
	  private static int METHOD2 = 2 ;

	  private int nIterations = 0 ;
	  
	  public HirschLabeling() 
      {
	    name = "hirsch" ;
	  }
	    
	  /// <summary>
	  /// Rounds each component to one decimal, so (2.34, -1.0) becomes "(2.3, -1)". Returns null
	  /// for an index outside 0 to size - 1.
	  /// </summary>
	  public override String getLabelInfo(int i) 
      {
		if ( i >= 0 && i < size )
		  return "(" + (Math.Round(overlap_vectors[i,X]*10)/10) + ", " 
		+ (Math.Round(overlap_vectors[i,Y]*10)/10) + ")" ;
		else
		  return null ;
	  }

      
	/**
	* Inits Algorithm 
	*/ 
	  protected override void precompute() 
      {
	      int i ;

          // Passes false, so no random corners are chosen; the loop below sets the start.
          PFLPApp.solution = new Solution(PFLPApp.instance, false);
          labels = PFLPApp.solution.getLabels();
          size = PFLPApp.solution.size();
          solution = PFLPApp.solution;
          
	      overlap_vectors = new double[size, 2];

	      for ( i = 0 ; i < size ; i ++ ){
		    overlap_vectors[i,X] = 0.0 ;
		    overlap_vectors[i,Y] = 0.0 ;
		    // Offsets (0, height) are the position isBottomRight reports. Fixed labels ignore the
		    // move and stay centred.
		    labels[i].moveTo(0, labels[i].getHeight());
	      }
	      
	      nIterations = 0 ;
	      
	      computeOverlapVectors() ;
	  }

      protected override bool iterate() 
      {
        // The limit is checked before the count goes up, so 1001 sweeps run before this branch
        // stops the search.
        if (nIterations > MAX_ITERATIONS) 
        { 
            // The inherited cleanup runs only when the point-selection option is set.
            if (PFLPApp.getOptionPointSelection()) cleanupSolution(solution);
            return true;
        }

        if (!solution.existsOverlapping()) return true;

        nIterations++;
    	    
	    computeOverlapVectors();
        // Iterations 6, 12, 18 and so on take the corner jump; all others slide.
        if( (( nIterations % 6) != 0))
		    mapSweep(METHOD1);
	    else
		    mapSweep(METHOD2);

        return false;
      }
	  
      /// <summary>
      /// Vectors are computed once before the sweep, so a label later in the array still uses a
      /// vector from before earlier labels moved.
      /// </summary>
      private void mapSweep(int method) 
      {
        for (int i = 0; i < size; i++) 
        {
            Label l = labels[i];

            if (method == METHOD1) 
            {
                bool vert = canSlideVertical(l);
                bool hor = canSlideHorizontal(l);

                // A label with no room to slide either way stays put.
                if (!(hor || vert)) continue;

                if (hor || vert) 
                {
                    bool horz_priority = false;
                    if (hor && vert) 
                    {
                        // The component with the larger magnitude wins; on a tie the label slides
                        // vertically.
                        if (Math.Abs(overlap_vectors[i, X]) > Math.Abs(overlap_vectors[i, Y]))
                            horz_priority = true;
                        else
                            horz_priority = false;
                    } 
                    else if (hor) 
                    {
                        horz_priority = true;
                    } 
                    else if (vert) 
                    {
                        horz_priority = false;
                    }

                    if (horz_priority) 
                    {
                        slideBy(l, SLIDE_HORIZONTAL, overlap_vectors[i, X]);
                    } 
                    else 
                    {
                        slideBy(l, SLIDE_VERTICAL, overlap_vectors[i, Y]);
                    }
                }
            } 
            else 
            {
                double newx = l.getOffsetHorizontal();
                double newy = l.getOffsetVertical();

                // A positive component sends the offset to 0 and a negative one to the full size;
                // a zero component leaves it. For example, (3, -2) gives offsets (0, height).
                if (overlap_vectors[i, X] != 0) newx = (overlap_vectors[i, X] >= 0) ? 0 : l.getWidth();
                if (overlap_vectors[i, Y] != 0) newy = (overlap_vectors[i, Y] >= 0) ? 0 : l.getHeight();

                l.moveTo(newx, newy);
            }
        }
      }
	  
	/// <summary>
    /// compute overlap vectors
    /// </summary>
	  private void computeOverlapVectors() 
      {
	       for( int i = 0 ; i < size ; i ++) 
              computeOverlapVector(i) ;	   
	  }
	  
	  /// <summary>
	  /// For each neighbour it overlaps, adds half the overlap's width and height. The signs are
	  /// negative when this label's point lies left of or below the neighbour's point, and positive
	  /// otherwise, ties included. For example, a 4 by 2 overlap with the point left of and above
	  /// the neighbour adds (-2, +1).
	  /// </summary>
	  private void computeOverlapVector( int i ) 
      {
          Label l = labels[i];

          overlap_vectors[i, Y] = overlap_vectors[i, X] = 0;

          foreach (Label neigh in labels[i].getNeighbours()) 
          {
              if (l.doesIntersect(neigh)) 
              {
                  Rectangle2D intersection = l.getRectangle().createIntersection(neigh.getRectangle());

                  double intersect_horizontal = intersection.getWidth() / 2;
                  double intersect_vertical = intersection.getHeight() / 2;

                  if (l.getNode().getY() < neigh.getNode().getY()) intersect_vertical = -intersect_vertical;
                  if (l.getNode().getX() < neigh.getNode().getX()) intersect_horizontal = -intersect_horizontal;

                  overlap_vectors[i, X] += intersect_horizontal;
                  overlap_vectors[i, Y] += intersect_vertical;
              }
          }
      }

      private bool canSlideHorizontal(Label l) 
      {
          // Sliding horizontally is allowed only while the box sits on a horizontal edge (vertical
          // offset 0 or height). There must also be room in the direction the vector asks for: a
          // positive X needs offset_h above 0, and a negative X needs it below the width.
          return (((l.getOffsetVertical() == 0) || (l.getOffsetVertical() == l.getHeight())) &&
              (Math.Abs(overlap_vectors[l.getIndex(), X]) > 0) &&
              (((overlap_vectors[l.getIndex(), X] > 0) && (l.getOffsetHorizontal() > 0)) ||
              ((overlap_vectors[l.getIndex(), X] < 0) && (l.getOffsetHorizontal() < l.getWidth()))));
      }

      private bool canSlideVertical(Label l) 
      {
          // The vertical mirror of canSlideHorizontal: the horizontal offset must be 0 or the
          // width, and the offset must have room in the direction of Y's sign.
          return ((l.getOffsetHorizontal() == 0 || l.getOffsetHorizontal() == l.getWidth()) &&
                (Math.Abs(overlap_vectors[l.getIndex(), Y]) > 0) &&
               (((overlap_vectors[l.getIndex(), Y] > 0) && (l.getOffsetVertical() > 0)) ||
                 ((overlap_vectors[l.getIndex(), Y] < 0) && (l.getOffsetVertical() < l.getHeight()))));
      }

	  public void slideBy(Label l, int direction, double value) 
      {
	      double offset_h = l.getOffsetHorizontal();
	      double offset_v = l.getOffsetVertical();
	      int index = l.getIndex();
	      
	      // The sign is taken from overlap_vectors below, not from value, because value is made
	      // non-negative here.
	      value = Math.Abs(value);	  
	      if (direction == SLIDE_HORIZONTAL)
	      {
	          // A positive component lowers the offset, and a negative one raises it, clamped to
	          // the box. For example, with width 10 and offset 6, X = 2.5 gives 3.5, while X = 8
	          // gives 0.
	          if (overlap_vectors[index, X] > 0)
	              offset_h = Math.Max(0, l.getOffsetHorizontal() - value);
	          else
	              offset_h = Math.Min(l.getWidth(), l.getOffsetHorizontal() + value);
	      }
	      else
	      {
	          if (overlap_vectors[index, Y] > 0) 
	              offset_v = Math.Max(0, l.getOffsetVertical() - value);
	          else 
	              offset_v = Math.Min(l.getHeight(), l.getOffsetVertical() + value);
	      }
	      	  
	      l.moveTo(offset_h, offset_v);
	  }
	}
}
