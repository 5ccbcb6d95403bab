/*
 * Declares the XmlSerializer-mapped types for several schemas: cross-project links, task and
 * tracking enums, named text and binary properties, an inline project file system, the project
 * status, the update marker and the portfolio tree. None of these types has behaviour; each class
 * holds properties whose attributes decide the XML shape. Renaming a property, an enum member or a
 * namespace therefore changes the documents written and stops older ones from being read.
 * Properties marked XmlAttribute become attributes and unmarked ones become child elements. Arrays
 * marked XmlElement repeat the element directly under the parent, with no wrapper.
 */
namespace Selledor.Baseline.XMLEntities {
    using System.Xml.Serialization;

    // The parts of the schema's metadata that ProjectMetadata.cs refers to, and the schema's
    // status, file system and update documents.

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class OutgoingRelationship {
        /// <summary>
        /// The source anchor is embedded as a child element, but the target is named only through
        /// the attributes target_project_id, target_anchor_id and target_anchor_type, so the target
        /// object itself is never nested here.
        /// </summary>
        public AnchorReference source_anchor { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string target_project_id { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool at_project_level { get; set; }

        /// <summary>
        /// With DefaultValue(0), XmlSerializer leaves lag out when it is 0, and a missing lag reads
        /// back as 0, so both forms mean no lag.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int lag { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string target_anchor_id { get; set; }

        /// <summary>
        /// Typed AnchorType, which has TASK where AnchorReferenceType has LEAF, and which has no
        /// PROJECT member at all.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AnchorType target_anchor_type { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public enum AnchorType {
        TASK,
        MILESTONE,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public enum LeafEntityType {
        Task,
        Benefit,
        Summary,
    }

    /// <summary>
    /// A task's tracking state, with the names of the tracking's TaskStates.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public enum TaskStates {
        /// <summary>
        /// Members are serialized by name, so the spelling here is both the XML text and what a
        /// by-name conversion to the tracking's TaskStates must match; renaming a member breaks
        /// both.
        /// </summary>
        Future,
        Pending,
        Delayed,
        UnattendedDelayed,
        InProgress,
        UnattendedInPogress,
        Finished,
        Discared,
    }

    /// <summary>
    /// The kind of the last tracking request, with the names of the tracking's TrackingEventKind.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public enum TrackingEvent {
        /// <summary>
        /// None is an ordinary member here, not the default: the CLR default of a TrackingEvent
        /// property is TaskMustStart, the first member.
        /// </summary>
        TaskMustStart,
        TaskIsDilayed,
        ProgressReport,
        TaskUnattended,
        StepMustFinish,
        None,
        BranchDesision,
        MilestoneReached,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class PropertyElement {
        /// <summary>
        /// name becomes an attribute and value becomes the element's text content, so a value
        /// containing markup characters is escaped rather than nested.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectMetadata.xsd")]
    public class BinaryEntry {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        /// <summary>
        /// The bytes travel as base64 text inside the element rather than as child elements.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute(DataType="base64Binary")]
        public byte[] Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectFileSystem.xsd")]
    public class ProjectFileSystem {
        /// <summary>
        /// Each file is a ProjectFile element directly under the root, with no wrapper, and a null
        /// array writes no ProjectFile elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ProjectFile")]
        public ProjectFile[] ProjectFile { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime timestamp { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectFileSystem.xsd")]
    public class ProjectFile {
        /// <summary>
        /// Contents is the only child element; name, group and timestamp are attributes of the same
        /// ProjectFile element.
        /// </summary>
        public ProjectFileContents Contents { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string group { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime timestamp { get; set; }
    }

    /// <summary>
    /// A file's contents, kept inline as base64.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://resources.selledor.example/xml/ProjectFileSystem.xsd")]
    public class ProjectFileContents {
        /// <summary>
        /// Declared as object but mapped only to byte[] under the element name data, so assigning
        /// any other type makes serialization fail.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("data", typeof(byte[]), DataType="base64Binary")]
        public object Item { get; set; }
    }

    /// <summary>
    /// Belongs to the BaselineSchema namespace, unlike the project and metadata types around it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/BaselineSchema.xsd")]
    public enum ProjectStatus {
        Planning,
        Executing,
    }

    /// <summary>
    /// A document that records a change to a project at the time of its snapshot.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/BaselineUpdate.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("update", Namespace="http://resources.selledor.example/xml/BaselineUpdate.xsd", IsNullable=false)]
    public class Update {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime snapshot_timestamp { get; set; }

        /// <summary>
        /// Follows XmlSerializer's Specified pattern: snapshot_timestamp is written only when this
        /// is true, and reading sets it to true when the attribute is present, so false means the
        /// update carries no snapshot time.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool snapshot_timestampSpecified { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/PortfolioEntities.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("portfolio", Namespace="http://resources.selledor.example/xml/PortfolioEntities.xsd", IsNullable=false)]
    public class Portfolio : MetaEntity {
        /// <summary>
        /// Portfolios nest: each one may hold child portfolios and projects as repeated elements,
        /// forming a tree whose leaves are project elements, with id, name and the rest coming from
        /// MetaEntity.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("portfolio")]
        public Portfolio[] portfolio { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("project")]
        public Project[] project { get; set; }
    }

    /// <summary>
    /// Adds nothing to MetaEntity, so it carries only the shared identity, start and risk
    /// associations, without milestones, relationships or resources.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/PortfolioEntities.xsd")]
    public class LWProject : MetaEntity {
    }
}
