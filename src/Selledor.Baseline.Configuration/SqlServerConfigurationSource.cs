/*
 * Stores configurations for one context through an IConfigurationDao, organized as a tree linked
 * by ParentId. Init has to run before the other members when no DAO was supplied, because it
 * builds a SqlConfigurationDao from a connection string in the initial configuration. Each read
 * fetches the context's schema from the DAO. GetConfiguration(Guid) then layers the chain of
 * ancestors onto the requested configuration, and add, remove and move operate on nodes of the
 * tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Selledor.Baseline.DAO;
using Selledor.Baseline.Configuration.XML.Schema;
using Selledor.Baseline.Configuration.XML.Data;
using Section = Selledor.Baseline.Configuration.XML.Data.Section;

namespace Selledor.Baseline.Configuration
{
    public class SqlServerConfigurationSource : IConfigurationSource, IBasicConfigurationSource
    {
        /// <summary>
        /// Null until it is set by the constructor, the property or Init; every
        /// IConfigurationSource member below dereferences it.
        /// </summary>
        private IConfigurationDao configurationDao;
        private string configurationContext;

        public IConfigurationDao ConfigurationDao {
            get { return configurationDao; }
            set { configurationDao = value; }
        }

        public SqlServerConfigurationSource(string context)
        {
            configurationContext = context;
        }

        public SqlServerConfigurationSource(string context, IConfigurationDao configurationDao) : this(context)
        {
            this.configurationDao = configurationDao;
        }

        #region IConfigurationSource Members

        public void Init(IConfigurationSource initialConfig)
        {
            // An injected DAO is kept, and Init builds one only when none was given.
            if (configurationDao == null)
            {
                string connectionStr;
                try
                {
                    // The bare catch turns any failure here, including a null initialConfig or a
                    // missing key, into a ConfigurationSourceException.
                    connectionStr = initialConfig.GetConfiguration()["SelleDor.Baseline.ConnectionString"];
                }
                catch
                {
                    throw new ConfigurationSourceException("Impossible to initialize the SqlServerConfigurationSource in the context " + configurationContext
                        + " because the 'IConfigurationDao' property is null and there is not a 'SelleDor.Baseline.ConnectionString' entry in the initial configuration.");
                }
                SqlConfigurationDao dao = new SqlConfigurationDao();
                dao.ConnectionSource = new SqlConnectionSource(connectionStr);
                configurationDao = dao;
            }
        }

        public string ContextName
        {
            get { return configurationContext; }
        }

        public IConfiguration GetConfiguration()
        {
            // The schema is fetched outside the try, so a failure here is not replaced by the
            // empty-configuration fallback.
            ConfigurationSchema schema = configurationDao.GetConfigurationSchema(ContextName);
            try
            {
                ConfigurationData root = configurationDao.GetRootConfiguration(ContextName);
                return new XMLBasedConfiguration(root, schema);
            }
            catch (ConfigurationSourceException) // if there is no root configuration it should return an empty one
            {
                return new XMLBasedConfiguration(schema);
            }
        }

        public IConfiguration GetConfiguration(Guid configurationId)
        {
            ConfigurationSchema schema = configurationDao.GetConfigurationSchema(ContextName);

            ConfigurationData baseConfiguration = configurationDao.GetConfiguration(configurationId);

            XMLBasedConfiguration currentConfiguration = new XMLBasedConfiguration(baseConfiguration, schema);
            currentConfiguration.RemoveParentConfigurationInformation();

            // For a root configuration the loop never runs and nothing is applied. For a chain
            // C→B→A, the loop applies B as stored, then applies A converted so that all its values
            // are local, then stops because A has no parent; nearer ancestors are therefore
            // applied first.
            ConfigurationData aux = baseConfiguration;
            while (aux.ParentId != null)
            {
                aux = configurationDao.GetConfiguration(aux.ParentId.Value);

                if (!aux.ParentId.HasValue)
                {
                    // In order to create a configuration that will look like an empty shematic configuration (all items and sections local with the schematic values)
                    // we create the temporal configuration
                    XMLBasedConfiguration tempConf = new XMLBasedConfiguration(aux, schema);
                    // and we apply it as it was the parentConfiguration
                    currentConfiguration.ApplyParentConfiguration(tempConf.ConfigurationDataAsAllValuesLocal);
                }
                else
                {
                    currentConfiguration.ApplyParentConfiguration(aux);
                }
            }
            return currentConfiguration;
        }

        public void RemoveConfiguration(Guid configurationId)
        {
            // The tree is walked iteratively with a stack, and each node's children are pushed
            // before the node is removed. For A with children B and C, A is removed first, then C,
            // then B, so a parent is removed before its descendants.
            Stack<Guid> stack = new Stack<Guid>();
            stack.Push(configurationId);

            while (stack.Count > 0)
            {
                Guid guid = stack.Pop();

                IList<Guid> childrens = configurationDao.ConfigurationChildrenIds(guid);

                foreach (Guid subIds in childrens)
                {
                    stack.Push(subIds);
                }

                configurationDao.RemoveConfiguration(guid);

            }


        }

        public Guid AddConfiguration(Guid parentId)
        {
            // The generated id is passed on, and it replaces the separate id that
            // CreateEmptyConfiguration assigns.
            Guid id = Guid.NewGuid();

            AddConfiguration(parentId, id);

            return id;
        }

        public void AddConfiguration(Guid? parentId, Guid configurationId)
        {
            ConfigurationSchema schema = configurationDao.GetConfigurationSchema(ContextName);
            ConfigurationData empty = CreateEmptyConfiguration(parentId, schema);
            // Overwrites the random Id set by CreateEmptyConfiguration with the id the caller
            // asked for.
            empty.Id = configurationId;
            configurationDao.SaveConfiguration(empty, parentId);
        }

        /// <summary>
        /// The same data object is removed and then saved under the new parent, so the
        /// configuration keeps its Id.
        /// </summary>
        public void MoveConfiguration(Guid configurationId, Guid newParentId)
        {
            // Get the configuration to move
            ConfigurationData toMove = configurationDao.GetConfiguration(configurationId);

            // Removing it from the DataAccess
            configurationDao.RemoveConfiguration(toMove);

            // Saving it under the new parent
            configurationDao.SaveConfiguration(toMove, newParentId);

        }

        public Guid[] GetChildren(Guid configurationId)
        {
            return configurationDao.ConfigurationChildrenIds(configurationId).ToArray();
        }

        public Guid? GetParent(Guid configurationId)
        {
            return configurationDao.GetConfigurationParentId(configurationId);
        }

        public void SaveConfiguration(IConfiguration config)
        {
            if (!(config is XMLBasedConfiguration)) throw new ArgumentException("This IConfigurationSource only support the XMLBasedConfiguration configuration type, but the type of the given IConfiguration is " + config.GetType().Name);

            // Uses UpdateConfiguration, unlike AddConfiguration, which calls SaveConfiguration for
            // a new record.
            configurationDao.UpdateConfiguration((config as XMLBasedConfiguration).GetPurgedData());
        }

        #endregion

        public IConfiguration GetDefaultConfiguration()
        {
            ConfigurationSchema schema = configurationDao.GetConfigurationSchema(ContextName);
            // Built in memory with no parent and a fresh random Id; nothing is written to the DAO.
            ConfigurationData empty = CreateEmptyConfiguration(null, schema);
            return new XMLBasedConfiguration(empty, schema);
        }

        private ConfigurationData CreateEmptyConfiguration(Guid? parentId, ConfigurationSchema schema)
        {

            ConfigurationData toReturn = new ConfigurationData();

            toReturn.Id = Guid.NewGuid();
            toReturn.ParentId = parentId;
            toReturn.timestamp = DateTime.Now;// Timestamps are always in local time
            toReturn.context = schema.context;
            toReturn.version = schema.version;
            // Only the root section is created, named after the schema root and marked
            // NotConfigured; no items or subsections are added here.
            toReturn.values = new Section();
            toReturn.values.name = schema.root.name;
            toReturn.values.status = Status.NotConfigured;

            return toReturn;
        }
    }
}
