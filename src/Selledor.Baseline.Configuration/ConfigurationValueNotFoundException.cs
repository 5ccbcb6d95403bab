using System;

namespace Selledor.Baseline.Configuration
{
    /// <summary>
    /// A configuration holds no value for the item asked for.
    /// </summary>
    [Serializable]
    public class ConfigurationValueNotFoundException : Exception
    {
        public ConfigurationValueNotFoundException(string message)
            : base(message)
        {
        }
    }
}
