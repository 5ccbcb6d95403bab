/*
 * Declares storage for configuration schemas, looked up by context name, and for trees of
 * Guid-identified configuration data, where each node is saved with an optional parent id and the
 * root is fetched by context name.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.Configuration.XML.Data;
using Selledor.Baseline.Configuration.XML.Schema;

namespace Selledor.Baseline.DAO
{
	public interface IConfigurationDao
	{
		// CONFIGURATION SCHEMA
		void SaveConfigurationSchema(ConfigurationSchema schema);

		bool ExistConfigurationSchema(string contextName);

		ConfigurationSchema GetConfigurationSchema(string contextName);

		void RemoveConfigurationSchema(ConfigurationSchema schema);

		void RemoveConfigurationSchema(string contextName);

		// CONFIGURATION DATA
		void SaveConfiguration(ConfigurationData data, Guid? parent);

		void UpdateConfiguration(ConfigurationData data);

		List<Guid> ConfigurationChildrenIds(Guid parentId);

		List<Guid> ConfigurationChildrenIds(ConfigurationData data);

		ConfigurationData GetConfiguration(Guid id);

		void RemoveConfiguration(ConfigurationData data);

		void RemoveConfiguration(Guid id);

        ConfigurationData GetRootConfiguration(string contextname);

        /// <summary>
        /// The nullable result leaves room for a node with no parent id.
        /// </summary>
        Guid? GetConfigurationParentId(Guid configurationId);
	}
}
