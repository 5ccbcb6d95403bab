namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Probable weight of the present value. How do you evaluate the desired date.
	/// Default value Medium
	/// </summary>
	public enum DistributionProbableWeight { 
		Low,Medium,Hight
	}
}
