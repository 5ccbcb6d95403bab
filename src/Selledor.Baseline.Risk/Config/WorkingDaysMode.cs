using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace Selledor.Baseline.Risk.Config
{
    /// <summary>
    /// <remarks/>
    /// </summary>
    [GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public enum WorkingDaysMode {
        
        /// <remarks/>
        DURATION,
        
        /// <remarks/>
        WORKING_DAYS,
        
        /// <remarks/>
        DURATION_MINUS_WORKING_DAYS,
    }

}
