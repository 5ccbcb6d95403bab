using System;

namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Exception for remove association
	/// </summary>
	public class RemoveAssociationException : System.Exception
	{
		public RemoveAssociationException()
		{
		}

		public RemoveAssociationException(string message)
			: base(message)
		{
		}
	}
}
