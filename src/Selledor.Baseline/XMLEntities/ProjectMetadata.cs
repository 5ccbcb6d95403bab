namespace Selledor.Baseline.XMLEntities {
    using System.Xml.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class SchemaMetadata {
        
        private MilestoneParent[] milestones_parentField;
        
        private MetaEntityMetadataCollection entities_metadataField;
        
        private SchemaMetadataProject_metadata project_metadataField;
        
        private ProjectFileSystem project_filesystemField;
        
        private PropertyElement[] propertiesField;
        
        private BinaryEntry[] binary_dataField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("milestone", IsNullable=false)]
        public MilestoneParent[] milestones_parent {
            get {
                return this.milestones_parentField;
            }
            set {
                this.milestones_parentField = value;
            }
        }
        
        public MetaEntityMetadataCollection entities_metadata {
            get {
                return this.entities_metadataField;
            }
            set {
                this.entities_metadataField = value;
            }
        }
        
        public SchemaMetadataProject_metadata project_metadata {
            get {
                return this.project_metadataField;
            }
            set {
                this.project_metadataField = value;
            }
        }
        
        public ProjectFileSystem project_filesystem {
            get {
                return this.project_filesystemField;
            }
            set {
                this.project_filesystemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("prop", IsNullable=false)]
        public PropertyElement[] properties {
            get {
                return this.propertiesField;
            }
            set {
                this.propertiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("entry", IsNullable=false)]
        public BinaryEntry[] binary_data {
            get {
                return this.binary_dataField;
            }
            set {
                this.binary_dataField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class MilestoneParent {
        
        private TrackingProperties tracking_infoField;
        
        private string milestone_idField;
        
        private string parent_entity_idField;
        
        private LeafEntityType parent_entity_typeField;
        
        public TrackingProperties tracking_info {
            get {
                return this.tracking_infoField;
            }
            set {
                this.tracking_infoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string milestone_id {
            get {
                return this.milestone_idField;
            }
            set {
                this.milestone_idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string parent_entity_id {
            get {
                return this.parent_entity_idField;
            }
            set {
                this.parent_entity_idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LeafEntityType parent_entity_type {
            get {
                return this.parent_entity_typeField;
            }
            set {
                this.parent_entity_typeField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class TrackingProperties {
        private TaskStates statusField;
        
        private int current_stepField;
        
        private int cummulated_delayField;
        
        private System.DateTime finish_reportedField;
        
        private System.DateTime start_reportedField;
        
        private System.DateTime last_reportField;
        
        private TaskStates last_report_prev_statusField;
        
        private TaskStates last_report_post_statusField;
        
        private System.DateTime last_request_dateField;
        
        private TrackingEvent last_request_kindField;
        
        private decimal actual_costField;
        
        private double time_earned_valueField;
        
        private double cost_earned_valueField;
        
        private int cummulated_working_hoursField;
        
        private int last_requested_stepField;
        
        private bool discaredField;

        public TrackingProperties() {
            this.last_requested_stepField = 0;
            this.discaredField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TaskStates status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int current_step {
            get {
                return this.current_stepField;
            }
            set {
                this.current_stepField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int cummulated_delay {
            get {
                return this.cummulated_delayField;
            }
            set {
                this.cummulated_delayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime finish_reported {
            get {
                return this.finish_reportedField;
            }
            set {
                this.finish_reportedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime start_reported {
            get {
                return this.start_reportedField;
            }
            set {
                this.start_reportedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_report {
            get {
                return this.last_reportField;
            }
            set {
                this.last_reportField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TaskStates last_report_prev_status {
            get {
                return this.last_report_prev_statusField;
            }
            set {
                this.last_report_prev_statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TaskStates last_report_post_status {
            get {
                return this.last_report_post_statusField;
            }
            set {
                this.last_report_post_statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime last_request_date {
            get {
                return this.last_request_dateField;
            }
            set {
                this.last_request_dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TrackingEvent last_request_kind {
            get {
                return this.last_request_kindField;
            }
            set {
                this.last_request_kindField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal actual_cost {
            get {
                return this.actual_costField;
            }
            set {
                this.actual_costField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double time_earned_value {
            get {
                return this.time_earned_valueField;
            }
            set {
                this.time_earned_valueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double cost_earned_value {
            get {
                return this.cost_earned_valueField;
            }
            set {
                this.cost_earned_valueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int cummulated_working_hours {
            get {
                return this.cummulated_working_hoursField;
            }
            set {
                this.cummulated_working_hoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int last_requested_step {
            get {
                return this.last_requested_stepField;
            }
            set {
                this.last_requested_stepField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool discared {
            get {
                return this.discaredField;
            }
            set {
                this.discaredField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class MetaEntityMetadataCollection {
        private LeafMetadata[] leaf_metadataField;
        
        private SummaryMetadata[] summary_metadataField;
        
        [System.Xml.Serialization.XmlElementAttribute("leaf_metadata")]
        public LeafMetadata[] leaf_metadata {
            get {
                return this.leaf_metadataField;
            }
            set {
                this.leaf_metadataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("summary_metadata")]
        public SummaryMetadata[] summary_metadata {
            get {
                return this.summary_metadataField;
            }
            set {
                this.summary_metadataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LeafMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SummaryMetadata))]
    public class MetaEntityMetadata {
        
        private Documentation time_risk_documentationField;
        
        private Documentation cost_risk_documentationField;
        
        private string commentaryField;
        
        private ExternalRiskAssociationMetadata[] external_risk_associations_metadataField;
        
        private string entity_idField;
        
        public Documentation time_risk_documentation {
            get {
                return this.time_risk_documentationField;
            }
            set {
                this.time_risk_documentationField = value;
            }
        }
        
        public Documentation cost_risk_documentation {
            get {
                return this.cost_risk_documentationField;
            }
            set {
                this.cost_risk_documentationField = value;
            }
        }
        
        public string commentary {
            get {
                return this.commentaryField;
            }
            set {
                this.commentaryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("external_risk_association_metadata", IsNullable=false)]
        public ExternalRiskAssociationMetadata[] external_risk_associations_metadata {
            get {
                return this.external_risk_associations_metadataField;
            }
            set {
                this.external_risk_associations_metadataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string entity_id {
            get {
                return this.entity_idField;
            }
            set {
                this.entity_idField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class LeafMetadata : MetaEntityMetadata {
        
        private TrackingProperties tracking_infoField;
        
        public TrackingProperties tracking_info {
            get {
                return this.tracking_infoField;
            }
            set {
                this.tracking_infoField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class Documentation {
        private DocumentationFields plain_textField;
        
        private DocumentationFields rich_textField;
        
        public DocumentationFields plain_text {
            get {
                return this.plain_textField;
            }
            set {
                this.plain_textField = value;
            }
        }
        
        public DocumentationFields rich_text {
            get {
                return this.rich_textField;
            }
            set {
                this.rich_textField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class DocumentationFields {
        
        private string definitionField;
        
        private string challengesField;
        
        private string situationField;
        
        private string assumptionsField;
        
        private string bestField;
        
        private string probableField;
        
        private string worstField;
        
        private string corrective_actionsField;
        
        public string definition {
            get {
                return this.definitionField;
            }
            set {
                this.definitionField = value;
            }
        }
        
        public string challenges {
            get {
                return this.challengesField;
            }
            set {
                this.challengesField = value;
            }
        }
        
        public string situation {
            get {
                return this.situationField;
            }
            set {
                this.situationField = value;
            }
        }
        
        public string assumptions {
            get {
                return this.assumptionsField;
            }
            set {
                this.assumptionsField = value;
            }
        }
        
        public string best {
            get {
                return this.bestField;
            }
            set {
                this.bestField = value;
            }
        }
        
        public string probable {
            get {
                return this.probableField;
            }
            set {
                this.probableField = value;
            }
        }
        
        public string worst {
            get {
                return this.worstField;
            }
            set {
                this.worstField = value;
            }
        }
        
        public string corrective_actions {
            get {
                return this.corrective_actionsField;
            }
            set {
                this.corrective_actionsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class ExternalRiskAssociationMetadata {
        
        private Documentation risk_documentationField;
        
        private string commentaryField;
        
        private string external_risk_association_idField;
        
        public Documentation risk_documentation {
            get {
                return this.risk_documentationField;
            }
            set {
                this.risk_documentationField = value;
            }
        }
        
        public string commentary {
            get {
                return this.commentaryField;
            }
            set {
                this.commentaryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string external_risk_association_id {
            get {
                return this.external_risk_association_idField;
            }
            set {
                this.external_risk_association_idField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class SummaryMetadata : MetaEntityMetadata {
        
        private SummaryChildren[] childrenField;
        
        private bool foldedField;
        
        public SummaryMetadata() {
            this.foldedField = false;
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("child", IsNullable=false)]
        public SummaryChildren[] children {
            get {
                return this.childrenField;
            }
            set {
                this.childrenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool folded {
            get {
                return this.foldedField;
            }
            set {
                this.foldedField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class SummaryChildren {
        
        private LeafEntityType typeField;
        
        private string idField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LeafEntityType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class SchemaMetadataProject_metadata {
        
        private IncomingRelationship[] incoming_relationshipsField;
        
        private OutgoingRelationship[] outgoing_relationshipsField;
        
        private double time_earned_valueField;

        public SchemaMetadataProject_metadata() {
            this.time_earned_valueField = ((double)(0));
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("relationship", IsNullable=false)]
        public IncomingRelationship[] incoming_relationships {
            get {
                return this.incoming_relationshipsField;
            }
            set {
                this.incoming_relationshipsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("relationship", IsNullable=false)]
        public OutgoingRelationship[] outgoing_relationships {
            get {
                return this.outgoing_relationshipsField;
            }
            set {
                this.outgoing_relationshipsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(((double)(0)))]
        public double time_earned_value {
            get {
                return this.time_earned_valueField;
            }
            set {
                this.time_earned_valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class IncomingRelationship {
        
        private AnchorReference target_anchorField;
        
        private string source_project_idField;
        
        private System.DateTime dateField;
        
        private bool at_project_levelField;
        
        private int lagField;
        
        private string source_anchor_idField;
        
        private AnchorType source_anchor_typeField;
        
        private bool source_anchor_typeFieldSpecified;

        public IncomingRelationship() {
            this.lagField = 0;
        }
        
        public AnchorReference target_anchor {
            get {
                return this.target_anchorField;
            }
            set {
                this.target_anchorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string source_project_id {
            get {
                return this.source_project_idField;
            }
            set {
                this.source_project_idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool at_project_level {
            get {
                return this.at_project_levelField;
            }
            set {
                this.at_project_levelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int lag {
            get {
                return this.lagField;
            }
            set {
                this.lagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string source_anchor_id {
            get {
                return this.source_anchor_idField;
            }
            set {
                this.source_anchor_idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AnchorType source_anchor_type {
            get {
                return this.source_anchor_typeField;
            }
            set {
                this.source_anchor_typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool source_anchor_typeSpecified {
            get {
                return this.source_anchor_typeFieldSpecified;
            }
            set {
                this.source_anchor_typeFieldSpecified = value;
            }
        }
    }
}
