namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Cannot remove because delete will cause an deadlock
	/// </summary>
	public class RemoveWillBreakAssociationException : RemoveAssociationException
	{
		public RemoveWillBreakAssociationException()
		{
		}

		public RemoveWillBreakAssociationException(string message)
			: base(message)
		{
		}
	}
}
