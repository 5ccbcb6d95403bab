using System;
using System.Collections.Generic;
using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// A task is a in the wbs
	/// </summary>	
	public class Task : LeafEntity, IAnchorContainer
	{
	    private Risk costRisk;
	    private Risk durationRisk;
	    private bool costRiskMuted;
	    private bool durationRiskMuted;
	    private bool isImpactRisk;
	    private double impactRiskProbability;

	    public double ImpactRiskProbability
	    {
	        get { return impactRiskProbability; }
	        set { impactRiskProbability = value; }
	    }

	    public bool IsImpactRisk
	    {
	        get { return isImpactRisk; }
	        set { isImpactRisk = value; }
	    }

	    public bool CostRiskMuted
		{
			get { return costRiskMuted; }
			set { costRiskMuted = value; }
		}

		public bool DurationRiskMuted
		{
			get { return durationRiskMuted; }
			set { durationRiskMuted = value; }
		}

		/// <summary>
		/// Get or set the cost risk in man hours
		/// </summary>
		public Risk CostRisk 
		{
		    get
		    {
		        // A muted task contributes zero cost risk whatever its stored estimate.
		        if (muted) return new Risk(new decimal(0), new decimal(0), new decimal(0));
		        // With cost risk muted, the planned cost is used for all three points, giving a
		        // risk with no spread.
		        if (costRiskMuted) return new Risk(plannedCost, plannedCost, plannedCost); // no risk symetric
                return costRisk;
		    }
			set 
			{
			    costRisk = value;
			}
		}

		/// <summary>
		/// Get or set the duration risk in days
		/// </summary>
		public Risk DurationRisk
		{
		    get
		    {
		        // A muted task contributes zero duration risk.
		        if (Muted) return new Risk(new decimal(0), new decimal(0), new decimal(0));
                // With duration risk muted, the planned duration is used for all three points, so
                // the estimate carries no spread.
                if (durationRiskMuted) return new Risk((decimal)plannedDuration, (decimal)plannedDuration, (decimal)plannedDuration); // no risk symetric
                return durationRisk;
		    }
			set
			{
			    durationRisk = value;
			}
		}

		/// <summary>
		/// Type of the entity
		/// </summary>
		public override EntityType Type 
		{
			get { return EntityType.Task; }
		}
				

		public Task()
		{
			name = "A Task";			
			// New tasks start with no cost and a duration of one day in every risk point.
			costRisk = new Risk(0, 0, 0);
			durationRisk = new Risk(1, 1, 1);
		    durationRiskMuted = costRiskMuted = false;
		}

		/// <summary>
		/// Gets the cost risk in man hours
		/// </summary>
		public Risk GetCostRisk()
		{
			return costRisk;
		}

		/// <summary>
		/// Gets the duration risk in workdays
		/// </summary>
		public Risk GetDurationRisk()
		{
			return durationRisk;
		}

		/// <summary>
		/// Gets all available anchors for this container
		/// </summary>
		/// <returns>All the anchors</returns>
		public IList<RelationshipAnchor> GetAnchors()
		{
			// Every step marker of the task is exposed as an anchor, in StepMarkers order.
			List<RelationshipAnchor> anchors = new List<RelationshipAnchor>();
			foreach (StepMarker st in this.StepMarkers)
			{
				anchors.Add(st);
			}
			return anchors;
		}

		/// <summary>
		/// Gets the anchor container name, same as entity name
		/// </summary>
		/// <returns>The name of the anchor container</returns>
		public string AnchorContainerName
		{
			get { return this.Name; }
		}

		/// <summary>
		/// Get the start date of the anchor container
		/// </summary>
		public TimePoint AnchorContainerStartDate
		{
			get { return this.Start; }
			set { this.Start = value; }
		}

		/// <summary>
		/// Gets the anchor position in the container in workdays		
		/// </summary>
		/// <param name="anchor">Anchor</param>
		/// <returns>The position in the container in workdays</returns>
		public long AnchorPositionInWorkingDays(RelationshipAnchor anchor)
		{
			// The anchor must be a StepMarker; any other anchor type fails the cast.
			return ((StepMarker)anchor).Position;			
		}

		public bool IsAnchorContainerFixedStart
		{
			get { return FixedStart; }
			set { FixedStart = value; }
		}

		public TimePoint AnchorContainerFixedStartDate
		{
			get { return FixedStartDate; }
			set { FixedStartDate = value; }
		}


		public AnchorType AnchorType
		{
			get { return AnchorType.Task; }
		}

		public Guid ContainerId
		{
			get { return this.Id; }
		}


	    public int AnchorsCount
	    {
	        get { return StepMarkers.Count; }
	    }
        

	    public bool AnchorContainerMuted
	    {
	        get { return Muted; }
	        set { Muted = value; }
	    }
	}
}
