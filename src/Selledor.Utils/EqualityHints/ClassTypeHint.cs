/*
 * Compares two non-array objects of reference type recursively. The runtime types must match
 * exactly; strings use Equals, and anything else has every readable non-indexed public property
 * compared through the context, with the property name added to the path.
 */
using System;
using System.Reflection;

namespace Selledor.Utils.EqualityHints
{
	public class ClassTypeHint : EqualityHint
	{
		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			if (a != null && a.GetType().IsArray)
				return false;
			
			if (b != null && b.GetType().IsArray)
				return false;
			
			
			// Two nulls are accepted here and then reported equal by AreEquals.
			if (Tools.AllNulls(a,b))
				return true;
			
			if ((a != null && a.GetType().IsClass) || (b != null && b.GetType().IsClass))
				return true;
			
			return false;
		}
		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			
			if (Tools.AllNulls(a,b))
				return true;
			
			
			if (Tools.SomeNull(a,b))
				return false;
			
			// An instance of a derived type never equals an instance of its base type, even with
			// identical property values.
			if (a.GetType() != b.GetType())
				return false;
			
			// Without this, a string would be compared only by its Length, because the indexed
			// Chars property is skipped. "ab" and "cd" would then compare equal.
			if (a is string)
				return a.Equals(b);
			
			Type t = a.GetType();
			// Compares every readable public property, skipping indexed ones; an indexer makes
			// GetValue with null arguments throw.
			foreach (PropertyInfo pi in t.GetProperties())
			{
				if (pi.CanRead && pi.GetIndexParameters().Length == 0)
				{
					if (! context.TraverseEqualityToChild(pi.GetValue(a, null), pi.GetValue(b, null), pi.Name))
						return false;
				}
			}
			return true;
		}
		
		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			return this;
		}
	}
}
