using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;

namespace Selledor.Baseline.Risk.Result 
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public class Entity {
    
        private string idField;
    
        private double percentageField;
    
        private double positive_percentageField;
    
        private double negative_percentageField;
    
        private EntityType typeField;
    
        private string nameField;
    
        private double valueField;
    
        private bool valueFieldSpecified;
    
        private double total_valueField;
    
        private double cost_or_durationField;
    
        private bool cost_or_durationFieldSpecified;

        private double lars_meanField;

        private double lars_stddevField;

        private double lars_stddev_percentageField;

        private double lars_stddev_negative_percentageField;

        private double lars_stddev_positive_percentageField;

        public override bool Equals(object obj)
        {
            if (!(obj is Entity)) {
                return false;
            }

            Entity other = (Entity) obj;

            return other.idField.Equals(this.id) && other.typeField.Equals(this.typeField);
        }

        public override int GetHashCode()
        {
            return this.idField.GetHashCode() + this.typeField.GetHashCode();
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double lars_mean {
            get {
                return this.lars_meanField;
            }
            set {
                this.lars_meanField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double lars_stddev {
            get {
                return this.lars_stddevField;
            }
            set {
                this.lars_stddevField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double lars_stddev_percentage {
            get {
                return this.lars_stddev_percentageField;
            }
            set {
                this.lars_stddev_percentageField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double lars_stddev_negative_percentage {
            get {
                return this.lars_stddev_negative_percentageField;
            }
            set {
                this.lars_stddev_negative_percentageField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double lars_stddev_positive_percentage {
            get {
                return this.lars_stddev_positive_percentageField;
            }
            set {
                this.lars_stddev_positive_percentageField = value;
            }
        }
        
        public Entity()
        {
            this.nameField = ""; // Default value;
            this.total_valueField = 0.0;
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double positive_percentage {
            get {
                return this.positive_percentageField;
            }
            set {
                this.positive_percentageField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double negative_percentage {
            get {
                return this.negative_percentageField;
            }
            set {
                this.negative_percentageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EntityType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute("")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool valueSpecified {
            get {
                return this.valueFieldSpecified;
            }
            set {
                this.valueFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0D)]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double total_value {
            get {
                return this.total_valueField;
            }
            set {
                this.total_valueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double cost_or_duration {
            get {
                return this.cost_or_durationField;
            }
            set {
                this.cost_or_durationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cost_or_durationSpecified {
            get {
                return this.cost_or_durationFieldSpecified;
            }
            set {
                this.cost_or_durationFieldSpecified = value;
            }
        }
    }
}
