using System;

namespace Selledor.Baseline.Configuration
{
    /// <summary>
    /// A value does not fit the type or the enumeration its schema attribute declares.
    /// </summary>
    [Serializable]
    public class ConfigurationTypeException : Exception
    {
        public ConfigurationTypeException(string message)
            : base(message)
        {
        }
    }
}
