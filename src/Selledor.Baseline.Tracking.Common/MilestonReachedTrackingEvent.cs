namespace Selledor.Baseline.Tracking.Common {
    using System;
using System.Xml.Serialization;
using SelleDor.Baseline.Security.Common;



[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/TrackingEvents.xsd")]
public class MilestonReachedTrackingEvent : TrackingEvent {

	private User branchResponsibleField;
    
    private System.DateTime reachedDateField;	

	[XmlElement("reached_date")]
	public DateTime ReachedDate {
		get {
			return reachedDateField;
		}
		set {
			reachedDateField = value;
		}
	}

	[XmlIgnore]
	public User MilestoneResponsible {
		get {
			return branchResponsibleField;
		}
		set {
			branchResponsibleField = value;
		}
	}


	[XmlIgnore]
	public override TrackingEventKind EventType => TrackingEventKind.MilestoneReached;
}
}
