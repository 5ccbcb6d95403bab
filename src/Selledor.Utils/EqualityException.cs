using System;

namespace Selledor.Utils
{
	/// <summary>
	/// Thrown by the equality check when two values differ or cannot be compared.
	/// </summary>
	[Serializable]
	public class EqualityException : Exception
	{
		public EqualityException(string message)
			: base(message)
		{
		}
	}
}
