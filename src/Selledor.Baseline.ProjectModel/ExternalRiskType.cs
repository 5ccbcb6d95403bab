namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// External risk type load in a Task
	/// </summary>
	public enum ExternalRiskType
	{
		TimeRisk , CostRisk
	}
}
