/*
 * Defines the progress report messages that travel as XML: the abstract TaskProgressReport holds
 * the project, task, hours, cost, progress, step and document fields shared by every report, and
 * six subclasses each add their own fields and return a fixed ProgressReportType from Type. The
 * XmlInclude list on the base lets an XmlSerializer built for TaskProgressReport write and read
 * any of the six subclasses under the one root element report, telling them apart by an xsi:type
 * attribute. Each new report gets a fresh ReportId and a local Timestamp in its constructor, which
 * deserialized values then overwrite. ProgressDocument is the attachment type carried in a
 * report's Documents list.
 */
namespace Selledor.Baseline.Tracking.Common
{
    using System.Xml.Serialization;
    using System;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// A new report subclass needs its own XmlInclude here; without it an XmlSerializer for the
    /// base type throws when it meets an instance of the unlisted type.
    /// </summary>
    [XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TaskProgressReport.xsd")]
    [XmlIncludeAttribute(typeof(TaskDelayedProgressReport))]
    [XmlIncludeAttribute(typeof(TaskUpdatedProgressReport))]
    [XmlIncludeAttribute(typeof(TaskReopenedProgressReport))]
    [XmlIncludeAttribute(typeof(BranchDecisionProgressReport))]
    [XmlIncludeAttribute(typeof(TaskStartedProgressReport))]
    [XmlIncludeAttribute(typeof(TaskFinishedProgressReport))]
    [XmlRootAttribute("report", Namespace="http://resources.selledor.example/xml/TaskProgressReport.xsd", IsNullable=false)]
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Diagnostics.DebuggerStepThrough()]
    public abstract class TaskProgressReport
    {
        private Guid projectId;
        private Guid taskId;
        private int workingHours;
        private decimal partialCost;
        private double progressFactor;
        private int currentStep;
        private Guid relatedEvent;
        /// <summary>
        /// Has no access modifier, so it is private; it starts null and stays null until Documents
        /// is set, so readers must handle a report with no list at all.
        /// </summary>
        List<ProgressDocument> documents;
        /// <summary>
        /// Kept out of XML by the XmlIgnore on Sender, so a report read back from XML has a null
        /// Sender until code sets it.
        /// </summary>
        private System.Security.Principal.SecurityIdentifier sender;
        private Guid reportId;
        private DateTime timestamp;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor and runs it before filling
        /// properties, so the id and time set here survive only when the XML lacks ReportId or
        /// Timestamp.
        /// </summary>
        public TaskProgressReport()
        {
            reportId = System.Guid.NewGuid();
            // DateTime.Now gives local time, so reports made on machines in different time zones
            // carry differently based timestamps.
            timestamp = System.DateTime.Now;
        }

        public Guid RelatedEvent
        {
            get { return relatedEvent; }
            set { relatedEvent = value; }
        }
        public List<ProgressDocument> Documents
        {
            get { return documents; }
            set { documents = value; }
        }

        /// <summary>
        /// Not written to XML; after reading, the value comes back from the concrete class that
        /// xsi:type selected.
        /// </summary>
        [XmlIgnore()]
        public abstract ProgressReportType Type
        {
            get ;
        }

        public System.Guid ProjectId
        {
            get
            {
                return this.projectId;
            }
            set
            {
                this.projectId = value;
            }
        }

        public System.Guid TaskId
        {
            get
            {
                return this.taskId;
            }
            set
            {
                this.taskId = value;
            }
        }

        public int WorkingHours
        {
            get
            {
                return this.workingHours;
            }
            set
            {
                this.workingHours = value;
            }
        }

        public decimal PartialCost
        {
            get
            {
                return this.partialCost;
            }
            set
            {
                this.partialCost = value;
            }
        }

        /// <summary>
        /// Any double is accepted, with no range check.
        /// </summary>
        public double ProgressFactor
        {
            get
            {
                return this.progressFactor;
            }
            set
            {
                this.progressFactor = value;
            }
        }

        public int CurrentStep
        {
            get
            {
                return this.currentStep;
            }
            set
            {
                this.currentStep = value;
            }
        }

        [XmlIgnore()]
        public System.Security.Principal.SecurityIdentifier Sender
        {
            get { return sender; }
            set { sender = value; }
        }

        /// <summary>
        /// Has a public setter so deserialization can restore the id written by the sender instead
        /// of keeping the one made in the constructor.
        /// </summary>
        public Guid ReportId
        {
            get { return reportId; }
            set { reportId = value; }
        }

        public DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        /// <summary>
        /// Builds a one-line summary; {1:d} prints the short date of the current culture, so a
        /// started report reads like "Progress Report: TaskStarted (&lt;short date&gt;) on project
        /// &lt;ProjectId&gt; task/milestone &lt;TaskId&gt;", the trailing space joining the two
        /// parts.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder res = new System.Text.StringBuilder();
            res.AppendFormat("Progress Report: {0} ({1:d}) ", Type, Timestamp);
            res.AppendFormat("on project {0} task/milestone {1}", this.projectId, this.taskId);
            return (res.ToString());
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TaskProgressReport.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TaskStartedProgressReport : TaskProgressReport {
        /// <summary>
        /// Defaults to DateTime.MinValue when a report is built or read without a start date.
        /// </summary>
        private System.DateTime startDate;

        public TaskStartedProgressReport()
        {
        }

        public System.DateTime StartDate
        {
            get
            {
                return this.startDate;
            }
            set
            {
                this.startDate = value;
            }
        }

        [XmlIgnore()]
        public override ProgressReportType Type
        {
            get
            {
                return ProgressReportType.TaskStarted;
            }
        }
    }
    
