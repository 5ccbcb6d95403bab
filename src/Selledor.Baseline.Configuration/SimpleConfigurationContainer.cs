using System.Collections.Generic;

namespace Selledor.Baseline.Configuration
{
    /// <summary>
    /// Maps each context name to its source; the initial source is stored under a reserved key in
    /// the same map.
    /// </summary>
    public class SimpleConfigurationContainer : IConfigurationContainer
    {
        /// <summary>
        /// A source whose ContextName equals this key would replace the initial source.
        /// </summary>
        private static readonly string INITIAL_CONF_SRC = "InitialConfigurationSource";

        private Dictionary<string, IConfigurationSource> map;

        public SimpleConfigurationContainer(IConfigurationSource initial, IList<IConfigurationSource> list)
        {
            map = new Dictionary<string, IConfigurationSource>();

            // Must run before any context is registered, because RegisterContext reads this entry
            // from the map.
            InitialConfigurationSource = initial;

            // Register all the configuration context on the container
            foreach (IConfigurationSource confSource in list)
            {
                RegisterContext(confSource);
            }

        }

        #region IConfigurationContainer Members

        private void RegisterContext(IConfigurationSource confSource)
        {
            // Initialize the given configuration source using the initial one
            confSource.Init(map[INITIAL_CONF_SRC]);

            // Register the configuration source inside the local map
            map[confSource.ContextName] = confSource;
        }

        public IConfigurationSource GetSource(string contextName)
        {
            // An unknown context name throws KeyNotFoundException.
            return map[contextName];
        }

        public IConfigurationSource InitialConfigurationSource
        {
            get
            {
                return map[INITIAL_CONF_SRC];
            }
            set
            {
                // Initialize the given configuration source
                value.Init(null);
                // Register the configuration source inside the local map
                map[INITIAL_CONF_SRC] = value;
            }
        }

        #endregion
    }
}
