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
    [System.Xml.Serialization.XmlRootAttribute("result_collection", Namespace="http://resources.selledor.com/xml/BaselineRiskResult.xsd", IsNullable=false)]
    public class ResultCollection {
        
        private TimeRiskResult time_risk_resultField;
        
        private CostRiskResult cost_risk_resultField;
        
        private CashflowRiskResult cashflow_risk_resultField;
        
        /// <remarks/>
        public TimeRiskResult time_risk_result {
            get {
                return this.time_risk_resultField;
            }
            set {
                this.time_risk_resultField = value;
            }
        }
        
        /// <remarks/>
        public CostRiskResult cost_risk_result {
            get {
                return this.cost_risk_resultField;
            }
            set {
                this.cost_risk_resultField = value;
            }
        }
        
        /// <remarks/>
        public CashflowRiskResult cashflow_risk_result {
            get {
                return this.cashflow_risk_resultField;
            }
            set {
                this.cashflow_risk_resultField = value;
            }
        }
    }
}
