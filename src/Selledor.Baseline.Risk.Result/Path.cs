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
    public class Path {
    
        private AnchorReference[] anchor_referenceField;
        
        private double percentageField;

        private double positive_percentageField;

        private double negative_percentageField;

        private double valueField;
    
        private bool valueFieldSpecified;
    
        private double total_valueField;

        public override bool Equals(object obj)
        {
            if (!(obj is Path)) {
                return false;
            }

            Path other = (Path) obj;

            if (other.anchor_referenceField.Length != this.anchor_referenceField.Length) {
                return false;
            }

            for (int i = 0; i < this.anchor_referenceField.Length; ++i) {
                if (!this.anchor_referenceField[i].Equals(other.anchor_referenceField[i])) {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            int result = 0;

            for (int i = 0; i < this.anchor_referenceField.Length; ++i) {
                result += this.anchor_referenceField[i].GetHashCode();
            }

            return result;
        }

        public Path()
        {
            this.total_valueField = 0.0;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("anchor_reference")]
        public AnchorReference[] anchor_reference {
            get {
                return this.anchor_referenceField;
            }
            set {
                this.anchor_referenceField = value;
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
    }
}
