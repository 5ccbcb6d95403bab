/*
 * Thrown by CanRemoveAssociation to refuse a removal, for example when a conditional relationship
 * has two or fewer targets.
 */
namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Not enought associations
	/// </summary>
	public class CannotRemoveAssociationException : RemoveAssociationException
	{
		public CannotRemoveAssociationException()
		{
		}

		public CannotRemoveAssociationException(string message)
			: base(message)
		{
		}
	}
}
