using System;

namespace Selledor.Baseline.Configuration
{
    /// <summary>
    /// An item fixed by an ancestor configuration can't be changed here.
    /// </summary>
    [Serializable]
    public class ConfigurationPermissionException : Exception
    {
        public ConfigurationPermissionException(string message)
            : base(message)
        {
        }
    }
}
