/*
 * Compares values of value types, enums and strings with Object.Equals, treating two nulls as
 * equal and exactly one null as unequal.
 */
using System;

namespace Selledor.Utils.EqualityHints
{
	public class SimpleTypesHint : EqualityHint
	{
		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			if (Tools.AllNulls(a,b))
				return true;
			
			Type t = null;
			
			if (a != null)
				t = a.GetType();
			
			else if (b != null)
				t = b.GetType();
			
			// The type of a wins when both are non-null, so a and b may have different types here.
			return t.IsValueType || t.IsEnum || t.Equals(typeof(string));
		}

		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			
			if (Tools.AllNulls(a,b))
				return true;
			if (Tools.SomeNull(a,b))
				return false;
			
			
			Type t = a.GetType();
			
			if (t.IsValueType || t.IsEnum || t.Equals(typeof(string)))
			{
				// Equals on boxed values requires the same type, so a boxed int 1 and a boxed long
				// 1 are unequal.
				return a.Equals(b);
			}
			// Reached only when HintApplies was not checked first, since an accepted non-null a
			// always has a simple type.
			throw new ArgumentException("This hint does not applies to the supplied values");
			
		}
		
		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			return this;
		}
	
	}
}
