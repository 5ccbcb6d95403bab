using System;
using System.Xml.Serialization;

namespace Selledor.Baseline.Configuration.XML.Data
{
    /// <summary>
    /// One node of a context's settings tree (ConfigurationData.xsd): its id, its parent's id (null
    /// for the root) and its context. The values tree comes with 006.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationData.xsd")]
    [XmlRoot("configuration_data", Namespace = "http://resources.selledor.com/xml/ConfigurationData.xsd", IsNullable = false)]
    public partial class ConfigurationData
    {
        public string context;

        public string version;

        public DateTime timestamp;

        private Guid id;
        private Guid? parentId;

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
