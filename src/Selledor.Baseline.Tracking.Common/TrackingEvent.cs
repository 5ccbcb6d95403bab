namespace Selledor.Baseline.Tracking.Common
{
    using System.Xml.Serialization;
    using System;

    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TrackingEvents.xsd")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TaskMustStartTrackingEvent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TaskUnattendedTrackingEvent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MilestonReachedTrackingEvent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TaskIsDilayedTrackingEvent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProgressReportTrackingEvent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BranchDecisionTrackingEvent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StepMustFinishTrackingEvent))]
    [System.Xml.Serialization.XmlRootAttribute("event", Namespace="http://resources.selledor.example/xml/TrackingEvents.xsd", IsNullable=false)]
    public abstract class TrackingEvent
    {
        private System.Guid id;
		private System.DateTime timestamp;
        private System.Guid taskId;
        private string taskName;
        private System.Guid projectId;
        private string projectName;

        public TrackingEvent()
        {
            timestamp = DateTime.Now;
            id = System.Guid.NewGuid();            
        }

        [XmlIgnore()]
        public abstract TrackingEventKind EventType { get; }

        [System.Xml.Serialization.XmlElementAttribute("project_id")]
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
        
        [System.Xml.Serialization.XmlElementAttribute("project_name")]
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

        [System.Xml.Serialization.XmlElementAttribute("task_id")]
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

        [System.Xml.Serialization.XmlElementAttribute("timestamp")]
        public System.DateTime Timestamp
        {
            get
            {
                return this.timestamp;
            }
            set
            {
                this.timestamp = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("id")]
        public System.Guid Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("task_name")]
        public string TaskName
        {
            get
            {
                return this.taskName;
            }
            set
            {
                this.taskName = value;
            }
        }


        public override string ToString()
        {
            return string.Format("{0} on project '{1}' (ID: {2}). Task '{3}' {4} ", 
                this.EventType, this.ProjectName, this.ProjectId, this.TaskId, this.TaskName);

        }

    }	

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TrackingEvents.xsd")]
	public class TaskMustStartTrackingEvent : TrackingEvent {
		
		private string stepName;
		
		private System.DateTime plannedStart;

        public TaskMustStartTrackingEvent() { }

        [XmlIgnore()]
        public override TrackingEventKind EventType
        {
            get { return TrackingEventKind.TaskMustStart; }
        }
		
		[System.Xml.Serialization.XmlElementAttribute("step_name")]
		public string StepName {
			get {
				return this.stepName;
			}
			set {
				this.stepName = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("planned_start")]
		public System.DateTime PlannedStart {
			get {
				return this.plannedStart;
			}
			set {
				this.plannedStart = value;
			}
		}

        public override string ToString()
        {
            return base.ToString() + string.Format("must start at {0}", this.plannedStart);
        }

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TrackingEvents.xsd")]
	public class TaskIsDilayedTrackingEvent : TrackingEvent {
		
		private string stepName;
		
		private System.DateTime plannedStart;

        public TaskIsDilayedTrackingEvent(){}

        [XmlIgnore()]
        public override TrackingEventKind EventType
        {
            get { return TrackingEventKind.TaskIsDilayed; }
        }

		[System.Xml.Serialization.XmlElementAttribute("step_name")]
		public string StepName {
			get {
				return this.stepName;
			}
			set {
				this.stepName = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("planned_start")]
		public System.DateTime PlannedStart {
			get {
				return this.plannedStart;
			}
			set {
				this.plannedStart = value;
			}
		}

        public override string ToString()
        {
            return base.ToString() + string.Format("is delayed. It should have been started at {0}", this.PlannedStart);
        }

	}	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TrackingEvents.xsd")]
	public class ProgressReportTrackingEvent : TrackingEvent {
		
		private int step;
		
		private string stepName;

        public ProgressReportTrackingEvent() { }

        [XmlIgnore()]
        public override TrackingEventKind EventType
        {
            get { return TrackingEventKind.ProgressReport; }
        }
		
		[System.Xml.Serialization.XmlElementAttribute("step")]
		public int Step {
			get {
				return this.step;
			}
			set {
				this.step = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("step_name")]
		public string StepName {
			get {
				return this.stepName;
			}
			set {
				this.stepName = value;
			}
		}

        public override string ToString()
        {
            return base.ToString() + "require progress information.";
        }

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/TrackingEvents.xsd")]
	public class TaskUnattendedTrackingEvent : TrackingEvent
    {
		
		private int step;
		
		private string stepName;
		
		private System.DateTime stepPlannedFinish;
		
		private System.DateTime lastReportDate;
		
		private System.DateTime lastRequestDate;

        public TaskUnattendedTrackingEvent() { }

        [XmlIgnore()]
		public override TrackingEventKind EventType {
			get {
                return TrackingEventKind.TaskUnattended;
			}
		}
		
        [System.Xml.Serialization.XmlElementAttribute("last_request_date")]
        public System.DateTime LastRequestDate
        {
            get
            {
                return this.lastRequestDate;
            }
            set
            {
                this.lastRequestDate = value;
            }
        }
		
		[System.Xml.Serialization.XmlElementAttribute("step_planned_finish")]
		public System.DateTime StepPlannedFinish {
			get {
				return this.stepPlannedFinish;
			}
			set {
				this.stepPlannedFinish = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("last_report_date")]
		public System.DateTime LastReportDate {
			get {
				return this.lastReportDate;
			}
			set {
				this.lastReportDate = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("step")]
		public int Step {
			get {
				return this.step;
			}
			set {
				this.step = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("step_name")]
		public string StepName {
			get {
				return this.stepName;
			}
			set {
				this.stepName = value;
			}
		}

        public override string ToString()
        {
            return base.ToString() + string.Format("is unattended. Las report recived at {0}", lastReportDate);
        }
	}
}
