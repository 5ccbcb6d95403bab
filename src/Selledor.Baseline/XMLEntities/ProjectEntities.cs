namespace Selledor.Baseline.XMLEntities {
    using System.Xml.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Benefit))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Task))]
    public class LeafEntity : MetaEntity {
        private Step[] stepField;
        private ResourceReference[] resource_referenceField;
        private TimePoint fixed_start_dateField;
        private Distribution distributionField;
        private decimal planned_costField;
        private long planned_durationField;
        private bool mutedField;
        private bool fixed_costField;
        private bool fixed_startField;
        private bool dirtyField;
        
        public LeafEntity() {
            this.fixed_startField = false;
            this.dirtyField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("step")]
        public Step[] step {
            get {
                return this.stepField;
            }
            set {
                this.stepField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("resource_reference")]
        public ResourceReference[] resource_reference {
            get {
                return this.resource_referenceField;
            }
            set {
                this.resource_referenceField = value;
            }
        }
        
        public TimePoint fixed_start_date {
            get {
                return this.fixed_start_dateField;
            }
            set {
                this.fixed_start_dateField = value;
            }
        }
        
        public Distribution distribution {
            get {
                return this.distributionField;
            }
            set {
                this.distributionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal planned_cost {
            get {
                return this.planned_costField;
            }
            set {
                this.planned_costField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long planned_duration {
            get {
                return this.planned_durationField;
            }
            set {
                this.planned_durationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool muted {
            get {
                return this.mutedField;
            }
            set {
                this.mutedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool fixed_cost {
            get {
                return this.fixed_costField;
            }
            set {
                this.fixed_costField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool fixed_start {
            get {
                return this.fixed_startField;
            }
            set {
                this.fixed_startField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool dirty {
            get {
                return this.dirtyField;
            }
            set {
                this.dirtyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class Benefit : LeafEntity {
        private Risk gainField;
        private bool gain_mutedField;
        
        public Risk gain {
            get {
                return this.gainField;
            }
            set {
                this.gainField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool gain_muted {
            get {
                return this.gain_mutedField;
            }
            set {
                this.gain_mutedField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class Task : LeafEntity {
        private Risk costField;
        private Risk durationField;
        private bool cost_mutedField;
        private bool duration_mutedField;
        private float completed_weightField;
        private bool impact_riskField;
        private double impact_risk_probabilityField;
        private decimal invariable_costField;

        public Task() {
            this.completed_weightField = ((float)(0));
            this.impact_riskField = false;
            this.impact_risk_probabilityField = ((double)(0));
            this.invariable_costField = new decimal(0);
        }
        
        public Risk cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
            }
        }
        
        public Risk duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool cost_muted {
            get {
                return this.cost_mutedField;
            }
            set {
                this.cost_mutedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool duration_muted {
            get {
                return this.duration_mutedField;
            }
            set {
                this.duration_mutedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "0")]
        public float completed_weight {
            get {
                return this.completed_weightField;
            }
            set {
                this.completed_weightField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool impact_risk {
            get {
                return this.impact_riskField;
            }
            set {
                this.impact_riskField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(((double)(0)))]
        public double impact_risk_probability {
            get {
                return this.impact_risk_probabilityField;
            }
            set {
                this.impact_risk_probabilityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(typeof(decimal), "0")]
        public decimal invariable_cost {
            get {
                return this.invariable_costField;
            }
            set {
                this.invariable_costField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class Summary : MetaEntity {
        
        private Task[] taskField;
        
        private Benefit[] benefitField;
        
        private Summary[] summaryField;
        
        private ResourceReference[] resource_referenceField;
        
        [System.Xml.Serialization.XmlElementAttribute("task")]
        public Task[] task {
            get {
                return this.taskField;
            }
            set {
                this.taskField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("benefit")]
        public Benefit[] benefit {
            get {
                return this.benefitField;
            }
            set {
                this.benefitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("summary")]
        public Summary[] summary {
            get {
                return this.summaryField;
            }
            set {
                this.summaryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("resource_reference")]
        public ResourceReference[] resource_reference {
            get {
                return this.resource_referenceField;
            }
            set {
                this.resource_referenceField = value;
            }
        }
    }
}
