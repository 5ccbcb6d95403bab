using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Selledor.Baseline.Configuration.XML.Data
{
    /// <summary>
    /// A named node of the values tree (an item with xsi:type Section or Attribute) and how its
    /// value stands towards the parent configuration.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationData.xsd")]
    [XmlInclude(typeof(Section))]
    [XmlInclude(typeof(Attribute))]
    public class Item
    {
        [XmlAttribute]
        public string name;

        [XmlAttribute]
        public Status status;
    }

    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationData.xsd")]
    public class Section : Item
    {
        [XmlArray("items")]
        [XmlArrayItem("item")]
        public List<Item> items = new List<Item>();
    }

    /// <summary>
    /// A value is written as the value element or as the value attribute (value_attr);
    /// parentValue keeps the value inherited from the parent configuration.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationData.xsd")]
    public class Attribute : Item
    {
        public string value;

        public string parentValue;

        [XmlAttribute("value")]
        public string value_attr;
    }

    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationData.xsd")]
    public enum Status
    {
        LOCAL,
        MANDATORY,
        DEFAULT,
        READ_ONLY,
        AS_PARENT,
        NotConfigured
    }
}
