namespace Selledor.Baseline.XMLEntities {
    using System.Xml.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/BaselineSchema.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("schema", Namespace="http://resources.selledor.example/xml/BaselineSchema.xsd", IsNullable=false)]
    public class Schema {
        private Project projectField;
        private SchemaMetadata metadataField;
        private byte[] configurationField;
        private string idField;
        private bool read_onlyField;
        private string editable_subtreeField;
        private System.DateTime snapshot_timestampField;
        private bool snapshot_timestampFieldSpecified;
        private ProjectStatus project_statusField;
        private string versionField;
        
        public Schema() {
            this.read_onlyField = true;
            this.project_statusField = ProjectStatus.Planning;
            this.versionField = "1.0.0";
        }
        
        public Project project {
            get {
                return this.projectField;
            }
            set {
                this.projectField = value;
            }
        }
        
        public SchemaMetadata metadata {
            get {
                return this.metadataField;
            }
            set {
                this.metadataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] configuration {
            get {
                return this.configurationField;
            }
            set {
                this.configurationField = value;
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool read_only {
            get {
                return this.read_onlyField;
            }
            set {
                this.read_onlyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string editable_subtree {
            get {
                return this.editable_subtreeField;
            }
            set {
                this.editable_subtreeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime snapshot_timestamp {
            get {
                return this.snapshot_timestampField;
            }
            set {
                this.snapshot_timestampField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool snapshot_timestampSpecified {
            get {
                return this.snapshot_timestampFieldSpecified;
            }
            set {
                this.snapshot_timestampFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(ProjectStatus.Planning)]
        public ProjectStatus project_status {
            get {
                return this.project_statusField;
            }
            set {
                this.project_statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1.0.0")]
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }
}
