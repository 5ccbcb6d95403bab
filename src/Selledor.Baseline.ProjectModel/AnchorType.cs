namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// The type of anchor that containts a relationship anchor
	/// </summary>
	public enum AnchorType
	{ 
		Task,
		Milestone,
		Benefit
	}
}
