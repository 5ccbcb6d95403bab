using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel.Tracking;
using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Schedulable container of relationship anchors
	/// </summary>
	public interface IAnchorContainer
	{
		/// <summary>
		/// Gets all anchors in the container
		/// </summary>
		/// <returns>All anchors in the container</returns>
		IList<RelationshipAnchor> GetAnchors();	

		/// <summary>
		/// Gets the anchor container name
		/// </summary>
		/// <returns>The anchor container name</returns>
		string AnchorContainerName { get; }

		/// <summary>
		/// Gets or sets if the start day is fixed
		/// </summary>
		bool IsAnchorContainerFixedStart { get; set; }

		/// <summary>
		/// Gets or sets the fixed start day
		/// </summary>
		TimePoint AnchorContainerFixedStartDate { get; set; }

		/// <summary>
		/// Gets or sets the start date of the container
		/// </summary>
		TimePoint AnchorContainerStartDate { get; set; }

		/// <summary>
		/// Gets the container project
		/// </summary>
		Project Project { get; }

		/// <summary>
		/// Gets the anchor position in the container in workdays		
		/// </summary>
		/// <param name="anchor">Anchor</param>
		/// <returns>The position in the container in workdays</returns>
		long AnchorPositionInWorkingDays(RelationshipAnchor anchor);

		/// <summary>
		/// Gets the type of anchor container, Task, Benefit, Milestone
		/// </summary>
		AnchorType AnchorType { get; }

		/// <summary>
		/// Get a unique id for this container
		/// </summary>
		Guid ContainerId { get; }

	    /// <summary>
	    /// Tracking state shared with TrackingHelper, which reads Status and Discared and sets
	    /// Status to Finished.
	    /// </summary>
	    TrackingProperties Tracking { get; }

	    /// <summary>
	    /// For tasks this is the number of step markers, matching the count of GetAnchors.
	    /// </summary>
	    int AnchorsCount { get; }
	    bool AnchorContainerMuted { get; set; }
	}
}
