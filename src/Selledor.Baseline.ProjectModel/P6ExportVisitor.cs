using System;
using System.Collections.Generic;
using System.Linq;
using SelleDor.Baseline.Security.Common;
using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel
{
    /// <summary>
    /// Association paired with a probability value; the probability is stored as given, with no
    /// range check here.
    /// </summary>
    public class ProbabilisticAssociation : Association
    {
        #region Probabilistic Structure and Properties
        double probability;
        public double Probability
        {
            get { return probability; }
            set { probability = value; }
        }
        #endregion

        public ProbabilisticAssociation(ProbabilisticRelationship owner) : base(owner)
        {
        }

        public ProbabilisticAssociation(ProbabilisticRelationship owner,RelationshipAnchor anchor, double probability):base(owner)
        {
            this.anchor = anchor;
            this.probability = probability;
        }

        /// <summary>
        /// Same as the three-argument form, but also sets the lag inherited from Association.
        /// </summary>
        public ProbabilisticAssociation(ProbabilisticRelationship owner, RelationshipAnchor anchor, double probability,int lag):base(owner)
        {
            this.anchor = anchor;
            this.probability = probability;
            this.lag = lag;
        }
    }

    /// <summary>
    /// Association bounded by an inferior and a superior time point; the two limits are stored as
    /// given, with no check of their order or of null.
    /// </summary>
    public class ConditionalAssociation : Association
    {
        #region Conditional Structure and Properties
        TimePoint limitInferior;
        public TimePoint LimitInferior
        {
            get { return limitInferior; }
            set { limitInferior = value; }
        }
        TimePoint limitSuperior;
        public TimePoint LimitSuperior
        {
            get { return limitSuperior; }
            set { limitSuperior = value; }
        }
        #endregion

        public ConditionalAssociation(ConditionalRelationship owner) : base(owner)
        {
        }

        public ConditionalAssociation(ConditionalRelationship owner, RelationshipAnchor anchor, TimePoint limitInferior, TimePoint limitSuperior) : base(owner)
        {
            this.anchor = anchor;
            this.limitInferior = limitInferior;
            this.limitSuperior = limitSuperior;
        }


        public ConditionalAssociation(ConditionalRelationship owner, RelationshipAnchor anchor, TimePoint limitInferior, TimePoint limitSuperior, int lag) : base(owner)
        {
            this.anchor = anchor;
            this.limitInferior = limitInferior;
            this.limitSuperior = limitSuperior;
            this.lag = lag;
        }
    }

    /// <summary>
    /// Base for every named entity in the model. Each instance starts with a fresh Guid, a
    /// placeholder name, a static start point and empty accessor and external-risk collections.
    /// </summary>
    public abstract class MetaEntity
    {
        #region Backing Variables
        Guid id;
        protected Project project;
        protected string name;
        protected TimePoint start;
        protected ICollection<Accessor> accessors;
        protected User responsible;
        private ICollection<ExternalRiskAssociation> extarlRisks;
        protected Documentation timeRiskDocumentation;
        protected Documentation costRiskDocumentation;
        protected string commentary;
        #endregion

        /// <summary>
        /// Enumeration of the different types of MetaEntity.
        /// </summary>
        public abstract EntityType Type { get; }

        #region Properties


        public Project Project
        {
            get { return project; }
            set { project = value; }
        }

        public string Commentary
        {
            get { return commentary; }
            set { commentary = value; }
        }
        
        /// <summary>
        /// Gets or sets the documentation of the cost risk.
        /// </summary>
        /// <value>The documentation of the cost risk.</value>
        public Documentation CostRiskDocumentation
        {
            get { return costRiskDocumentation; }
            set { costRiskDocumentation = value; }
        }
        
        /// <summary>
        /// Gets or sets the documentation of the time risk.
        /// </summary>
        /// <value>The documentation of the time risk.</value>
        public Documentation TimeRiskDocumentation
        {
            get { return timeRiskDocumentation; }
            set { timeRiskDocumentation = value; }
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

        /// <summary>
        /// Gets or sets the accessors.
        /// </summary>
        /// <value>The accessors.</value>
        public ICollection<Accessor> Accessors
        {
            get { return accessors; }
            set { accessors = value; }
        }
        
        /// <summary>
        /// Gets or sets the start.
        /// </summary>
        /// <value>The start.</value>
        public TimePoint Start
        {
            get { return start; }
            set { start = value; }
        }
        
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        
        /// <summary>
        /// Gets or sets the responsible.
        /// </summary>
        /// <value>The responsible.</value>
        public User Responsible
        {
            get { return responsible; }
            set { responsible = value; }
        }
        
        public ICollection<ExternalRiskAssociation> ExtarlRisks
        {
            get { return extarlRisks; }
            set { extarlRisks = value; }
        }
        
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaEntity"/> class.
        /// </summary>
        public MetaEntity()
        {
            // A new Guid is drawn on every construction, so a loader that restores a saved entity
            // must set Id afterwards to keep its identity.
            id = Guid.NewGuid();
            name = I18n.NoNamedObject;
            start = new StaticTimePoint();
            accessors = new LinkedList<Accessor>();
            extarlRisks = new LinkedList<ExternalRiskAssociation>();
            responsible = null;
        }
    }

    /// <summary>
    /// Entity that can hold children, resources and a parent summary. Both lists start empty rather
    /// than null, so callers can iterate them at once.
    /// </summary>
    public abstract class ProjectEntity : MetaEntity
    {
        #region ProjectEntity Structure and Properties

        protected Summary parentSummary;
        protected IList<ResourceAssociation> resources;
        protected IList<ProjectEntity> children;
        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>The children.</value>
        public IList<ProjectEntity> Children
        {
            get { return children; }
            set { children = value; }
        }


        /// <summary>
        /// Gets or sets the parent summary.
        /// </summary>
        /// <value>The parent summary.</value>
        public Summary ParentSummary
        {
            get { return parentSummary; }
            set { parentSummary = value; }
        }

        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        /// <value>The resources.</value>
        public IList<ResourceAssociation> Resources
        {
            get { return resources; }
            set { resources = value; }
        }

        #endregion
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectEntity"/> class.
        /// </summary>
        public ProjectEntity()
        {
            resources = new List<ResourceAssociation>();
            children = new List<ProjectEntity>();
        }

        /// <summary>
        /// Estimates the finish date.
        /// </summary>
        /// <returns></returns>
        public virtual DateTime EstimateFinishDate()
        {
            // With no children the result stays DateTime.MinValue, and callers have to treat that
            // as "no finish date".
            var maxDate = DateTime.MinValue;
            // Recursive: each child reports the latest finish of its own subtree, so the result is
            // the latest finish anywhere below this entity.
            foreach (ProjectEntity child in Children)
            {
                var childFinishDate = child.EstimateFinishDate();
                if (childFinishDate > maxDate)
                    maxDate = childFinishDate;
            }
            return maxDate;
        }
    }

    /// <summary>
    /// Leaf task split into steps. Markers are the step boundaries: step i runs from markers[i] to
    /// markers[i+1], so there is always one more marker than there are steps. The first marker sits
    /// at position 0 with 0% cost and the last at the planned duration with 100% cost.
    /// </summary>
    public abstract class LeafEntity : ProjectEntity, StepManager
    {
        protected decimal plannedCost;
        private decimal invariableCost;

        protected long plannedDuration;


        protected bool muted;
        protected bool fixedCost;
        bool fixedStart;

        #region LeaftEntity Structure and Properties

        private TimePoint fixedStartDate;
        public TimePoint FixedStartDate
        {
            get
            {
                // When the start is not fixed, this returns the live Start object itself, so a
                // change made through it also changes Start.
                if (!FixedStart) return Start;
                if (fixedStartDate!=null) return fixedStartDate;
                // On first read with FixedStart on, the fixed date is snapshotted from the current
                // start. Later moves of Start do not affect it until it is set again.
                fixedStartDate=start.Clone();
                return fixedStartDate;
            }
            set
            {
                fixedStartDate = value;
            }
        }
        protected Selledor.Baseline.ProjectModel.Tracking.TrackingProperties tracking;
        /// <summary>
        /// Gets or sets the tracking.
        /// </summary>
        /// <value>The tracking.</value>
        public Selledor.Baseline.ProjectModel.Tracking.TrackingProperties Tracking
        {
            get { return tracking; }
            set { tracking = value; }
        }
        protected Distribution entityDistribution;
        /// <summary>
        /// Gets or sets the distribution.
        /// </summary>
        /// <value>The distribution.</value>
        public Distribution Distribution
        {
            get { return entityDistribution; }
            set { entityDistribution = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [fixed start].
        /// </summary>
        /// <value><c>true</c> if [fixed start]; otherwise, <c>false</c>.</value>
        public bool FixedStart
        {
            get { return fixedStart; }
            set { fixedStart = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [fixed cost].
        /// </summary>
        /// <value><c>true</c> if [fixed cost]; otherwise, <c>false</c>.</value>
        public bool FixedCost
        {
            get { return fixedCost; }
            set { fixedCost = value; }
        }

        public bool Muted
        {
            get { return muted; }
            set { muted = value; }
        }


        public long PlannedDuration
        {
            get
            {
                // A muted task reports zero duration, but the stored value is kept and
                // GetPlannedDuration still returns it.
                if (muted) return 0;
                return plannedDuration;
            }
            set 
            {
                // Each step must be at least one unit long, so the duration can never be shorter
                // than the number of steps. For example, 3 steps need a duration of at least 3.
                if(value<steps.Count)
                    throw new ArgumentException("The duration can't be less than the number of steps.");
                // The new end is at or before the start of the last step, so the steps have to be
                // shifted back to stay at least one unit long.
                if(value<=steps[steps.Count-1].Start.Position)
                {
                    plannedDuration=value;
                    steps[steps.Count-1].End.Position=value;
                    // Walks back from the last step while a step has collapsed, setting its start
                    // to one before its end. For example, with steps at 0-4, 4-6 and 6-10 and a
                    // new duration of 5, the last step becomes 4-5 and the middle step becomes
                    // 3-4. The earlier length check keeps the walk from going below index 0.
                    for(int i=steps.Count-1;steps[i].End.Position<=steps[i].Start.Position;i--)
                        steps[i].Start.Position=steps[i].End.Position-1;
                }
                else
                {
                    plannedDuration = value;
                    steps[steps.Count - 1].End.Position = value;
                }
            }
        }
        public decimal PlannedCost
        {
            get
            {
                // Muting zeroes the reported cost only; the stored value survives, and
                // GetPlannedCost still returns it.
                if (muted) return 0;
                return plannedCost;
            }
            set { plannedCost = value; }
        }

        public decimal InvariableCost
        {
            get
            {
                if (muted) return 0;
                return invariableCost;
            }
            set { invariableCost=value; }
        }
        #region Step properties

        List<Step> steps;
        List<StepMarker> markers;

        public List<Step> Steps
        {
            get { return steps; }
            set { steps = value; }
        }

        public List<StepMarker> StepMarkers
        {
            get { return markers; }
            set { markers = value; }
        }

        #endregion

        public DateTime PlannedFinish
        {
            get { return EstimateFinishDate(); }
        }

        #endregion

        /// <summary>
        /// Constructs the step list.
        /// </summary>
        public LeafEntity()
            : base()
        {
            // A new task starts as a single step covering the whole duration of 1, from 0% to 100%
            // cost.
            start = new StaticTimePoint();
            plannedDuration = 1;
            plannedCost = 0;
            responsible = null;
            

            //Distribution
            entityDistribution = new Distribution();

            markers = new List<StepMarker>();
            // The two boundary markers take their names from resources; positions 0 and
            // plannedDuration with 0 and 100 percent set the endpoint invariant that the step
            // methods depend on.
            StepMarker marker = new StepMarker(0, 0, this, I18n.FirstStepMarkerName);
            markers.Add(marker);
            marker = new StepMarker(plannedDuration, 100, this, I18n.LastStepMarkerName);
            markers.Add(marker);

            steps = new List<Step>();
            // The step shares its marker objects with the markers list, so moving a marker moves
            // the step's boundary as well.
            Step step = new Step(markers[0], markers[1], this);
            steps.Add(step);

            muted = false;
            fixedStart = false;
            isSessionDirty = false;
            tracking = new Selledor.Baseline.ProjectModel.Tracking.TrackingProperties();
            // Step and marker Order must match their list index. Every method that changes the
            // lists calls this again.
            UpdateStepsOrder();
        }

        /// <summary>
        /// Steps the count.
        /// </summary>
        /// <returns></returns>
        public int StepCount()
        {
            return steps.Count;
        }

        /// <summary>
        /// Gets the step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns></returns>
        public Step GetStep(int step)
        {
            return steps[step];
        }

        /// <summary>
        /// Steps the split.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns>Index of the new step.</returns>
        public int StepSplit(long position)
        {
            if (muted)
                throw new NotSupportedException("Can't split a step in a muted task.");
            // The split point must lie strictly inside the task; the two ends are rejected
            // separately so that each case gets its own message.
            if (0 > position || position > plannedDuration)
                throw new ArgumentOutOfRangeException(I18n.InvalidStepPosition);

            if (position == 0 || position == plannedDuration)
                throw new ArgumentOutOfRangeException(I18n.InvalidStepPositionBorder);

            // A split exactly on an existing boundary would create a zero-length step, so it is
            // rejected.
            int i = 0;
            for (; i < steps.Count; i++)
                if (position == steps[i].End.Position)
                    break;

            if (i < steps.Count)
                throw new ArgumentException(I18n.StepStartOverlap);

            
            // Finds the step whose interior holds the position. The border and boundary checks
            // above ensure that one is found.
            for (i = 0; i < steps.Count && !(steps[i].Start.Position < position && position < steps[i].End.Position); )
               i++;

            float totalCost = steps[i].End.CostPercent - steps[i].Start.CostPercent;
            long posittionDif = position - steps[i].Start.Position;
            // The cost percentage at the new marker is interpolated linearly within the step. For
            // example, a step from 0 to 10 covering 20% to 60% split at 5 gives 20 + (40 / 10) * 5
            // = 40%.
            float percentatge = steps[i].Start.CostPercent + ((totalCost / steps[i].Lenght()) * posittionDif);
            StepMarker newMarker = new StepMarker(position, percentatge, this);
                
            // The new step takes over the old end marker, and the old step now ends at the new
            // marker. The marker goes in at i+1 so that it stays between markers[i] and the old
            // end.
            Step newStep = new Step(newMarker, steps[i].End, this);
            steps[i].End = newMarker;
            steps.Insert(i + 1, newStep);
            markers.Insert(i + 1, newMarker);



            UpdateStepsOrder();

            // Returns the index of the step that was split, not the index of the new step, which
            // is i+1.
            return i;
        }

        /// <summary>
        /// Deletes the step.
        /// </summary>
        /// <param name="step">The step.</param>
        public void DeleteStep(int step)
        {
            if (muted)
                throw new NotSupportedException("Can't delete a step in a muted task.");
            if (step >= steps.Count || step < 0)
                throw new ArgumentOutOfRangeException(I18n.StepOutOfRange);
            if (steps.Count <= 1)
                throw new Exception(I18n.NotEnoghtSteps);
            // Deleting a step merges it into the next one: the next step takes over this step's
            // start, and the marker between them is removed. The last step has no successor, so it
            // cannot be deleted.
            if (step < (steps.Count - 1))
            {
                steps[step + 1].Start = steps[step].Start;
                steps.RemoveAt(step);
                markers.RemoveAt(step + 1);
                UpdateStepsOrder();
            }
            else
                throw new ArgumentOutOfRangeException(I18n.CantDeleteTheLastStep);
        }

        /// <summary>
        /// Resizes the step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="newSize">The new size.</param>
        /// <param name="from">From.</param>
        public void ResizeStep(int step, long newSize, StepPosition from)
        {
            if (step >= steps.Count || step < 0)
                throw new ArgumentOutOfRangeException(I18n.StepOutOfRange);
            if(newSize<=0)
                throw new ArgumentException(I18n.InvalidStepSize);
            // The size changes by moving only one boundary: the start marker (index step) or the
            // end marker (index step+1). The other steps keep their positions, and
            // ResizeStepMarker enforces the limits.
            long actualSize = steps[step].End.Position - steps[step].Start.Position;
            if (newSize > actualSize)
            {
                long diference=Math.Abs(newSize-actualSize);
                if (from == StepPosition.Start)
                    this.ResizeStepMarker(step, markers[step].Position - diference);
                else
                    this.ResizeStepMarker(step + 1, markers[step + 1].Position + diference);
                
            }
            else if (newSize < actualSize)
            {
                long diference = Math.Abs(newSize - actualSize);
                if (from == StepPosition.Start)
                    this.ResizeStepMarker(step, markers[step].Position + diference);
                else
                    this.ResizeStepMarker(step + 1, markers[step + 1].Position - diference);
            }
        }

        /// <summary>
        /// Resizes the step marker.
        /// </summary>
        /// <param name="markerIndex">Index of the marker.</param>
        /// <param name="newPosition">The new position.</param>
        public void ResizeStepMarker(int markerIndex, long newPosition)
        {
            //Recuerda: en el markerIndex 0 (el primero), newPosition sera la nueva fecha de comienzo
            if (0 > markerIndex || markerIndex > plannedDuration)
                throw new ArgumentOutOfRangeException(I18n.InvalidStepMarkerIndex);
            
            // Moving the first marker moves the task start instead. The start is shifted by
            // newPosition days, and every other marker and the duration are shifted back by the
            // same amount, so the first marker stays at 0. For example, a newPosition of 2 turns
            // markers 0, 5, 10 into 0, 3, 8 and moves the start 2 days later.
            if (markerIndex == 0)
            {
                // The move must leave at least one unit before the next marker.
                if(newPosition > markers[markerIndex+1].Position - 1)
                    throw new ArgumentException(I18n.InvalidStepMarkerPosition);
                start.AddDays((int)newPosition);
                for(int i=1;i<markers.Count;i++)
                    markers[i].Position = markers[i].GetPosition() - newPosition;
                PlannedDuration = plannedDuration - newPosition;
            }
            else if (markerIndex == markers.Count - 1)
            {
                // The last marker must stay at least one unit after the previous one, and its
                // position becomes the new duration.
                if(newPosition < markers[markerIndex-1].Position + 1)
                    throw new ArgumentException(I18n.InvalidStepMarkerPosition);
                markers[markerIndex].Position = newPosition;
                PlannedDuration = newPosition;
            }
            else
            {
                // An inner marker must stay strictly between its neighbours, keeping both adjacent
                // steps at least one unit long.
                if (markers[markerIndex - 1].Position + 1 > newPosition || newPosition > markers[markerIndex + 1].Position - 1)
                    throw new ArgumentException(I18n.InvalidStepMarkerPosition);
                markers[markerIndex].Position = newPosition; 
            }
        }

        public void UpdateStepsOrder()
        {
            for (int i = 0; i < steps.Count; i++)
                steps[i].Order = i;
            for (int i = 0; i < markers.Count; i++)
                markers[i].Order = i;
        }

        /// <summary>
        /// Estimates the finish date.
        /// </summary>
        /// <returns></returns>
        public override DateTime EstimateFinishDate()
        {
            // A muted task finishes on its start date.
            if (muted)
                return Start.GetRealDate();
            // Duration is counted in working days. The cast to int would overflow for durations
            // above int.MaxValue.
            return Start.GetRealDateAdding((int)PlannedDuration, TimePoint.Mode.Ending);
        }

        /// <summary>
        /// Gets the planned finish.
        /// </summary>
        /// <returns></returns>
        public DateTime GetPlannedFinish()
        {
            // Unlike EstimateFinishDate, this ignores Muted and always uses the stored duration.
            return Start.GetRealDateAdding((int)GetPlannedDuration(), TimePoint.Mode.Ending);
        }

        #region Backend Code
        /// <summary>
        /// Sets the session dirty to.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void Internal_SetSessionDirtyTo(bool value)
        {
            SetSessionDirtyTo(value);
        }

        /// <summary>
        /// Sets the session dirty to.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        protected void SetSessionDirtyTo(bool value)
        {
            isSessionDirty = value;
        }

        /// <summary>
        /// Dirts me.
        /// </summary>
        protected void DirtMe()
        {
            SetSessionDirtyTo(true);
        }

        /// <summary>
        /// Cleans my dirt.
        /// </summary>
        protected void CleanMyDirt()
        {
            SetSessionDirtyTo(false);
        }

        private bool isSessionDirty;
        /// <summary>
        /// Gets a value indicating whether this instance is session dirty.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is session dirty; otherwise, <c>false</c>.
        /// </value>
        public bool IsSessionDirty
        {
            get { return isSessionDirty; }
        }
        #endregion

        #region Recomended methods

        /// <summary>
        /// Gets the planned duration.
        /// </summary>
        /// <returns></returns>
        public long GetPlannedDuration()
        {
            return plannedDuration;
        }

        public decimal GetInvariableCost()
        {
            return invariableCost;
        }
        /// <summary>
        /// Gets the planned cost.
        /// </summary>
        /// <returns></returns>
        public decimal GetPlannedCost()
        {
            return plannedCost;
        }


        #endregion

    }


    /// <summary>
    /// Benefit task whose gain is a best, probable and worst estimate.
    /// </summary>
    public class Benefit : LeafEntity
    {
        #region Benefit structure and properties
        Risk gainRisk;
        bool gainRiskMuted;

        public Risk GainRisk
        {
            get
            {
                // Muted gives an all-zero estimate; muting only the gain gives a certain estimate
                // equal to the planned cost. Both return new objects, so changes made to them are
                // not stored. GetGainRisk always returns the stored value.
                if (muted)
                    return new Risk(0, 0, 0);
                if (gainRiskMuted)
                    return new Risk(plannedCost, plannedCost, plannedCost);
                return gainRisk;
            }
            set { gainRisk = value; }
        }

        public bool GainRiskMuted
        {
            get { return gainRiskMuted; }
            set { gainRiskMuted = value; }
        }

        public override EntityType Type
        {
            get { return EntityType.Benefit; }
        }

        #endregion

        /// <summary>
        /// Constructs the Benefit list.
        /// </summary>
        public Benefit()
            : base()
        {
            gainRisk = new Risk(0, 0, 0);
            gainRiskMuted = false;
            name = "A Benefit";
        }

        /// <summary>
        /// Gets the gain risk.
        /// </summary>
        /// <returns></returns>
        public Risk GetGainRisk()
        {
            return gainRisk;
        }

    }

    /// <summary>
    /// Turns best, probable and worst estimates into a mean, a standard deviation and a variance.
    /// Only custom mode is computed; profile, percentiles and probable weight are stored but not
    /// used here.
    /// </summary>
    public class Distribution
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Distribution"/> class.
        /// </summary>
        public Distribution()
        {
            profile = DistributionProfile.Erlang10;
            percentiles = DistributionPercentiles.Item90_10;
            probableWeight = DistributionProbableWeight.Medium;
            custom = false;
        }
        #endregion

        #region Properties

        DistributionProfile profile;
        /// <summary>
        /// Gets or sets the profile.
        /// </summary>
        /// <value>The profile.</value>

        public DistributionProfile Profile
        {
            get { return profile; }
            set { profile = value; }
        }

        DistributionPercentiles percentiles;
        /// <summary>
        /// Gets or sets the percentiles.
        /// </summary>
        /// <value>The percentiles.</value>
        public DistributionPercentiles Percentiles
        {
            get { return percentiles; }
            set { percentiles = value; }
        }

        DistributionProbableWeight probableWeight;
        /// <summary>
        /// Gets or sets the probable weight.
        /// </summary>
        /// <value>The probable weight.</value>
        public DistributionProbableWeight ProbableWeight
        {
            get { return probableWeight; }
            set { probableWeight = value; }
        }


        bool custom;
        public bool Custom
        {
            get { return custom; }
            set { custom = value; }
        }

        double bestCoefficient;
        /// <summary>
        /// Gets or sets the best coefficient.
        /// </summary>
        /// <value>The best coefficient.</value>
        public double BestCoefficient
        {
            get { return bestCoefficient; }
            set 
            {
                CheckCustom();
                bestCoefficient = value; 
            }
        }

        double probableCoefficient;
        /// <summary>
        /// Gets or sets the probable coefficient.
        /// </summary>
        /// <value>The probable coefficient.</value>
        public double ProbableCoefficient
        {
            get { return probableCoefficient; }
            set 
            {
                CheckCustom();
                probableCoefficient = value; 
            }
        }

        double worstCoefficient;
        /// <summary>
        /// Gets or sets the worst coefficient.
        /// </summary>
        /// <value>The worst coefficient.</value>
        public double WorstCoefficient
        {
            get { return worstCoefficient; }
            set 
            {
                CheckCustom();
                worstCoefficient = value; 
            }
        }

        double stdevCoefficient;
        /// <summary>
        /// Gets or sets the stdev coefficient.
        /// </summary>
        /// <value>The stdev coefficient.</value>
        public double StdevCoefficient
        {
            get { return stdevCoefficient; }
            set 
            {
                CheckCustom();
                stdevCoefficient = value; 
            }
        }
        #endregion

        /// <summary>
        /// The coefficients can only be written in custom mode, so Custom must be set to true
        /// before they are assigned.
        /// </summary>
        private void CheckCustom()
        {
            if (!custom)
                throw new InvalidOperationException("This property is read-only while the property Custom is false.");
        }

        /// <summary>
        /// Gets the mean.
        /// </summary>
        /// <param name="best">The best.</param>
        /// <param name="probable">The probable.</param>
        /// <param name="worst">The worst.</param>
        /// <returns></returns>
        public double GetMean(double best, double probable, double worst)
        {
            if (!custom)
                throw new InvalidOperationException("Currently only custom distribution are supported.");
            // A zero coefficient sum would divide by zero in the weighted mean, so it is rejected.
            if (bestCoefficient + probableCoefficient + worstCoefficient == 0)
                throw new InvalidOperationException("This distribution has not been properly initialized. You need to specify valid values for 'Best', 'Probable', 'Worst' and 'StDev' coefficents.");
            // Weighted mean. For example, with coefficients 1, 4, 1 and values 2, 5, 14: (2 + 20 +
            // 14) / 6 = 6.
            return (best * bestCoefficient + probable * ProbableCoefficient + worst * worstCoefficient) / (bestCoefficient + probableCoefficient + worstCoefficient);
        }

        /// <summary>
        /// Gets the mean.
        /// </summary>
        /// <param name="best">The best.</param>
        /// <param name="probable">The probable.</param>
        /// <param name="worst">The worst.</param>
        /// <returns></returns>
        public double GetMean(decimal best, decimal probable, decimal worst)
        {
            return GetMean((double)best, (double)probable, (double)worst);
        }

        /// <summary>
        /// Gets the mean.
        /// </summary>
        /// <param name="risk">The risk.</param>
        /// <returns></returns>
        public double GetMean(Risk risk)
        {
            return GetMean(risk.Best, risk.Probable, risk.Worst);
        }

        /// <summary>
        /// Gets the standard deviation.
        /// </summary>
        /// <param name="best">The best.</param>
        /// <param name="probable">The probable.</param>
        /// <param name="worst">The worst.</param>
        /// <returns></returns>
        public double GetStdev(double best, double probable, double worst)
        {
            if (!custom)
                throw new InvalidOperationException("Currently only custom distribution are supported.");
            if (stdevCoefficient == 0)
                throw new InvalidOperationException("This distribution has not been properly initialized. You need to specify valid values for 'Best', 'Probable', 'Worst' and 'StDev' coefficents.");
            // Standard deviation is the spread divided by a coefficient. For example, (14 - 2) / 6
            // = 2. Probable is not used, and a worst value below best gives a negative result.
            return (worst - best) / stdevCoefficient;
        }

        /// <summary>
        /// Gets the standard deviation.
        /// </summary>
        /// <param name="best">The best.</param>
        /// <param name="probable">The probable.</param>
        /// <param name="worst">The worst.</param>
        /// <returns></returns>
        public double GetStdev(decimal best, decimal probable, decimal worst)
        {
            return GetStdev((double)best, (double)probable, (double)worst);
        }

        /// <summary>
        /// Gets the standard deviation.
        /// </summary>
        /// <param name="risk">The risk.</param>
        /// <returns></returns>
        public double GetStdev(Risk risk)
        {
            return GetStdev(risk.Best, risk.Probable, risk.Worst);
        }

        /// <summary>
        /// Gets the variance.
        /// </summary>
        /// <param name="best">The best.</param>
        /// <param name="probable">The probable.</param>
        /// <param name="worst">The worst.</param>
        /// <returns></returns>
        public double GetVariance(decimal best, decimal probable, decimal worst)
        {
            // Variance is the square of the standard deviation, so it carries the same
            // preconditions, including custom mode and a non-zero stdev coefficient.
            return Math.Pow(GetStdev(best, probable, worst), 2);
        }

        /// <summary>
        /// Gets the variance.
        /// </summary>
        /// <param name="best">The best.</param>
        /// <param name="probable">The probable.</param>
        /// <param name="worst">The worst.</param>
        /// <returns></returns>
        public double GetVariance(double best, double probable, double worst)
        {
            return Math.Pow(GetStdev(best, probable, worst), 2);
        }

        /// <summary>
        /// Gets the variance.
        /// </summary>
        /// <param name="risk">The risk.</param>
        /// <returns></returns>
        public double GetVariance(Risk risk)
        {
            return Math.Pow(GetStdev(risk), 2);
        }
    }
}
