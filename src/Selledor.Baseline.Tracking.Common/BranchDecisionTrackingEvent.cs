namespace Selledor.Baseline.Tracking.Common {

    using System.Xml.Serialization;
    using System;
    using SelleDor.Baseline.Security.Common;
    using System.Collections.Generic;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/TrackingEvents.xsd")]
    public class BranchDecisionTrackingEvent : TrackingEvent {

        private List<BranchDecisionTaskSucessor> sucessorsField;

        private User branchResponsibleField;

        private BranchType branchTypeField;

        [XmlIgnore]
        public User BranchResponsible {
            get {
                return this.branchResponsibleField;
            }
            set {
                this.branchResponsibleField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute("sucessors")]
        [System.Xml.Serialization.XmlArrayItemAttribute("sucessor", IsNullable = false)]
        public List<BranchDecisionTaskSucessor> Sucessors {
            get {
                return this.sucessorsField;
            }
            set {
                this.sucessorsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("branch_type")]
        public BranchType BranchType {
            get {
                return this.branchTypeField;
            }
            set {
                this.branchTypeField = value;
            }
        }

        [XmlIgnore]
        public override TrackingEventKind EventType => TrackingEventKind.BranchDesision;
    }
}
