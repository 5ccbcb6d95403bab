using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selledor.Baseline.Portfolio
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/Portfolio.xsd")]
    public class ProjectLink: PortfolioEntity {

        private double timeEarnedValueField;

        private string responsibleField;

        private ProjectStatus statusField;

        private bool trackingEnabledField;

        private string idProjectSchemaField;

        private System.Collections.Generic.List<ExternalRisk> external_risk_poolField;

        private System.Collections.Generic.List<ExternalRiskAssociation> external_risk_assocsField;

        private ProjectLinkProperties project_propertiesField;
        
        [System.Xml.Serialization.XmlAttributeAttribute("id_project_schema")]
        public string IdProjectSchema {
            get {
                return this.idProjectSchemaField;
            }
            set {
                this.idProjectSchemaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("time_earned_value")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public double TimeEarnedValue {
            get {
                return this.timeEarnedValueField;
            }
            set {
                this.timeEarnedValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("responsible")]
        public string Responsible {
            get {
                return this.responsibleField;
            }
            set {
                this.responsibleField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(ProjectStatus.Planning)]
        [System.Xml.Serialization.XmlAttributeAttribute("status")]
        public ProjectStatus Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("tracking_enabled")]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool TrackingEnabled {
            get {
                return this.trackingEnabledField;
            }
            set {
                this.trackingEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("external_risk", IsNullable=true)]
        public System.Collections.Generic.List<ExternalRisk> external_risk_pool
        {
            get {
                return this.external_risk_poolField;
            }
            set {
                this.external_risk_poolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("association", IsNullable=true)]
        public System.Collections.Generic.List<ExternalRiskAssociation> external_risk_assocs
        {
            get {
                return this.external_risk_assocsField;
            }
            set {
                this.external_risk_assocsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("project_properties")]
        public ProjectLinkProperties ProjectProperties {
            get {
                return this.project_propertiesField;
            }
            set {
                this.project_propertiesField = value;
            }
        }


        public ProjectLink(){
            external_risk_poolField = new List<ExternalRisk>();
            external_risk_assocsField = new List<ExternalRiskAssociation>();
            project_propertiesField = new ProjectLinkProperties();
        }

        public void AddExternalRiskAssociation(ExternalRiskAssociation association){
            external_risk_assocs.Add(association);
        }

        public List<ExternalRiskAssociation> GetExternalRiskTimeAssociations()
        {
            return external_risk_assocs.FindAll(assoc => assoc.external_risk_type == ExternalRiskAssociationExternal_risk_type.TimeRisk);
        }

        public List<ExternalRiskAssociation> GetExternalRiskCostAssociations()
        {
            return external_risk_assocs.FindAll(assoc => assoc.external_risk_type == ExternalRiskAssociationExternal_risk_type.CostRisk && assoc.target_summary == ExternalRiskAssociationTarget_summary.WBSRoot);
        }
        
        public List<ExternalRiskAssociation> GetExternalRiskCashflowAssociations()
        {
            return external_risk_assocs.FindAll(assoc => assoc.external_risk_type == ExternalRiskAssociationExternal_risk_type.CostRisk);
        }

        public void RemoveAssociationsForExternalRiskAtLevel(Guid externalRiskId, ExternalRiskAssociationTarget_summary level, ExternalRiskAssociationExternal_risk_type type)
        {
            this.external_risk_assocs.RemoveAll(assoc => externalRiskId.Equals(new Guid(assoc.external_risk_unique_id)) && assoc.target_summary == level && assoc.external_risk_type == type);
        }

        public ExternalRiskAssociation FindAssociationForExternalRiskAtLevel(Guid externalRiskId, ExternalRiskAssociationTarget_summary level, ExternalRiskAssociationExternal_risk_type type)
        {
            return this.external_risk_assocs.Find(assoc => externalRiskId.Equals(new Guid(assoc.external_risk_unique_id)) && assoc.target_summary == level && assoc.external_risk_type == type);	
        }

        public void RemoveExternalRisk(Guid externalRiskId) {
            this.external_risk_assocs.RemoveAll(assoc => externalRiskId.Equals(new Guid(assoc.external_risk_unique_id)));
            this.external_risk_pool.RemoveAll(er => externalRiskId.Equals(new Guid(er.id)));
        }

        public void RenameExternalRisk(Guid externalRiskId, string newName)
        {
            this.FindExternalRisk(externalRiskId).name = newName;
        }

        public void RemoveExternalRiskAssociation(Guid externalRiskAssociationId)
        {
            this.external_risk_assocs.RemoveAll(assoc => externalRiskAssociationId.Equals(new Guid(assoc.id)));
        }

        public ExternalRisk FindExternalRisk(Guid id) {
            return this.external_risk_pool.Find(er => id.Equals(new Guid(er.id)));
        }

        public ExternalRiskAssociation FindExternalRiskAssociation(Guid externalRiskAssociationId)
        {
            return this.external_risk_assocs.Find(assoc => externalRiskAssociationId.Equals(new Guid(assoc.id)));
        }

        public void ChangeExternalRiskColor(Guid externalRiskId, long color)
        {
            FindExternalRisk(externalRiskId).colour = color;
        }

        public void ChangeExternalRiskMuteStatus(Guid externalRiskId, bool muted)
        {
            FindExternalRisk(externalRiskId).mute = muted;
        }

        
        
    }

    [GeneratedCode("xsd", "2.0.50727.42"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace="http://resources.selledor.com/xml/Portfolio.xsd")]
	public class PortfolioEntityFile
	{
		private string fileNameField;

		private string fileIoHandleField;

		[XmlAttribute]
		public string fileName
		{
			get
			{
				return this.fileNameField;
			}
			set
			{
				this.fileNameField = value;
			}
		}

		
		
		[XmlAttribute]
		public string fileIoHandle
		{
			get
			{
				return this.fileIoHandleField;
			}
			set
			{
				this.fileIoHandleField = value;
			}
		}
	}

}
