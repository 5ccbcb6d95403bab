using System;

namespace Selledor.Utils.EqualityHints
{
	public class IgnoreStringCasing : EqualityHint
	{
		
		
		
		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			// Applies if either side is a string; a non-null non-string on the other side is
			// reported as unequal.
			return ( a is string || b is string);
		}

		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			if (Tools.AllNulls(a,b))
				return true;
			
			
			if (Tools.SomeNull(a,b))
				return false;
			
			if (!(a is string) || !(b is string))
				return false;
			
			// ToUpper uses the current culture, so the result can vary with culture.
			return ((string)a).ToUpper() == ((string)b).ToUpper();
		}
		
		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			return this;
		}
	}
}
