/*
 * Compares strings with the string == operator, which compares contents, and treats null and the
 * empty string as equal. HintApplies accepts only pairs in which both values are non-null strings.
 */
namespace Selledor.Utils.EqualityHints
{
	public class StringType : EqualityHint
	{
		bool emptyStringEqualsNull;
		
		public StringType()
		{
			emptyStringEqualsNull = false;
		}
		
		public StringType(bool emptyStringEqualsNull)
		{
			this.emptyStringEqualsNull = emptyStringEqualsNull;
		}
		
		public override bool HintApplies(object a, object b, EqualityContext context)
		{
			return a is string && b is string;
		}

		public override bool AreEquals(object a, object b, EqualityContext context)
		{
			string sa = (string)a;
			string sb = (string)b;
			
			// Two nulls, or two strings with the same characters, are equal here.
			if (sa == sb)
				return true;
			
			if ((sa == null) && (sb == ""))
				return true;
			
			if ((sa == "") && (sb == null))
				return true;

			return false;
		}

		public override EqualityHint CopyToInnerEquality(EqualityContext context)
		{
			return this;
		}
	}
}
