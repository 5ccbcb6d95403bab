/*
 * Keeps configuration values in an in-memory string dictionary, throwing
 * ConfigurationValueNotFoundException when a requested key is absent.
 */
using System.Collections.Generic;

namespace Selledor.Baseline.Configuration
{
    public class HashmapConfiguration : ConfigurationAdapter
    {
        private Dictionary<string, string> values = new Dictionary<string, string>();

        #region ConfigurationAdapter Members

        protected override string GetValue(string key)
        {
            if (!values.ContainsKey(key)) throw new ConfigurationValueNotFoundException("This configuration dont contain a valid value for the item or the given item doesn't exist: " + key);

            return values[key];
        }

        protected override void SetAttrValue(string key, string value)
        {
            // The indexer adds a new key or overwrites an existing one, so the last value set for
            // a key wins.
            values[key] = value;
        }

        #endregion
    }
}
