namespace Selledor.Baseline.Configuration
{
	/// <summary>
	/// Typed access to settings by key; each SetValue overload turns its value into a string before
	/// storing.
	/// </summary>
	public interface IConfiguration
	{
		/// <summary>Gets the string value corresponding to the given key</summary>
		/// <param name="key">Key used to identify the requested value</param>
		/// <returns>Requested configuration value</returns>
		/// <throws>ConfigurationValueNotFoundException if key is not found in the configuration</throws>
		string StringValue(string key);
	
		/// <summary>Gets the long value corresponding to the given key</summary>
		/// <param name="key">Key used to identify the requested value</param>
		/// <returns>Requested configuration value</returns>
		/// <throws>ConfigurationValueNotFoundException if key is not found in the configuration</throws>
		long LongValue(string key);
	
		/// <summary>Gets the double value corresponding to the given key</summary>
		/// <param name="key">Key used to identify the requested value</param>
		/// <returns>Requested configuration value</returns>
		/// <throws>ConfigurationValueNotFoundException if key is not found in the configuration</throws>
		double DoubleValue(string key);
	
		/// <summary>Gets the byte[] value corresponding to the given key</summary>
		/// <param name="key">Key used to identify the requested value</param>
		/// <returns>Requested configuration value</returns>
		/// <throws>ConfigurationValueNotFoundException if key is not found in the configuration</throws>
		byte[] ByteArrayValue(string key);
		
		/// <summary>Gets the bool value corresponding to the given key</summary>
		/// <param name="key">Key used to identify the requested value</param>
		/// <returns>Requested configuration value</returns>
		/// <throws>ConfigurationValueNotFoundException if key is not found in the configuration</throws>
		bool BooleanValue(string key);
	
		/// <summary>Sets a string parameter</summary>
		void SetValue(string key, string value);

        /// <summary>Sets a long parameter</summary>
		void SetValue(string key, long value);

		/// <summary>Sets a int parameter</summary>
		void SetValue(string key, int value);
		
		/// <summary>Sets a double parameter</summary>
		void SetValue(string key, double value);

		/// <summary>Sets a float parameter</summary>
		void SetValue(string key, float value);
		
		/// <summary>Sets a byte[] parameter</summary>
		void SetValue(string key, byte[] value);
		
		/// <summary>Sets a bool parameter</summary>
		void SetValue(string key, bool value);
		
		/// <summary>Indexer</summary>
		string this[string key] { get; set; }
	}
}
