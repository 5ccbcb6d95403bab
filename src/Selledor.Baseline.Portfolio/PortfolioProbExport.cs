using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selledor.Baseline.Portfolio
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/Portfolio.xsd")]
    public class ExternalRiskAssociation
    {
        private bool muteField;
        private bool isConverted;
        private string idField;
        private string external_risk_unique_idField;
        private decimal risk_bestField;
        private decimal risk_probableField;
        private decimal risk_worstField;
        private ExternalRiskAssociationExternal_risk_type external_risk_typeField;
        private ExternalRiskAssociationTarget_summary target_summaryField;

        [XmlAttributeAttribute()]
        public bool mute
        {
            get
            {
                return this.muteField;
            }
            set
            {
                this.muteField = value;
            }
        }

        [XmlAttributeAttribute("is_converted")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsConverted
        {
            get { return this.isConverted; }
            set { this.isConverted = value; }
        }

        [XmlAttributeAttribute()]
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string external_risk_unique_id
        {
            get
            {
                return this.external_risk_unique_idField;
            }
            set
            {
                this.external_risk_unique_idField = value;
            }
        }

        [XmlAttributeAttribute()]
        public decimal risk_best
        {
            get
            {
                return this.risk_bestField;
            }
            set
            {
                this.risk_bestField = value;
            }
        }

        [XmlAttributeAttribute()]
        public decimal risk_probable
        {
            get
            {
                return this.risk_probableField;
            }
            set
            {
                this.risk_probableField = value;
            }
        }

        [XmlAttributeAttribute()]
        public decimal risk_worst
        {
            get
            {
                return this.risk_worstField;
            }
            set
            {
                this.risk_worstField = value;
            }
        }

        [XmlAttributeAttribute()]
        public ExternalRiskAssociationExternal_risk_type external_risk_type
        {
            get
            {
                return this.external_risk_typeField;
            }
            set
            {
                this.external_risk_typeField = value;
            }
        }

        [XmlAttributeAttribute()]
        public ExternalRiskAssociationTarget_summary target_summary
        {
            get
            {
                return this.target_summaryField;
            }
            set
            {
                this.target_summaryField = value;
            }
        }
    }
    
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [DebuggerStepThroughAttribute()]
    [XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/Portfolio.xsd")]
    public class ExternalRisk
    {
    
    private string nameField;
    
    private long colourField;
    
    private bool muteField;
    
    private string idField;
    
    [XmlAttributeAttribute()]
    public string name
    {
        get
        {
            return this.nameField;
        }
        set
        {
            this.nameField = value;
        }
    }
    
    [XmlAttributeAttribute()]
    public long colour
    {
        get
        {
            return this.colourField;
        }
        set
        {
            this.colourField = value;
        }
    }
    
    [XmlAttributeAttribute()]
    public bool mute
    {
        get
        {
            return this.muteField;
        }
        set
        {
            this.muteField = value;
        }
    }
    
    [XmlAttributeAttribute()]
    public string id
    {
        get
        {
            return this.idField;
        }
        set
        {
            this.idField = value;
        }
    }
    }
}
