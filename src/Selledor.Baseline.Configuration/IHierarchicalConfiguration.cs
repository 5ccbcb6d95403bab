namespace Selledor.Baseline.Configuration
{
    /// <summary>
    /// Represents an hierarchical configuration.
    /// </summary>
    public interface IHierarchicalConfiguration : IConfiguration
    {
        /// <summary>
        /// Determines whether the specified key is mandatory.
        /// </summary>
        /// <param name="key">The key to check.</param>
        /// <returns> <c>true</c> if the specified key is mandatory otherwise <c>false</c>.</returns>
        bool IsMandatory(string key);

        /// <summary>
        /// Determines whether the specified key is read only.
        /// </summary>
        /// <param name="key">The key to check.</param>
        /// <returns> <c>true</c> if the specified key is read only otherwise <c>false</c>.</returns>
        bool IsReadOnly(string key);

        /// <summary>
        /// Determines whether the specified key is local.
        /// </summary>
        /// <param name="key">The key to check.</param>
        /// <returns> <c>true</c> if the specified key is local otherwise <c>false</c>.</returns>
        bool IsLocal(string key);

        /// <summary>
        /// Sets the mandatory status of the specified key.
        /// </summary>
        /// <param name="key">The key to set.</param>
        /// <param name="value">if set to <c>true</c> the key is mandatory otherwise,
        /// it is some default mechanism.</param>
        void SetMandatoryStatus(string key, bool value);

        /// <summary>
        /// Sets the local status of the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">if set to <c>true</c> [value] is local otherwise,
        /// it is some default mechanism.</param>
        void SetLocalStatus(string key, bool value);

        /// <summary>
        /// Determines whether the specified key has a parent.
        /// </summary>
        /// <param name="key">The key to check.</param>
        /// <returns> <c>true</c> if the specified key has a parent otherwise <c>false</c>.</returns>
        bool HasParent(string key);

        /// <summary>
        /// Gets the string parent value for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns> The value for the specified key.</returns>
        string StringParentValue(string key);

        /// <summary>
        /// Gets the long parent value for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns> The value for the specified key.</returns>
        long LongParentValue(string key);

        /// <summary>
        /// Gets the double parent value for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns> The value for the specified key.</returns>
        double DoubleParentValue(string key);

        /// <summary>
        /// Gets the byte array parent value for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns> The value for the specified key.</returns>
        byte[] ByteParentArrayValue(string key);

        /// <summary>
        /// Gets the boolean parent value for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns> The value for the specified key.</returns>
        bool BooleanParentValue(string key);

        /// <summary>
        /// Resets to default the value for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
		void ResetToDefault(string key);
	}
}
