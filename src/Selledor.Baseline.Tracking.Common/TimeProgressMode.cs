namespace Selledor.Baseline.Tracking.Common {



using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/TrackingStatus.xsd")]
public enum TimeProgressMode {
    
    Percentaje,
    
    FixedFormula,
    
    TimeBased,

	WeightedStep
}
}
