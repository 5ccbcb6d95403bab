using System;
using System.Collections.Generic;

namespace Selledor.Utils {

	/// <summary>
	/// This class provides some utility methods that could be interesting to use when working with collections.
	/// </summary>
	public abstract class Collections{
		/// <summary>
		/// This method converts an IList into a sorted array, using the Comparison provided for sorting. 
		/// This array could then be used by the BinarySearch method to find elements on the given list, as the 
		/// list itself wouldn't be usually sorted.
		/// </summary>
		/// <param name="list">The IList to convert.</param>
		/// <param name="comp">The Comparison to use to sort it into an array.</param>
		/// <returns>The sorten array</returns>
		public static T[] ListToSortedArray<T>(IList<T> list, Comparison<T> comp) {
			// The list is copied, so the caller's list keeps its order. A BinarySearch on the
			// result must use the same comp, or its answers are undefined.
			T[] good = new T[list.Count];
			list.CopyTo(good, 0);
			Array.Sort<T>(good, comp);
			return good;
		}
	}

}
