using System;

namespace Selledor.Utils.EqualityHints
{
	/// <summary>
	/// Applies a caller-supplied Comparison&lt;T&gt; to values that are both of type T, and treats
	/// a result of zero as equal.
	/// </summary>
	public class TypeSpecificHint<T> : EqualityHint
	{
		Comparison<T> simpleComparison;

		public TypeSpecificHint(Comparison<T> simpleComparison)
		{
			this.simpleComparison = simpleComparison;
		}

		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			// The is-test fails on null, so a pair with a null never applies.
			return ((a is T) && (b is T));
		}
		
		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			// For example, a comparison of doubles that returns 0 within a tolerance makes 1.0 and
			// 1.0000001 equal.
			return (simpleComparison((T)a, (T)b) == 0);
		}

		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			return this;
		}
	}
}
