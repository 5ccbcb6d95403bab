using System;
using System.Xml.Serialization;
using Selledor.Util;

namespace Selledor.Baseline.Configuration.XML.Data
{
    /// <summary>
    /// One node of a context's settings tree (ConfigurationData.xsd): its id, its parent's id (null
    /// for the root), its context and the values, a tree of sections and attributes under the
    /// schema's root name.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationData.xsd")]
    [XmlRoot("configuration_data", Namespace = "http://resources.selledor.com/xml/ConfigurationData.xsd", IsNullable = false)]
    public partial class ConfigurationData
    {
        public string context;

        public string version;

        public DateTime timestamp;

        public Section values;

        private Guid id;
        private Guid? parentId;

        public ConfigurationData()
        {
        }

        /// <summary>
        /// A deep copy: the values tree is copied, so changing the copy leaves the original as is.
        /// </summary>
        public ConfigurationData(ConfigurationData data)
        {
            context = data.context;
            version = data.version;
            timestamp = data.timestamp;
            id = data.id;
            parentId = data.parentId;
            values = data.values == null ? null : Serialization.CloneBySerialization(data.values);
        }

        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        public Guid? ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }
    }
}
