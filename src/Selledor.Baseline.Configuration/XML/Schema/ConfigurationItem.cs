using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Selledor.Baseline.Configuration.XML.Schema
{
    /// <summary>
    /// A named node of the schema tree (an item with xsi:type Section or Attribute) and its
    /// localized descriptions.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    [XmlInclude(typeof(Section))]
    [XmlInclude(typeof(Attribute))]
    public class ConfigurationItem
    {
        [XmlArray("description")]
        [XmlArrayItem("locale")]
        public DescriptionLocale[] description;

        [XmlAttribute]
        public string name;
    }

    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    public class Section : ConfigurationItem
    {
        [XmlArray("items")]
        [XmlArrayItem("item")]
        public List<ConfigurationItem> items = new List<ConfigurationItem>();

        /// <summary>
        /// Name of the section's icon among the embedded resources; may be absent.
        /// </summary>
        [XmlAttribute]
        public string icon;
    }

    /// <summary>
    /// A setting: its type, default, validations and, for enums, its values. disables lists, for
    /// a value of this attribute ("TRUE"/"FALSE" for a bool, an enum value), the sibling
    /// attributes that value switches off in the dialog.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    public class Attribute : ConfigurationItem
    {
        [XmlArray("validations")]
        [XmlArrayItem("validation")]
        public List<Validation> validations = new List<Validation>();

        [XmlArray("enum_values")]
        [XmlArrayItem("value")]
        public string[] enum_values;

        [XmlArray("disables")]
        [XmlArrayItem("disable")]
        public Disable[] disables;

        [XmlAttribute]
        public AttributeType type;

        [XmlAttribute]
        public string @default;

        [XmlAttribute]
        [System.ComponentModel.DefaultValue(false)]
        public bool hide;

        [XmlIgnore]
        public List<string> EnumerationsValues
        {
            get { return enum_values == null ? new List<string>() : new List<string>(enum_values); }
        }

        [XmlIgnore]
        public IDictionary<string, List<string>> BoolDisables
        {
            get { return Disables(); }
        }

        [XmlIgnore]
        public IDictionary<string, List<string>> EnumDisables
        {
            get { return Disables(); }
        }

        private IDictionary<string, List<string>> Disables()
        {
            Dictionary<string, List<string>> retValue = new Dictionary<string, List<string>>();
            if (disables != null)
            {
                foreach (Disable disable in disables)
                {
                    retValue[disable.value] = new List<string>(disable.item ?? new string[0]);
                }
            }
            return retValue;
        }
    }

    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    public class Disable
    {
        [XmlElement("item")]
        public string[] item;

        [XmlAttribute]
        public string value;
    }

    /// <summary>
    /// The type written in an attribute's type: string, encrypted_string, bool, double, enum and
    /// long (whole numbers).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    public enum AttributeType
    {
        [XmlEnum("string")] STRING,
        [XmlEnum("encrypted_string")] ENCRYPTED_STRING,
        [XmlEnum("bool")] BOOLEAN,
        [XmlEnum("double")] DOUBLE,
        [XmlEnum("enum")] ENUM,
        [XmlEnum("long")] INT
    }

    /// <summary>
    /// The texts of an item in one language; default marks the one used when no language matches.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    public class DescriptionLocale
    {
        public string title;

        public string desc;

        public string tooltip;

        [XmlArray("enum_options")]
        [XmlArrayItem("option")]
        public List<EnumOptionDescription> enum_options = new List<EnumOptionDescription>();

        [XmlAttribute]
        public string languaje;

        [XmlAttribute]
        [System.ComponentModel.DefaultValue(false)]
        public bool @default;
    }

    /// <summary>
    /// The title shown for one enum value, and its longer description as the element's text.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    public class EnumOptionDescription
    {
        [XmlAttribute]
        public string name;

        [XmlAttribute]
        public string title;

        [XmlText]
        public string description;
    }
}
