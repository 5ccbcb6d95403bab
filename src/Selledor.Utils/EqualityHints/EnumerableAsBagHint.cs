/*
 * Compares two enumerables as multisets, ignoring order. A filter first removes unwanted items and
 * the counts are compared. Each remaining item of a must then match a distinct item of b through
 * the context, and each matched b item is taken out of the pool. Throwing is switched off during
 * the search because failed trial matches are expected.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Selledor.Utils.EqualityHints
{
	public class EnumerableAsBagHint : EqualityHint
	{
		bool zeroArrayEqualsNullArray;
		
		/// <summary>
		/// The default filter keeps every item.
		/// </summary>
		Func<object, bool> filter = delegate(object o ) { return true; };
		
		public EnumerableAsBagHint ()
		{
			zeroArrayEqualsNullArray = false;
		}
		
		/// <summary>
		/// Walks the sequence once, counting items the filter accepts.
		/// </summary>
		public static int Count(IEnumerable enumerable, Func<object, bool> aFilter)
		{
			int total = 0;
			IEnumerator enumerator = enumerable.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (aFilter(enumerator.Current))
					total++;
			}
			
			return total;
		}
		
		public static List<object> ToList(IEnumerable enumerable, Func<object, bool> aFilter)
		{
			List<object> result = new List<object>();
			IEnumerator enumerator = enumerable.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (aFilter(enumerator.Current))
					result.Add(enumerator.Current);
			}
			
			return result;
		}
		
		public EnumerableAsBagHint(bool zeroArrayEqualsNullArray)
		{
			this.zeroArrayEqualsNullArray = zeroArrayEqualsNullArray;
		}

		public EnumerableAsBagHint(bool zeroArrayEqualsNullArray, Func<object, bool> filter)
		{
			this.zeroArrayEqualsNullArray = zeroArrayEqualsNullArray;
			this.filter = filter;
		}



		/// <summary>
		/// A string is IEnumerable, so two strings compare as bags of characters under this hint:
		/// "ab" equals "ba".
		/// </summary>
		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			// Null fails the is-test, so a null side is accepted only when zeroArrayEqualsNullArray
			// is set and the other side is enumerable.
			return ((a is IEnumerable) && (b is IEnumerable))
				|| (zeroArrayEqualsNullArray && ((a == null && b is IEnumerable) || (b == null && a is IEnumerable)));
		}

		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			IEnumerable aEnum = a as IEnumerable;
			IEnumerable bEnum = b as IEnumerable;
		
			if (Tools.AllNulls(a,b))
				return true;
			
			if (Tools.SomeNull(a,b))
			{
				if (this.zeroArrayEqualsNullArray)
				{
					IEnumerable nonNullArray = (IEnumerable)((a == null) ? b : a);
					// Items rejected by the filter are not counted, so a collection holding only
					// such items matches null.
					int count = EnumerableAsBagHint.Count(nonNullArray, this.filter);
					return count == 0;
				}
				else
				{
					return false;
				}
			}				
			
			List<object> aBunch = EnumerableAsBagHint.ToList(aEnum, this.filter);
			List<object> bBunch = EnumerableAsBagHint.ToList(bEnum, this.filter);
			
			// The counts are taken after filtering, so equal counts may hide different unfiltered
			// lengths.
			if (aBunch.Count != bBunch.Count)
				return false;
			
			bool oldExceptionFlag = context.ThrowExceptionOnInequality;
			// A comparison against a wrong candidate must simply return false rather than throw.
			// The finally block restores the flag on every return.
			context.ThrowExceptionOnInequality = false;
			
			try
			{							
				// Lets say that we counted three differents in a, but 
				// in reality these could be canceled by B having an item that's 
				// present thrice in A.
				
				int i=0;
				// Matching is greedy and takes the first b item that compares equal. For a {1,1,2}
				// and b {2,1,1}: the first 1 takes b[1], leaving {2,1}; the second 1 takes the
				// remaining 1; then 2 takes 2; the result is true.
				foreach (object o in aBunch)
				{
					bool foundAMatch = false;
					int j=0;
					
					foreach (object ob in bBunch)
					{
						// The path component is a's index, not b's.
						if (context.TraverseEqualityToEnumeratedChild(o, ob, (i).ToString()))
						{
							foundAMatch = true;
							
							// Now we must remove this bit from B so there is no
							// cheating!
							
							bBunch.RemoveAt(j);
							// The break is required because b was just modified, and continuing
							// the foreach over it would throw.
							break;
						}
						j++;
					}
					
					i++;
					
					
					if (!foundAMatch)
					{
						return false;
					}
					
				}
				return true;
				
			}
			finally
			{
				context.ThrowExceptionOnInequality = oldExceptionFlag;
			}
		}
		
		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			return this;
		}
	}
}
