namespace Selledor.Baseline.Tracking.Common {

    using System.Xml.Serialization;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/TrackingEvents.xsd")]
    public class BranchDecisionTaskSucessor {

        private BranchDecisionTaskSucessorType destTypeField;

        private Guid taskIdField;

        private string taskNameField;

        private string stepNameField;

        private DateTime plannedStartField;

        [System.Xml.Serialization.XmlElementAttribute("dest_type")]
        public BranchDecisionTaskSucessorType DestType {
            get {
                return this.destTypeField;
            }
            set {
                this.destTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("task_id")]
        public System.Guid TaskId {
            get {
                return this.taskIdField;
            }
            set {
                this.taskIdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("task_name")]
        public string TaskName {
            get {
                return this.taskNameField;
            }
            set {
                this.taskNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("step_name")]
        public string StepName {
            get {
                return this.stepNameField;
            }
            set {
                this.stepNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("planned_start")]
        public System.DateTime PlannedStart {
            get {
                return this.plannedStartField;
            }
            set {
                this.plannedStartField = value;
            }
        }
    }
}
