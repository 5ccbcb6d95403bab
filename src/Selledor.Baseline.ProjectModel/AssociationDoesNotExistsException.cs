namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Association does not exits
	/// </summary>
	public class AssociationDoesNotExistsException : RemoveAssociationException
	{
		public AssociationDoesNotExistsException()
		{
		}

		public AssociationDoesNotExistsException(string message)
			: base(message)
		{
		}
	}
}
