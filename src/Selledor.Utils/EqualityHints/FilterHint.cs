/*
 * Wraps another hint and passes both values through a converter before that hint compares them,
 * while applicability is judged on the unconverted values.
 */
using System;

namespace Selledor.Utils.EqualityHints
{
	public class FilterHint : EqualityHint
	{
		EqualityHint hintToFilter;
		Converter<object, object> filter;
		
		
		
		public FilterHint(EqualityHint hintToFilter, Converter<object, object> filter)
		{
			this.hintToFilter = hintToFilter;
			this.filter = filter;
		}

		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			// The inner hint is chosen by the original values but compares the converted ones.
			return hintToFilter.HintApplies(a, b, context);
		}
		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			return hintToFilter.AreEquals(filter(a), filter(b), context);
		}
		/// <summary>
		/// The wrapper carries into every child as it is, and its inner hint's CopyToInnerEquality
		/// is not consulted.
		/// </summary>
		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			return this;
		}
	}
}
