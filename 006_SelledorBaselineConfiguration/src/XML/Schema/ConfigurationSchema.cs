using System;
using System.Xml.Serialization;

namespace Selledor.Baseline.Configuration.XML.Schema
{
    /// <summary>
    /// The settings a configuration context offers (ConfigurationSchema.xsd). Only the members its
    /// callers in the DAO and the sources read are here so far; the section tree comes with 006.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    [XmlRoot("configuration_schema", Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd", IsNullable = false)]
    public partial class ConfigurationSchema
    {
        public string context;

        public string version;
    }
}
