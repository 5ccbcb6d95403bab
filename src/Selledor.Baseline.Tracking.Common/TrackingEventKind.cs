/*
 * Kinds of tracking event, returned by event subclasses from EventType.
 */
using System.Xml.Serialization;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.Tracking.Common
{
    /// <summary>
    /// Types of tracking events.
    /// </summary>
    public enum TrackingEventKind {
        TaskMustStart,
        TaskIsDilayed,
        ProgressReport,
        TaskUnattended,
        StepMustFinish,
        /// <summary>
        /// None has value 5, so an unset field defaults to TaskMustStart.
        /// </summary>
        None,
		BranchDesision,
		MilestoneReached
    }
}
