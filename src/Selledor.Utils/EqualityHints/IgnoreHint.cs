/*
 * A hint that applies to every pair and reports it equal, exposed as one shared instance through
 * Hint.
 */
namespace Selledor.Utils.EqualityHints
{
	public class IgnoreHint : EqualityHint
	{
		static IgnoreHint ignoreHint;
		
		static IgnoreHint()
		{
			ignoreHint = new IgnoreHint();
		}

		public static IgnoreHint Hint
		{
			get { return ignoreHint; }
		}

		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			return true;
		}

		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			return true;
		}

		/// <summary>
		/// Returning itself keeps the hint in every child list, so once in force it makes the whole
		/// subtree below compare equal.
		/// </summary>
		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			return this;
		}
	}
}
