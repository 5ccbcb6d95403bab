using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Selledor.Baseline.Risk.Config
{
    /// <summary>
    /// <remarks/>
    /// </summary>
    [GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public enum DistributionProfile {
        
        /// <remarks/>
        Normal,
        
        /// <remarks/>
        Erlang2,
        
        /// <remarks/>
        Erlang10,

        /// <remarks/>
        LogNormal,

        /// <remarks/>
        SampleData
    }

    /// <summary>
    /// <remarks/>
    /// </summary>
    [GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public enum DistributionPercentiles {
        
        /// <remarks/>
        [XmlEnumAttribute("80_20")]
        Item80_20,
        
        /// <remarks/>
        [XmlEnumAttribute("90_10")]
        Item90_10,
        
        /// <remarks/>
        [XmlEnumAttribute("99_1")]
        Item99_1,
    }

    /// <summary>
    /// <remarks/>
    /// </summary>
    [GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public enum DistributionProbableWeight {
        
        /// <remarks/>
        Low,
        
        /// <remarks/>
        Medium,
        
        /// <remarks/>
        Hight,
    }
}
