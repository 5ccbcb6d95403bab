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
    public class AnchorReference {
    
        private string idField;
        
        private int anchorField;
        
        private AnchorReferenceType typeField;
    
        private string nameField;

        public override bool Equals(object obj)
        {
            if (!(obj is AnchorReference)) {
                return false;
            }

            AnchorReference other = (AnchorReference)obj;

            return other.anchorField == this.anchorField
                && other.idField.Equals(this.idField) && other.typeField.Equals(this.typeField);
        }

        public override int GetHashCode()
        {
            return this.idField.GetHashCode() + this.anchorField.GetHashCode() + this.typeField.GetHashCode();
        }
        
        public AnchorReference()
        {
            this.nameField = ""; // Default value;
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
        public int anchor {
            get {
                return this.anchorField;
            }
            set {
                this.anchorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AnchorReferenceType type {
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
    }
}
