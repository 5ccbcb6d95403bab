using System;
using System.Reflection;
using Selledor.Utils;

namespace Selledor.Utils.EqualityHints
{
	/// <summary>
	/// Compares arrays element by element in row-major order, descending with "[i]" path
	/// components, and can optionally treat null and a zero-length array as equal.
	/// </summary>
	public class ArrayHint : EqualityHint
	{
		bool zeroArrayEqualsNullArray;
		
		public ArrayHint()
		{
			zeroArrayEqualsNullArray = false;
		}
		
		public ArrayHint(bool zeroArrayEqualsNullArray)
		{
			this.zeroArrayEqualsNullArray = zeroArrayEqualsNullArray;
		}

		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			// Either side being an array is enough, so an array paired with a non-array reaches
			// AreEquals. There the element types differ and the result is false.
			return ( a != null && a.GetType().IsArray) ||  ( b != null && b.GetType().IsArray);
		}


		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			if (Tools.AllNulls(a,b ))
				return true;
			
			

			if (Tools.SomeNull(a,b))
			{
				if (this.zeroArrayEqualsNullArray)
				{
					// Is one is null, then the other should be 0 length
					
					object nonNullArray = (a == null) ? b : a;
					int length = (int)nonNullArray.GetType().GetProperty("Length").GetValue(nonNullArray, null);
					return (length == 0);
				}
				else
				{
					return false;
				}
			}
			
			// Element types must match exactly, so int[] and long[] differ. Rank is not compared:
			// a 2x3 and a 3x2 array, or a 6-element vector, holding the same values in row-major
			// order compare equal.
			if (a.GetType().GetElementType() != b.GetType().GetElementType())
				return false;
			
			
			/* Array type is odd because we have to get the property and method info differently through reflection */
			PropertyInfo piLength = (PropertyInfo)a.GetType().GetMember("Length")[0];
			
			// The Length property is taken from a's type and also read on b, which works because
			// both are arrays at this point.
			int aLength = (int)piLength.GetValue(a, null);
			int bLength = (int)piLength.GetValue(b, null);
			
			if (aLength != bLength)
				return false;
			
			int i=0;
			for (; i<aLength && i < bLength; i++)
			{
				object aElem = GetAtFlatIndex((Array)a, i);
				object bElem = GetAtFlatIndex((Array)b, i);
				
				
				if (! context.TraverseEqualityToEnumeratedChild(aElem, bElem, i.ToString()))
					return false;
			}
			
			return true;	
		}
		
		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			return this;
		}

		/// <summary>
		/// Turns a flat index into one index per dimension, with the last dimension varying fastest
		/// and each index offset by its lower bound. For a zero-based 2x3 array and flat 4: d=1
		/// gives 4%3=1 and flat becomes 1; d=0 gives 1%2=1. The element read is [1,1].
		/// </summary>
		private static object GetAtFlatIndex(Array arr, int flat)
		{
			int[] idx = new int[arr.Rank];
			for (int d = arr.Rank - 1; d >= 0; d--)
			{
				int len = arr.GetLength(d);
				idx[d] = arr.GetLowerBound(d) + flat % len;
				flat /= len;
			}
			return arr.GetValue(idx);
		}
	}
}