    /// <summary>
    /// Adds only FinishDate, which likewise defaults to DateTime.MinValue when unset.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TaskProgressReport.xsd")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TaskFinishedProgressReport : TaskProgressReport {

        public TaskFinishedProgressReport()
        {
        }

        private DateTime finishDate;
        
        public System.DateTime FinishDate
        {
            get
            {
                return this.finishDate;
            }
            set
            {
                this.finishDate = value;
            }
        }

        [XmlIgnore()]
        public override ProgressReportType Type
        {
            get
            {
                return ProgressReportType.TaskFinished;
            }
        }
    }
    
    /// <summary>
    /// DelayDays is a plain int with no validation, so zero or negative values pass through
    /// unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TaskProgressReport.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TaskDelayedProgressReport : TaskProgressReport {
        private int delayDays;

        public TaskDelayedProgressReport()
        {
        }

        public int DelayDays
        {
            get
            {
                return this.delayDays;
            }
            set
            {
                this.delayDays = value;
            }
        }

        [XmlIgnore()]
        public override ProgressReportType Type
        {
            get
            {
                return ProgressReportType.TaskDelayed;
            }
        }
    }
    
    /// <summary>
    /// Carries three finish estimates plus StepFinished; nothing here checks that best, probable
    /// and worst dates are in order.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TaskProgressReport.xsd")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TaskUpdatedProgressReport : TaskProgressReport {
        /// <summary>
        /// Its value comes only from the sender; this class never sets it.
        /// </summary>
        private bool stepFinished;
        private System.DateTime finishBestCase;
        private System.DateTime finishProbableCase;
        private System.DateTime finishWorstCase;

        public bool StepFinished
        {
            get
            {
                return this.stepFinished;
            }
            set
            {
                this.stepFinished = value;
            }
        }

        public System.DateTime FinishBestCase
        {
            get
            {
                return this.finishBestCase;
            }
            set
            {
                this.finishBestCase = value;
            }
        }

        public System.DateTime FinishProbableCase
        {
            get
            {
                return this.finishProbableCase;
            }
            set
            {
                this.finishProbableCase = value;
            }
        }

        public System.DateTime FinishWorstCase
        {
            get
            {
                return this.finishWorstCase;
            }
            set
            {
                this.finishWorstCase = value;
            }
        }

        [XmlIgnore()]
        public override ProgressReportType Type
        {
            get
            {
                return ProgressReportType.TaskUpdated;
            }
        }
    }

    /// <summary>
    /// Carries the same three finish estimates as TaskUpdatedProgressReport but has no StepFinished
    /// flag.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.example/xml/TaskProgressReport.xsd")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TaskReopenedProgressReport : TaskProgressReport
    {
        private DateTime finishBestCase;
        private DateTime finishProbableCase;
        private DateTime finishWorstCase;

        public DateTime FinishBestCase
        {
            get{ return finishBestCase;}
            set { finishBestCase = value;}
        }


        public DateTime FinishProbableCase
        {
            get{ return finishProbableCase;}
            set { finishProbableCase = value;}
        }
        
        public DateTime FinishWorstCase
        {
            get{ return finishWorstCase;}
            set { finishWorstCase = value;}
        }

        [XmlIgnore()]
        public override ProgressReportType Type
        {
            get{ return ProgressReportType.TaskReopened;}
        }
    }
    
    /// <summary>
    /// Not a report itself: it does not derive from TaskProgressReport and has no Type, and appears
    /// as items of a report's Documents list.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TaskProgressReport.xsd")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ProgressDocument {
        private System.Guid projectId;
        /// <summary>
        /// Nullable, unlike ProjectId, so a document can name a project without naming a task.
        /// </summary>
        private System.Nullable<System.Guid> taskId;
        private string documentName;
        /// <summary>
        /// XmlSerializer writes a byte array as base64 text, so the XML is about a third larger
        /// than the raw data.
        /// </summary>
        private byte[] documentData;

        public System.Guid ProjectId
        {
            get
            {
                return this.projectId;
            }
            set
            {
                this.projectId = value;
            }
        }

        public System.Nullable<System.Guid> TaskId
        {
            get
            {
                return this.taskId;
            }
            set
            {
                this.taskId = value;
            }
        }

        public string DocumentName
        {
            get
            {
                return this.documentName;
            }
            set
            {
                this.documentName = value;
            }
        }

        public byte[] DocumentData
        {
            get
            {
                return this.documentData;
            }
            set
            {
                this.documentData = value;
            }
        }
    }

    /// <summary>
    /// Adds two Guids, RelationshipId and DestinationId, and reports its type as BranchDecision.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://resources.selledor.example/xml/TaskProgressReport.xsd")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class BranchDecisionProgressReport : TaskProgressReport
    {
        private System.Guid relationshipId;
        private System.Guid destinationId;

        public System.Guid RelationshipId
        {
            get
            {
                return this.relationshipId;
            }
            set
            {
                this.relationshipId = value;
            }
        }

        public System.Guid DestinationId
        {
            get
            {
                return this.destinationId;
            }
            set
            {
                this.destinationId = value;
            }
        }

        [XmlIgnore()]
        public override ProgressReportType Type
        {
            get
            {
                return ProgressReportType.BranchDecision;
            }
        }
    }
}
