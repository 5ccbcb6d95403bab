using System;
using System.Collections.Generic;
using SelleDor.Baseline.Security.Common;
using Selledor.Utils.Time;


namespace Selledor.Baseline.ProjectModel
{
    /// <summary>
    /// Point that relationships attach to, together with the container that owns it.
    /// </summary>
    public abstract class RelationshipAnchor
    {
        /// <summary>
        /// Gets the time stamp.
        /// </summary>
        /// <returns></returns>
        public abstract TimePoint GetTimeStamp();
        
        /// <summary>
        /// Gets the container.
        /// </summary>
        /// <value>The container.</value>
        public abstract IAnchorContainer Container { get;}
        
        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>The order.</value>
        public abstract int Order { get;set; }

        public abstract bool IsFinished();

        public abstract bool IsInProgress();
    }

    /// <summary>
    /// A milestone is both a single anchor and its own container, so the container members report
    /// one anchor, a position of 0, and an order of 0 that cannot be changed.
    /// </summary>
    public class Milestone : RelationshipAnchor, IAnchorContainer
    {
        #region Milestone Properties
        string name = "";

        Selledor.Baseline.ProjectModel.Tracking.TrackingProperties tracking = new Selledor.Baseline.ProjectModel.Tracking.TrackingProperties();
        TimePoint estimatedDate;
        Guid id;
        ProjectEntity parent;
        #region Properties

        public override int Order
        {
            get{return 0;}
            // Assignments are ignored, so a milestone always keeps order 0.
            set{}
        }
        
        /// <summary>
        /// Gets or sets the tracking.
        /// </summary>
        /// <value>The tracking.</value>
        public Selledor.Baseline.ProjectModel.Tracking.TrackingProperties Tracking
        {
            get { return tracking; }
            set { tracking = value; }
        }
        
        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public ProjectEntity Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }
        public TimePoint EstimatedDate
        {
            get { return estimatedDate; }
            set { estimatedDate = value; }
        }

        bool fixedStart;
        /// <summary>
        /// Gets or sets a value indicating whether [fixed start].
        /// </summary>
        /// <value><c>true</c> if [fixed start]; otherwise, <c>false</c>.</value>
        public bool FixedStart
        {
            get { return fixedStart; }
            set { fixedStart = value; }
        }

        private TimePoint fixedStartDate;
        /// <summary>
        /// Gets or sets the fixed start date.
        /// </summary>
        /// <value>The fixed start date.</value>
        public TimePoint FixedStartDate
        {
            get 
            {
                // Same snapshot rule as for tasks: when not fixed, this returns the live estimated
                // date. On first read with FixedStart on, it clones that date, so a null
                // EstimatedDate throws here.
                if(!FixedStart) return GetTimeStamp();
                if (fixedStartDate != null) return fixedStartDate;
                fixedStartDate = GetTimeStamp().Clone();
                return fixedStartDate; 
            }
            set { fixedStartDate = value; }
        }

        #endregion

        /// <summary>
        /// Gets the time stamp.
        /// </summary>
        /// <returns></returns>
        public override TimePoint GetTimeStamp()
        {
            return estimatedDate;
        }
        #endregion

        #region IAnchorContainer Members

        /// <summary>
        /// Gets the container.
        /// </summary>
        /// <value>The container.</value>
        public override IAnchorContainer Container
        {
            get { return this; }
        }

        /// <summary>
        /// Gets the anchors.
        /// </summary>
        /// <returns></returns>
        public IList<RelationshipAnchor> GetAnchors()
        {
            return new List<RelationshipAnchor>() { this };
        }

        /// <summary>
        /// Gets the name of the anchor container.
        /// </summary>
        /// <value>The name of the anchor container.</value>
        public string AnchorContainerName
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Gets the project.
        /// </summary>
        /// <value>The project.</value>
        public Project Project
        {
            // Throws if Parent has not been set.
            get { return this.Parent.Project; }
        }
        
        /// <summary>
        /// Anchors the position in working days.
        /// </summary>
        /// <param name="anchor">The anchor.</param>
        /// <returns></returns>
        public long AnchorPositionInWorkingDays(RelationshipAnchor anchor)
        {
            return 0;
        }

        /// <summary>
        /// Gets the type of the anchor.
        /// </summary>
        /// <value>The type of the anchor.</value>
        public AnchorType AnchorType
        {
            get { return AnchorType.Milestone; }
        }

        /// <summary>
        /// Gets the container id.
        /// </summary>
        /// <value>The container id.</value>
        public Guid ContainerId
        {
            get { return id; }
        }

        /// <summary>
        /// Gets or sets the anchor container start date.
        /// </summary>
        /// <value>The anchor container start date.</value>
        public TimePoint AnchorContainerStartDate
        {
            get
            {
                return estimatedDate;
            }
            set
            {
                EstimatedDate = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is anchor container fixed start].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is anchor container fixed start]; otherwise, <c>false</c>.
        /// </value>
        public bool IsAnchorContainerFixedStart
        {
            get
            {
                return FixedStart;
            }
            set
            {
                FixedStart = value;
            }
        }

        /// <summary>
        /// Gets or sets the anchor container fixed start date.
        /// </summary>
        /// <value>The anchor container fixed start date.</value>
        public TimePoint AnchorContainerFixedStartDate
        {
            get
            {
                return FixedStartDate;
            }
            set
            {
                FixedStartDate = value;
            }
        }

        public int AnchorsCount
        {
            get { return 1; }
        }

        public bool AnchorContainerMuted
        {
            get
            {
                return false;
            }
            // Writes are ignored, so a milestone is never muted as a container.
            set { }

        }

        public override bool IsFinished()
        {
            return Tracking.Status == Baseline.Tracking.Common.TaskStates.Finished;
        }

        public override bool IsInProgress()
        {
            // Delayed counts as in progress along with InProgress.
            return Tracking.Status == Baseline.Tracking.Common.TaskStates.InProgress || Tracking.Status == Baseline.Tracking.Common.TaskStates.Delayed;
        }

        #endregion
    }

    /// <summary>
    /// Entity that holds shared resource and external-risk pools. Both start empty rather than
    /// null.
    /// </summary>
    public abstract class MultipleEntity : MetaEntity
    {
        #region Backing variables
        IList<Resource> resourcePool;
        IList<ExternalRisk> externalRiskPool;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the resource pool.
        /// </summary>
        /// <value>The resource pool.</value>
        public IList<Resource> ResourcePool
        {
            get { return resourcePool; }
            set { resourcePool = value; }
        } 

        /// <summary>
        /// Gets or sets the external risk pool.
        /// </summary>
        /// <value>The external risk pool.</value>
        public IList<ExternalRisk> ExternalRiskPool
        {
            get { return externalRiskPool; }
            set { externalRiskPool = value; }
        }
        #endregion

        /// <summary>
        /// Constructs MultipleEntity.
        /// </summary>
        public MultipleEntity()
        {
            resourcePool = new List<Resource>();
            externalRiskPool = new List<ExternalRisk>();
        }
    }
}
