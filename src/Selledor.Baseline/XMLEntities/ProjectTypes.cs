/*
 * Maps a project to XML through XmlSerializer. A Project carries its milestones, three kinds of
 * relationships between anchors, a working calendar, resources, external risks and the wbs and bbs
 * summaries. MetaEntity supplies the id, name, responsible, a start TimePoint and the risk
 * associations shared with Portfolio and LWProject. Relationships refer to tasks, benefits and
 * milestones by id through AnchorReference instead of nesting them, so ids must agree across the
 * document. Times are kept as TimePoint text rather than DateTime, so open and relative dates
 * survive the round trip. Enums travel as member names, which makes renaming a member a format
 * change.
 */
namespace Selledor.Baseline.XMLEntities {
    using System.Xml.Serialization;

    // The project entities of the schema XML, as the serializer and deserializer of
    // Selledor.Baseline.Parsers.XMLExport write and read them.

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class MetaEntity {
        /// <summary>
        /// Repeated external_risk_association elements with no wrapper, inherited by every entity,
        /// so projects and portfolios both carry them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("external_risk_association")]
        public ExternalRiskAssociation[] external_risk_association { get; set; }

        /// <summary>
        /// A child element rather than an attribute, because a TimePoint has a type attribute and
        /// text content of its own.
        /// </summary>
        public TimePoint start { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string responsible { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class Project : MetaEntity {
        /// <summary>
        /// Milestones repeat directly under the project, while each of the three relationship lists
        /// below is wrapped in one element named after its property with relation items inside,
        /// e.g. &lt;relationships&gt;&lt;relation/&gt;&lt;relation/&gt;&lt;/relationships&gt;.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("milestone")]
        public Milestone[] milestone { get; set; }

        /// <summary>
        /// With IsNullable=false, null entries are not written as nil relation elements.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("relation", IsNullable=false)]
        public Relationship[] relationships { get; set; }

        [System.Xml.Serialization.XmlArrayItemAttribute("relation", IsNullable=false)]
        public ProbabilisticRelationship[] probabilistic_relationships { get; set; }

        [System.Xml.Serialization.XmlArrayItemAttribute("relation", IsNullable=false)]
        public ConditionalRelationship[] conditional_relationships { get; set; }

        public Calendar working_calendar { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("resource")]
        public Resource[] resource { get; set; }

        /// <summary>
        /// The property is named externalRisk but its element is external_risk, so code and XML
        /// spell it differently.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("external_risk")]
        public ExternalRisk[] externalRisk { get; set; }

        public Summary wbs { get; set; }

        public Summary bbs { get; set; }

        /// <summary>
        /// These DateTime attributes have no Specified flag, so they are always written, and an
        /// unset value goes out as DateTime.MinValue.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime planned_finish { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime wbs_planned_finish { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime bbs_planned_finish { get; set; }
    }

    /// <summary>
    /// A STATIC point holds a date (yyyy-MM-dd, or -Inf and Inf); a DYNAMIC one a number of
    /// working days from its base.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class TimePoint {
        /// <summary>
        /// The text is what the Selledor.Utils.Time points' ToString produces, so a point 12
        /// working days from its base appears as DYNAMIC with the text 12, matching
        /// DynamicTimePoint.ToString.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TimePointType type { get; set; }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public enum TimePointType {
        STATIC,
        DYNAMIC,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class Step {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long end_position { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float cost_percent { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class Risk {
        /// <summary>
        /// A three-point estimate held as decimal attributes; nothing here keeps best, probable and
        /// worst in order.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal best { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal probable { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal worst { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class Distribution {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DistributionProfile profile { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DistributionPercentiles percentiles { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DistributionProbableWeight probable_weight { get; set; }

        /// <summary>
        /// custom and the four coefficients have no DefaultValue or Specified flag, so they are
        /// always written, even when zero.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool custom { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double best_coefficient { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double probable_coefficient { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double worst_coefficient { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double stdev_coefficient { get; set; }
    }

    // The three distribution enums carry the names of the model's, which they are converted to
    // and from by name.
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public enum DistributionProfile {
        Normal,
        Erlang2,
        Erlang10,
        LogNormal,
        SampleData,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public enum DistributionPercentiles {
        /// <summary>
        /// Written by member name, so the XML text is exactly Item80_20, Item90_10 or Item99_1.
        /// </summary>
        Item80_20,
        Item90_10,
        Item99_1,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public enum DistributionProbableWeight {
        Low,
        Medium,
        Hight,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class Resource {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        /// <summary>
        /// colour is a plain long, written as a decimal number.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long colour { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal max_units { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal cost { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal cost_per_use { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool local { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ResourceTime time { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public enum ResourceTime {
        USE,
        HOUR,
        DAY,
        WEEK,
        MONTH,
        YEAR,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class ResourceReference {
        /// <summary>
        /// Splitters repeat directly inside the reference, each pairing a TimePoint child element
        /// with a units attribute.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("splitter")]
        public ResourceSplitter[] splitters { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string resource_unique_id { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class ResourceSplitter {
        public TimePoint time { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal units { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class ExternalRisk {
        public Distribution distribution { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long colour { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mute { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class ExternalRiskAssociation {
        public Risk risk { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string external_risk_unique_id { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool mute { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool is_converted { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ExternalRiskAssociationExternal_risk_type external_risk_type { get; set; }
    }

    /// <summary>
    /// AnonymousType=true maps this enum to a type defined inline in the schema, so it has no
    /// schema type name of its own; its XML text is TimeRisk or CostRisk.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public enum ExternalRiskAssociationExternal_risk_type {
        TimeRisk,
        CostRisk,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class Milestone {
        public TimePoint date { get; set; }

        /// <summary>
        /// Unlike the other entities, a milestone's name is a child element, not an attribute.
        /// </summary>
        public string name { get; set; }

        public TimePoint fixed_start_date { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        /// <summary>
        /// DefaultValue(false) makes the serializer leave fixed_start out when it is false, so a
        /// missing attribute means not fixed; fixed_start_date is written whenever it is non-null,
        /// regardless of this flag.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool fixed_start { get; set; }
    }

    /// <summary>
    /// A LEAF anchor names a task or benefit and the index of its step; a MILESTONE anchor names a
    /// milestone.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class AnchorReference {
        /// <summary>
        /// target_id and anchor are child elements while type is an attribute; anchor is an int, so
        /// it is written as 0 even for a milestone anchor that names no step.
        /// </summary>
        public string target_id { get; set; }

        public int anchor { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AnchorReferenceType type { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public enum AnchorReferenceType {
        PROJECT,
        MILESTONE,
        LEAF,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class Relationship {
        public AnchorReference from { get; set; }

        public AnchorReference to { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        /// <summary>
        /// lag has no DefaultValue, so it is always written, whereas tracking_state is left out
        /// when it is None.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int lag { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(TrackingBranchState.None)]
        public TrackingBranchState tracking_state { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class ProbabilisticRelationship {
        public AnchorReference from { get; set; }

        /// <summary>
        /// Each branch is a repeated to element with its own probability, lag and tracking state;
        /// nothing here checks that the probabilities of one relationship add up to 1.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("to")]
        public ProbabilisticAnchorReference[] to { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class ProbabilisticAnchorReference {
        public AnchorReference anchor { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double probability { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int lag { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(TrackingBranchState.None)]
        public TrackingBranchState tracking_state { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class ConditionalRelationship {
        public AnchorReference from { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("to")]
        public ConditionalAnchorReference[] to { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class ConditionalAnchorReference {
        public AnchorReference anchor { get; set; }

        /// <summary>
        /// The limits are TimePoints, so a branch can be bounded by -Inf or Inf as well as by a
        /// date or a day number.
        /// </summary>
        public TimePoint limit_inferior { get; set; }

        public TimePoint limit_superior { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int lag { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(TrackingBranchState.None)]
        public TrackingBranchState tracking_state { get; set; }
    }

    /// <summary>
    /// The tracking state of a branch, with the names of the tracking's BranchState.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public enum TrackingBranchState {
        /// <summary>
        /// None is the first member, so it is both the CLR default and the DefaultValue that the
        /// relationship properties leave unwritten.
        /// </summary>
        None,
        Selected,
        Discarded,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class Calendar {
        /// <summary>
        /// Written as a wrapped list, e.g.
        /// &lt;non_working_week_days&gt;&lt;week_day&gt;SATURDAY&lt;/week_day&gt;&lt;week_day&gt;SUNDAY&lt;/week_day&gt;&lt;/non_working_week_days&gt;.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("week_day", IsNullable=false)]
        public week_day_type[] non_working_week_days { get; set; }

        /// <summary>
        /// Both interval lists use the item name interval, so only the wrapper element tells a
        /// working interval from a non-working one.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("interval", IsNullable=false)]
        public TimeInterval[] non_working_days { get; set; }

        [System.Xml.Serialization.XmlArrayItemAttribute("interval", IsNullable=false)]
        public TimeInterval[] working_days { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public class TimeInterval {
        /// <summary>
        /// DataType=date writes only the date part, so any time of day set on from or to is
        /// dropped.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime from { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime to { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/ProjectEntities.xsd")]
    public enum week_day_type {
        MONDAY,
        TUESDAY,
        WEDNESDAY,
        THURSDAY,
        FRIDAY,
        SATURDAY,
        SUNDAY,
    }
}
