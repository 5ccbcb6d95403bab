namespace Selledor.Baseline.Risk.Config
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("risk_config", Namespace="http://tempuri.org/RiskConfig.xsd", IsNullable=false)]
    public class RiskConfig {
        
        private TimeSimulation time_simulationField;
        
        private CostSimulation cost_simulationField;
        
        private CashflowSimulation cashflow_simulationField;
        
        /// <remarks/>
        public TimeSimulation time_simulation {
            get {
                return this.time_simulationField;
            }
            set {
                this.time_simulationField = value;
            }
        }
        
        /// <remarks/>
        public CostSimulation cost_simulation {
            get {
                return this.cost_simulationField;
            }
            set {
                this.cost_simulationField = value;
            }
        }
        
        /// <remarks/>
        public CashflowSimulation cashflow_simulation {
            get {
                return this.cashflow_simulationField;
            }
            set {
                this.cashflow_simulationField = value;
            }
        }
    }
        
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeSimulation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CostSimulation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CashflowSimulation))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public class Simulation {
        
        private SimulationConfig base_configField;
        
        private Milestone[] milestones_configField;
        
        private Summary[] summaries_configField;
        
        private Task[] tasks_configField;
        
        private Distribution global_distributionField;

		private int iterationsField;
        
        private int partial_iterationsField;
        
        private int paretto_sizeField;
        
        private bool discard_external_riskField;

		// T023175
		private bool include_er_in_paretoField;
        
        /// <remarks/>
        public Simulation() {
            this.paretto_sizeField = 10;
            this.discard_external_riskField = false;
			// T023175
			this.include_er_in_paretoField = true;
        }
        
        /// <remarks/>
        public SimulationConfig base_config {
            get {
                return this.base_configField;
            }
            set {
                this.base_configField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("milestone", IsNullable=false)]
        public Milestone[] milestones_config {
            get {
                return this.milestones_configField;
            }
            set {
                this.milestones_configField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("summary", IsNullable=false)]
        public Summary[] summaries_config {
            get {
                return this.summaries_configField;
            }
            set {
                this.summaries_configField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("task", IsNullable=false)]
        public Task[] tasks_config {
            get {
                return this.tasks_configField;
            }
            set {
                this.tasks_configField = value;
            }
        }
        
        /// <remarks/>
        public Distribution global_distribution {
            get {
                return this.global_distributionField;
            }
            set {
                this.global_distributionField = value;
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
        public int partial_iterations {
            get {
                return this.partial_iterationsField;
            }
            set {
                this.partial_iterationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(10)]
        public int paretto_size {
            get {
                return this.paretto_sizeField;
            }
            set {
                this.paretto_sizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool discard_external_risk {
            get {
                return this.discard_external_riskField;
            }
            set {
                this.discard_external_riskField = value;
            }
        }

		// T023175
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		public bool include_er_in_pareto {
			get {
				return this.include_er_in_paretoField;
			}
			set {
				this.include_er_in_paretoField = value;
			}
		}
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public class TimeSimulation : Simulation {
        
        private WorkingDaysMode calculation_methodField;
        
        /// <remarks/>
        public TimeSimulation() {
            this.calculation_methodField = WorkingDaysMode.WORKING_DAYS;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(WorkingDaysMode.WORKING_DAYS)]
        public WorkingDaysMode calculation_method {
            get {
                return this.calculation_methodField;
            }
            set {
                this.calculation_methodField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public class CostSimulation : Simulation {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public class CashflowSimulation : Simulation {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public class SimulationConfig {
        
        private bool entity_paretoField;
        
        private bool path_paretoField;
        
        private bool histogramField;
        
        private bool percentilesField;
        
        private bool critical_path_paretoField;
        
        private bool critical_task_paretoField;
        
        private bool critical_task_paretoFieldSpecified;
        
        private bool wbs_propagate_external_risksField;
        
        private bool cashflow_functionField;

		private bool variance_paretoField;
        
        /// <remarks/>
        public SimulationConfig() {
            this.entity_paretoField = false;
            this.path_paretoField = false;
            this.histogramField = false;
            this.percentilesField = false;
            this.critical_path_paretoField = false;
            this.wbs_propagate_external_risksField = true;
            this.cashflow_functionField = false;
			this.variance_paretoField = false;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool entity_pareto {
            get {
                return this.entity_paretoField;
            }
            set {
                this.entity_paretoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool path_pareto {
            get {
                return this.path_paretoField;
            }
            set {
                this.path_paretoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool histogram {
            get {
                return this.histogramField;
            }
            set {
                this.histogramField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool percentiles {
            get {
                return this.percentilesField;
            }
            set {
                this.percentilesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool critical_path_pareto {
            get {
                return this.critical_path_paretoField;
            }
            set {
                this.critical_path_paretoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool critical_task_pareto {
            get {
                return this.critical_task_paretoField;
            }
            set {
                this.critical_task_paretoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool critical_task_paretoSpecified {
            get {
                return this.critical_task_paretoFieldSpecified;
            }
            set {
                this.critical_task_paretoFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool wbs_propagate_external_risks {
            get {
                return this.wbs_propagate_external_risksField;
            }
            set {
                this.wbs_propagate_external_risksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool cashflow_function {
            get {
                return this.cashflow_functionField;
            }
            set {
                this.cashflow_functionField = value;
            }
        }

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(false)]
		public bool variance_pareto {
			get {
				return this.variance_paretoField;
			}
			set {
				this.variance_paretoField = value;
			}
		}
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public class Distribution {
        
        private DistributionProfile profileField;
        
        private DistributionPercentiles percentilesField;
        
        private DistributionProbableWeight probable_weightField;
        
        private bool customField;
        
        private double best_coefficientField;
        
        private double probable_coefficientField;
        
        private double worst_coefficientField;
        
        private double stdev_coefficientField;
        
        /// <remarks/>
        public Distribution() {
            this.profileField = DistributionProfile.Normal;
            this.percentilesField = DistributionPercentiles.Item90_10;
            this.probable_weightField = DistributionProbableWeight.Medium;
            this.customField = false;
            this.best_coefficientField = 0D;
            this.probable_coefficientField = 0D;
            this.worst_coefficientField = 0D;
			this.stdev_coefficientField = 0D;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(DistributionProfile.Normal)]
        public DistributionProfile profile {
            get {
                return this.profileField;
            }
            set {
                this.profileField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(DistributionPercentiles.Item90_10)]
        public DistributionPercentiles percentiles {
            get {
                return this.percentilesField;
            }
            set {
                this.percentilesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(DistributionProbableWeight.Medium)]
        public DistributionProbableWeight probable_weight {
            get {
                return this.probable_weightField;
            }
            set {
                this.probable_weightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double best_coefficient {
            get {
                return this.best_coefficientField;
            }
            set {
                this.best_coefficientField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double probable_coefficient {
            get {
                return this.probable_coefficientField;
            }
            set {
                this.probable_coefficientField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double worst_coefficient {
            get {
                return this.worst_coefficientField;
            }
            set {
                this.worst_coefficientField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double stdev_coefficient {
            get {
                return this.stdev_coefficientField;
            }
            set {
                this.stdev_coefficientField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public class Task {
        
        private SimulationConfig configField;
        
        private string idField;
        
        /// <remarks/>
        public SimulationConfig config {
            get {
                return this.configField;
            }
            set {
                this.configField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public class Summary {
        
        private SimulationConfig configField;
        
        private string idField;
        
        /// <remarks/>
        public SimulationConfig config {
            get {
                return this.configField;
            }
            set {
                this.configField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
        
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/RiskConfig.xsd")]
    public class Milestone {
        
        private SimulationConfig configField;
        
        private string idField;
        
        /// <remarks/>
        public SimulationConfig config {
            get {
                return this.configField;
            }
            set {
                this.configField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
}
