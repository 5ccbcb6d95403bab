namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// The distribution profile for the project
	/// Default value Normal
	/// </summary>
	public enum DistributionProfile { 
		Normal,Erlang2, Erlang10, LogNormal, SampleData
	};
}
