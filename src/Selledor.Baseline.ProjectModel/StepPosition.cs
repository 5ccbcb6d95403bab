namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Where the step will be resized
	/// </summary>
	public enum StepPosition {
		Start, End
	}
}
