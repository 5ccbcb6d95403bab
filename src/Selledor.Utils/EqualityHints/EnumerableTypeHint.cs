/*
 * Compares two enumerables in order, pairing items by position and descending into each pair with
 * "[pos]" path components. It stops at the first unequal pair or when one sequence runs out before
 * the other.
 */
using System.Collections;
using System.Collections.Generic;

namespace Selledor.Utils.EqualityHints
{
	public class EnumerableTypeHint : EqualityHint
	{
		
		
		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			// Null fails the is-test, so this hint never applies when either value is null.
			return (a is IEnumerable) && (b is IEnumerable);	
		}

		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			IEnumerable aEnum = a as IEnumerable;
			IEnumerable bEnum = b as IEnumerable;
		
			if (Tools.AllNulls(a,b))
				return true;
			if (Tools.SomeNull(a,b))
				return false;
			
			
			IEnumerator aEnumerator = aEnum.GetEnumerator();
			IEnumerator bEnumerator = bEnum.GetEnumerator();
			
			int pos = 0;
			
			bool moreElements = true;
			while (moreElements)
			{
				// Both enumerators advance every round. For [1,2] against [1,2,3], the third round
				// has aHasNext false and bHasNext true, which gives false.
				bool aHasNext = aEnumerator.MoveNext();
				bool bHasNext = bEnumerator.MoveNext();
				
				moreElements = (aHasNext && bHasNext);
				
				// If one enumerator has another element but not the other
				// then not equal
				
				if (aHasNext ^ bHasNext)
					return false;
				
				if (moreElements)
				{
					bool elementsEqual = context.TraverseEqualityToEnumeratedChild(aEnumerator.Current, bEnumerator.Current,pos.ToString());
					
					
					
					if (!elementsEqual)
						return false;
				}
				
				pos++;
			}
		

			return true;
		}
		
		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			return this;
		}
	}
}
