namespace Selledor.Baseline.Tracking.Common {



using System;
using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/TrackingEvents.xsd")]
public class StepMustFinishTrackingEvent : TrackingEvent {
    
    private string currentStepNameField;
    
    private string nextStepNameField;
    
    private int stepField;
    
    private System.DateTime stepPlannedFinishField;
    
    private bool isLastStepField;

    [System.Xml.Serialization.XmlElementAttribute("step")]
    public int Step {
        get {
            return this.stepField;
        }
        set {
            this.stepField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("step_planned_finish")]
    public System.DateTime StepPlannedFinish {
        get {
            return this.stepPlannedFinishField;
        }
        set {
            this.stepPlannedFinishField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("current_step_name")]
    public string CurrentStepName {
        get {
            return this.currentStepNameField;
        }
        set {
            this.currentStepNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("next_step_name")]
    public string NextStepName {
        get {
            return this.nextStepNameField;
        }
        set {
            this.nextStepNameField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("is_last_step")]
    public bool IsLastStep {
        get {
            return this.isLastStepField;
        }
        set {
            this.isLastStepField = value;
        }
    }

    public override string ToString() {
        return base.ToString() + String.Format(" (or one of its steps) must finish at {0}.",StepPlannedFinish);
    }

    [XmlIgnore]
    public override TrackingEventKind EventType => TrackingEventKind.StepMustFinish;
}
}
