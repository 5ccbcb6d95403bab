/*
 * Compares two boxed Guid values by value.
 */
using System;

namespace Selledor.Utils.EqualityHints
{
	public class KnownTypes : EqualityHint
	{
		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			return (a is Guid && b is Guid);
		}

		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			if (a is Guid && b is Guid)
			{
				Guid g1 = (Guid)a;
				Guid g2 = (Guid)b;

				return (g1 == g2);
			}
			// Reached only when AreEquals is called on a non-Guid pair without HintApplies having
			// accepted it.
			throw new ArgumentException("No applicable hint");
		}
		
		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			return this;
		}
	}
}
