/*
 * Defines the XML-serializable types of a risk calculation result. Task and milestone results each
 * pair an id attribute with a RiskResult element. The other types are percentile values, histogram
 * intervals, and cashflow points given by mean and variance, plus enums for the calculation
 * method, the anchor kind and the pareto entity kind. Every class is a plain get/set property bag
 * with no logic, and all types share one XML namespace. XmlSerializer writes properties marked
 * XmlAttribute as attributes with the property's own name and writes the rest as child elements.
 * Renaming a property, such as working_day, therefore changes the XML that is read and written.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selledor.Baseline.Risk.Result {
    /// <summary>
    /// The result of one task, named by its id.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public class TaskResult {

        /// <summary>
        /// Child element holding this task's result. XmlSerializer leaves it null when the element
        /// is missing.
        /// </summary>
        private RiskResult resultField;

        /// <summary>
        /// Written as the id attribute and kept as a string, so the identifier passes through
        /// without parsing.
        /// </summary>
        private string idField;

        /// <remarks/>
        public RiskResult result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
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
    }

    /// <summary>
    /// The result of one milestone, named by its id.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public class MilestoneResult {

        /// <summary>
        /// Same shape as TaskResult. A milestone with no result element reads back with this left
        /// null.
        /// </summary>
        private RiskResult resultField;

        /// <summary>
        /// Attribute string naming the milestone. Nothing here checks that it matches any
        /// milestone.
        /// </summary>
        private string idField;

        /// <remarks/>
        public RiskResult result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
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
    }

    /// <summary>
    /// One percentile of a result, the first for 1%, the last for 99%.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public class RiskResultPercentile {

        /// <summary>
        /// A double attribute. A missing attribute reads as 0, and text that is not a valid number
        /// makes XmlSerializer fail to read the element.
        /// </summary>
        private double valueField;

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
    }

    /// <summary>
    /// One bar of a histogram: the iterations whose value fell from its start up to its end.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public class Interval {

        /// <summary>
        /// Bounds are stored exactly as given. Nothing here checks that from is not greater than
        /// to.
        /// </summary>
        private double fromField;

        private double toField;

        /// <summary>
        /// An int count. It reads as 0 when the attribute is missing, so an empty bar and an absent
        /// count look the same.
        /// </summary>
        private int frequencyField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double from {
            get {
                return this.fromField;
            }
            set {
                this.fromField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double to {
            get {
                return this.toField;
            }
            set {
                this.toField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int frequency {
            get {
                return this.frequencyField;
            }
            set {
                this.frequencyField = value;
            }
        }
    }

    /// <summary>
    /// The cumulated cashflow at a working day, as a normal distribution.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public class CashflowValue {

        /// <summary>
        /// A long working-day number that reads as 0 when the attribute is missing.
        /// </summary>
        private long working_dayField;

        private double meanField;

        /// <summary>
        /// This is the variance, not the standard deviation, so a spread in the same unit as mean
        /// needs its square root. For example, a variance of 4 gives a standard deviation of 2.
        /// </summary>
        private double varianceField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long working_day {
            get {
                return this.working_dayField;
            }
            set {
                this.working_dayField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double mean {
            get {
                return this.meanField;
            }
            set {
                this.meanField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double variance {
            get {
                return this.varianceField;
            }
            set {
                this.varianceField = value;
            }
        }
    }

    /// <summary>
    /// How a result was worked out, and in which unit its values are.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public enum CalculationMethod {
        /// <summary>
        /// XmlSerializer writes enum members by name, so the XML text must match WorkingDays,
        /// Duration, MonteCarlo or WorstCase exactly, including case.
        /// </summary>
        WorkingDays,
        Duration,
        MonteCarlo,
        WorstCase,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public enum AnchorReferenceType {
        /// <summary>
        /// Tells whether an anchor id refers to a task or a milestone. As with the other enums, the
        /// member name is what appears in the XML.
        /// </summary>
        Task,
        Milestone,
    }

    /// <summary>
    /// What an entity of a pareto stands for.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.com/xml/BaselineRiskResult.xsd")]
    public enum EntityType {
        /// <summary>
        /// Numeric values follow declaration order, from 0 for Task to 3 for Global, but only the
        /// names reach the XML.
        /// </summary>
        Task,
        Benefit,
        External,
        Global,
    }
}
