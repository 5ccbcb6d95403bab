namespace Selledor.Baseline.Tracking.Common
{
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TrackingStatus.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("TaskStatus", Namespace="http://resources.selledor.example/xml/TrackingStatus.xsd", IsNullable=false)]
    public class TaskStatus {
        
        private TaskStates state;
        
        private System.Guid id;
        
        private string name;
        
        private System.DateTime finishBestCase;
        
        private System.DateTime finishProbableCase;
        
        private System.DateTime finishWorstCase;
        
        private bool isLastStep;
        
        private System.DateTime plannedStart;
        
        private System.DateTime delayedPlannedStart;
        
        private System.DateTime plannedFinish;
        
        private System.DateTime delayedPlannedFinish;
        
        private System.Nullable<System.DateTime> realStart;
        
        private System.Nullable<System.DateTime> realFinish;
        
        private int currentStep;
        
        private string currentStepName;
        
        private System.Nullable<System.DateTime> currentStepFinish;
        
        private System.Nullable<System.DateTime> lastReportDate;
        
        private decimal plannedCost;
        
        private decimal actualCost;
        
        private double timeEarnedValue;
        
        private int cummulatedHours;
        
        private System.DateTime projectStartDate;
        
        private System.Guid projectId;
        
        private string projectName;

        private bool mustReportCost;
        private bool mustReportHours;
        private TimeProgressMode timeProgressMode;
        private bool allowDelayedStart;
        private int maxTaskDelay;
        private bool allowPrematureStart;
        private bool allowDelayedFinish;
        private bool allowFutureFinish;
        private bool allowNonStartedFinish;
        private bool allowReopeningTasks;
        private bool reportPending;
        public TaskStates State {
            get {
                return this.state;
            }
            set {
                this.state = value;
            }
        }

        public System.Guid Id {
            get {
                return this.id;
            }
            set {
                this.id = value;
            }
        }
        
        public string Name {
            get {
                return this.name;
            }
            set {
                this.name = value;
            }
        }
        
        public System.DateTime FinishBestCase {
            get {
                return this.finishBestCase;
            }
            set {
                this.finishBestCase = value;
            }
        }
        
        public System.DateTime FinishProbableCase {
            get {
                return this.finishProbableCase;
            }
            set {
                this.finishProbableCase = value;
            }
        }
        
        public System.DateTime FinishWorstCase {
            get {
                return this.finishWorstCase;
            }
            set {
                this.finishWorstCase = value;
            }
        }
        
        public bool IsLastStep {
            get {
                return this.isLastStep;
            }
            set {
                this.isLastStep = value;
            }
        }
        
        public System.DateTime PlannedStart {
            get {
                return this.plannedStart;
            }
            set {
                this.plannedStart = value;
            }
        }
        
        public System.DateTime DelayedPlannedStart {
            get {
                return this.delayedPlannedStart;
            }
            set {
                this.delayedPlannedStart = value;
            }
        }
        
        public System.DateTime PlannedFinish {
            get {
                return this.plannedFinish;
            }
            set {
                this.plannedFinish = value;
            }
        }
        
        public System.DateTime DelayedPlannedFinish {
            get {
                return this.delayedPlannedFinish;
            }
            set {
                this.delayedPlannedFinish = value;
            }
        }
        
        public System.Nullable<System.DateTime> RealStart {
            get {
                return this.realStart;
            }
            set {
                this.realStart = value;
            }
        }
        
        public System.Nullable<System.DateTime> RealFinish {
            get {
                return this.realFinish;
            }
            set {
                this.realFinish = value;
            }
        }
        
        public int CurrentStep{
            get {
                return this.currentStep;
            }
            set {
                this.currentStep = value;
            }
        }
        
        public string CurrentStepName {
            get {
                return this.currentStepName;
            }
            set {
                this.currentStepName = value;
            }
        }
        
        public System.Nullable<System.DateTime> CurrentStepFinish {
            get {
                return this.currentStepFinish;
            }
            set {
                this.currentStepFinish = value;
            }
        }
        
        public System.Nullable<System.DateTime> LastReportDate {
            get {
                return this.lastReportDate;
            }
            set {
                this.lastReportDate = value;
            }
        }
        
        public decimal PlannedCost {
            get {
                return this.plannedCost;
            }
            set {
                this.plannedCost = value;
            }
        }
        
        public decimal ActualCost {
            get {
                return this.actualCost;
            }
            set {
                this.actualCost = value;
            }
        }
        
        public double TimeEarnedValue {
            get {
                return this.timeEarnedValue;
            }
            set {
                this.timeEarnedValue = value;
            }
        }
        
        public int CummulatedHours {
            get {
                return this.cummulatedHours;
            }
            set {
                this.cummulatedHours = value;
            }
        }

        public System.DateTime ProjectStartDate
        {
            get
            {
                return this.projectStartDate;
            }
            set
            {
                this.projectStartDate = value;
            }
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
        
        public string ProjectName
        {
            get
            {
                return this.projectName;
            }
            set
            {
                this.projectName = value;
            }
        }

        public int MaxTaskDelay
        {
            get
            {
                return this.maxTaskDelay;
            }
            set
            {
                this.maxTaskDelay = value;
            }
        }

        public bool AllowDelayedStart
        {
            get
            {
                return this.allowDelayedStart;
            }
            set
            {
                this.allowDelayedStart = value;
            }
        }

        public bool AllowPrematureStart
        {
            get
            {
                return this.allowPrematureStart;
            }
            set
            {
                this.allowPrematureStart = value;
            }
        }

        public bool AllowDelayedFinish
        {
            get
            {
                return this.allowDelayedFinish;
            }
            set
            {
                this.allowDelayedFinish = value;
            }
        }

        public bool AllowFutureFinish
        {
            get
            {
                return this.allowFutureFinish;
            }
            set
            {
                this.allowFutureFinish = value;
            }
        }

        public bool AllowNonStartedFinish
        {
            get
            {
                return this.allowNonStartedFinish;
            }
            set
            {
                this.allowNonStartedFinish = value;
            }
        }

        public bool AllowReopeningTasks
        {
            get
            {
                return this.allowReopeningTasks;
            }
            set
            {
                this.allowReopeningTasks = value;
            }
        }

        public TimeProgressMode TimeProgressMode
        {
            get
            {
                return this.timeProgressMode;
            }
            set
            {
                this.timeProgressMode = value;
            }
        }

        public bool MustReportHours
        {
            get
            {
                return this.mustReportHours;
            }
            set
            {
                this.mustReportHours = value;
            }
        }

        public bool MustReportCost
        {
            get
            {
                return this.mustReportCost;
            }
            set
            {
                this.mustReportCost = value;
            }
        }

        [XmlIgnore()]
        public bool ReportPending
        {
            get { return reportPending; }
            set { reportPending = value; }
        }
    }
}
