using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;

namespace Selledor.Baseline.Risk.Result {
    /// <remarks/>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public class TimeRiskResult {
        
        private RiskResult project_durationField;
        
        private MilestoneResult[] milestones_durationField;
        
        private TaskResult[] tasks_durationField;
        
        private SummaryResult[] summaries_durationField;
        
        private int iterationsField;
        
        private bool finishedField;
        
        private int total_iterationsField;
        
        private bool total_iterationsFieldSpecified;
        
        /// <remarks/>
        public RiskResult project_duration {
            get {
                return this.project_durationField;
            }
            set {
                this.project_durationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("milestone", IsNullable=false)]
        public MilestoneResult[] milestones_duration {
            get {
                return this.milestones_durationField;
            }
            set {
                this.milestones_durationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("task", IsNullable=false)]
        public TaskResult[] tasks_duration {
            get {
                return this.tasks_durationField;
            }
            set {
                this.tasks_durationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("summary", IsNullable=false)]
        public SummaryResult[] summaries_duration {
            get {
                return this.summaries_durationField;
            }
            set {
                this.summaries_durationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int iterations {
            get {
                return this.iterationsField;
            }
            set {
                this.iterationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool finished {
            get {
                return this.finishedField;
            }
            set {
                this.finishedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int total_iterations {
            get {
                return this.total_iterationsField;
            }
            set {
                this.total_iterationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool total_iterationsSpecified {
            get {
                return this.total_iterationsFieldSpecified;
            }
            set {
                this.total_iterationsFieldSpecified = value;
            }
        }
    }
}
