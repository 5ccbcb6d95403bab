namespace Selledor.Baseline.Configuration
{
	/// <summary>
	/// A configuration source that can be filled from another one.
	/// </summary>
	public interface IConfigurationSource : IBasicConfigurationSource
	{
		/// <summary>
		/// Populates the configuration source with values from the given configuration source.
		/// </summary>
		void Init(IConfigurationSource initialConfig);
	}
}
