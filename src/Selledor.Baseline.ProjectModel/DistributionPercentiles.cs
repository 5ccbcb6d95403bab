namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// The percentile that you what always be in the scale
	/// Default value 80-20
	/// </summary>
	public enum DistributionPercentiles { 
		Item80_20,Item90_10,Item99_1
	}
}
