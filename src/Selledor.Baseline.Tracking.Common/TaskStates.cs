namespace Selledor.Baseline.Tracking.Common {



using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/TrackingStatus.xsd")]
public enum TaskStates {
    
    Future,
    
    Pending,
    
    Delayed,

	UnattendedDelayed,
    
    InProgress,

	UnattendedInPogress,
    
    Finished,
    
    Discared,
}
}
