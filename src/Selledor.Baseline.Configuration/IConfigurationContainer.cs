namespace Selledor.Baseline.Configuration
{
	/// <summary>
	/// Holds the starting configuration source and looks up others by context name.
	/// </summary>
	public interface IConfigurationContainer
	{
		/// <summary>
		/// The initial configuration source used to fetch configurations from external 
		/// sources (i.e. databases).
		/// </summary>
	    IConfigurationSource InitialConfigurationSource { get; set; }
	
	    /// <summary>
	    /// Gets a configuration source by a given context name
	    /// </summary>
	    IConfigurationSource GetSource(string contextName);
	}
}
