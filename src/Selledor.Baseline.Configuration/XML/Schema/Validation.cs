/*
 * Declares the attribute-value rules read from the configuration XML. A Validation element names
 * its concrete rule with xsi:type, and the XmlInclude attributes let XmlSerializer map that type
 * to one of the two subclasses below. Every field is read from an XML attribute of the same name.
 */
using System;
using System.Xml.Serialization;

namespace Selledor.Baseline.Configuration.XML.Schema
{
    /// <summary>
    /// A rule on an attribute's value (a validation with xsi:type NumericMinMaxValidation or
    /// LengthValidation).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    [XmlInclude(typeof(NumericMinMaxValidation))]
    [XmlInclude(typeof(LengthValidation))]
    public class Validation
    {
    }

    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    public class NumericMinMaxValidation : Validation
    {
        /// <summary>
        /// Bounds here are decimal, unlike the whole-number long bounds of LengthValidation.
        /// </summary>
        [XmlAttribute]
        public decimal min;

        [XmlAttribute]
        public decimal max;

        [XmlAttribute]
        public decimal step;

        [XmlAttribute]
        public int decimalPlaces;
    }

    [Serializable]
    [XmlType(Namespace = "http://resources.selledor.com/xml/ConfigurationSchema.xsd")]
    public class LengthValidation : Validation
    {
        [XmlAttribute]
        public long min;

        [XmlAttribute]
        public long max;
    }
}
