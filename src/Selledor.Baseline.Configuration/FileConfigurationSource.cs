/*
 * Loads one configuration from XML files and writes it back to the data file. The constructors
 * deserialize a ConfigurationData, and with the two-argument constructor also a
 * ConfigurationSchema, through Serialization and wrap them in an XMLBasedConfiguration kept in
 * theConfiguration. GetConfiguration returns that object, and Refresh rebuilds it from the same
 * files. SaveConfiguration takes the purged data of an XMLBasedConfiguration and serializes it to
 * the data file. The hierarchy queries report a single flat configuration, with no children and no
 * parent.
 */
using System;

using Selledor.Util;

using Selledor.Baseline.Configuration.XML.Schema;
using Selledor.Baseline.Configuration.XML.Data;

namespace Selledor.Baseline.Configuration
{
    public class FileConfigurationSource : IConfigurationSource, IBasicConfigurationSource
    {
        /// <summary>
        /// The object handed out by GetConfiguration; Refresh assigns a new instance here rather
        /// than changing the old one.
        /// </summary>
        private IConfiguration theConfiguration = null;
        private ConfigurationSchema schema = null;
        private ConfigurationData configurationData = null;

        /// <summary>
        /// Stays null when the one-argument constructor is used, and Refresh tests this to decide
        /// whether to reread a schema.
        /// </summary>
        private string schemaFileName;
        private string dataFileName;

        public FileConfigurationSource(string schemaFileName, string dataFileName)
        {
            this.schemaFileName = schemaFileName;
            this.dataFileName = dataFileName;
            // Both files are read during construction, so later GetConfiguration calls do no file
            // access.
            schema = Serialization.DeserializeFromFile<ConfigurationSchema>(schemaFileName);
            configurationData = Serialization.DeserializeFromFile<ConfigurationData>(dataFileName);
            theConfiguration = new XMLBasedConfiguration(configurationData, schema);
        }

        /// <summary>
        /// Without a schema file name, Refresh rereads only the data file.
        /// </summary>
        public FileConfigurationSource(string dataFileName)
        {
            this.dataFileName = dataFileName;
            configurationData = Serialization.DeserializeFromFile<ConfigurationData>(dataFileName);
            theConfiguration = new XMLBasedConfiguration(configurationData);
        }
        /// <summary>
        /// Rereads the data file, and the schema file when one was given, and replaces the
        /// configuration object, so instances handed out earlier keep the old values.
        /// </summary>
        public void Refresh()
        {
            if (schemaFileName == null)
            {
                configurationData = Serialization.DeserializeFromFile<ConfigurationData>(dataFileName);
                theConfiguration = new XMLBasedConfiguration(configurationData);
                return;
            }
            // The schema, data and configuration fields are all reassigned, so they stay
            // consistent with each other after a refresh.
            schema = Serialization.DeserializeFromFile<ConfigurationSchema>(schemaFileName);
            configurationData = Serialization.DeserializeFromFile<ConfigurationData>(dataFileName);
            theConfiguration = new XMLBasedConfiguration(configurationData, schema);
        }

        #region IConfigurationSource Members

        /// <summary>
        /// Does nothing because the constructor has already loaded everything, so a container can
        /// pass any initial source, including null.
        /// </summary>
        public void Init(IConfigurationSource initialConfig)
        {
        }

        public string ContextName
        {
            // Read from the loaded data rather than stored separately, so it follows whatever
            // context a Refresh loads.
            get { return configurationData.context; }
        }

        public IConfiguration GetConfiguration()
        {
            return theConfiguration;
        }

        public IConfiguration GetConfiguration(Guid configurationId)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IConfiguration GetDefaultConfiguration()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void RemoveConfiguration(Guid configurationId)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Guid AddConfiguration(Guid parentId)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void AddConfiguration(Guid? parentId, Guid configurationId)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void MoveConfiguration(Guid configurationId, Guid newParentId)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Guid[] GetChildren(Guid configurationId)
        {
            // A file source holds one configuration, so it never reports children.
            return new Guid[] { };
        }

        public Guid? GetParent(Guid configurationId)
        {
            return null;
        }

        public void SaveConfiguration(IConfiguration config)
        {
            if (!(config is XMLBasedConfiguration)) throw new ArgumentException("This IConfigurationSource only support the XMLBasedConfiguration configuration type, but the type of the given IConfiguration is " + config.GetType().Name);

            // This local hides the field of the same name, so neither the field nor
            // theConfiguration changes; GetConfiguration keeps returning the same object until
            // Refresh.
            ConfigurationData configurationData = (config as XMLBasedConfiguration).GetPurgedData();
            // Only the data file is written; the schema file is left untouched.
            Serialization.SerializeToFile(configurationData, dataFileName);
        }

        #endregion
    }
}
