using System;
using System.Xml.Serialization;

namespace Selledor.Baseline.Configuration.XML.Schema
{
    /// <summary>
    /// The settings a configuration context offers (ConfigurationSchema.xsd): its context name,
    /// its version and the root section of its tree.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    [XmlRoot("configuration_schema", Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd", IsNullable = false)]
    public partial class ConfigurationSchema
    {
        public string context;

        public string version;

        public Section root;
    }
}
