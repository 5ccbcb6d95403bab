using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selledor.Baseline.Risk.Result {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public class CashflowRiskResult {
        
        private RiskResult project_cashflowField;

        private SummaryResult[] summaries_cashflowField;
        
        private int iterationsField;
        
        private bool finishedField;
        
        private int total_iterationsField;
        
        private bool total_iterationsFieldSpecified;
        
        /// <remarks/>
        public RiskResult project_cashflow {
            get {
                return this.project_cashflowField;
            }
            set {
                this.project_cashflowField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("summary", IsNullable=false)]
        public SummaryResult[] summaries_cashflow {
            get {
                return this.summaries_cashflowField;
            }
            set {
                this.summaries_cashflowField = value;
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
