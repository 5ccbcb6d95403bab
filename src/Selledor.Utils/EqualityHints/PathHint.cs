using System;

namespace Selledor.Utils.EqualityHints
{
	/// <summary>
	/// Limits a hint to one position in the compared graph. It applies only where the context's
	/// current path equals the stored path, and it then delegates to the wrapped hint. It is
	/// carried into children only while their path is still a prefix of the stored one.
	/// </summary>
	public class PathHint  : EqualityHint
	{
		EqualityHint hint;
		EqualityPath path;
		
		public PathHint(EqualityHint hint, EqualityPath path)
		{
			this.hint = hint;
			this.path = path;
		}

		/// <summary>
		/// The string is split on dots. Element components must be written with brackets, as in
		/// "Orders.[0].Total", to match the ones traversal produces.
		/// </summary>
		public static PathHint For(string pathAsString, EqualityHint hint)
		{
			return PathHint.For(new EqualityPath(pathAsString), hint);
		}
		
		public static PathHint For(EqualityPath path, EqualityHint hint)
		{
			return new PathHint(hint, path);
		}

		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			// Applicability depends only on the position, never on the values.
			return this.path.Equals(context.CurrentPath);
		}
		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			 return this.hint.AreEquals(a, b, context);
		}

		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			// With a stored "Orders.Total": at "Orders" the hint is kept, and at "Orders.Total" it
			// is kept because a path is its own parent. At "Customer" or "Orders.Total.X" it is
			// dropped.
			if (context.CurrentPath.ParentOf(this.path))
			{
				return this;
			}
			else
			{
				return null;
			}
		}
	}
}
