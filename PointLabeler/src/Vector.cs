using System.Collections.Generic;

namespace PointLabeler
{
	  /// <summary>
	  ///  Vector API compatible to java.util.vector																					 
	  /// </summary>
	  public class Vector 
      {
		/// <summary>
		/// Initial capacity 10 matches the default of the Java type this mirrors; it grows as
		/// needed.
		/// </summary>
		private List<Label> list;

		/// <summary> 
        /// Constructs an empty vector
        /// </summary>
		public Vector() 
        {
            list = new List<Label>(10);
		}
		
		/// <summary>
        /// Tests if a vector object is empty 
        /// </summary>
		public bool isEmpty() 
        {			
            return (list.Count == 0);
		}

		/// <summary>
        /// Appends a Label object to the vector
        /// </summary>
		public void add(Label l) 
        {
            list.Add(l);
		}
		
		/// <summary>
        /// Returns the size of a vector 
        /// </summary>
		public int size() 
        {
            return list.Count;
		}

        /// <summary>
        /// Get an enumerator over the Labels elements of the vector
        /// </summary>
        /// <returns>An enumerator of the vector's elements</returns>
        public IEnumerator<Label> GetEnumerator() 
        {
            foreach (Label label in list)
                yield return label;
        }
    }//Vector
}
