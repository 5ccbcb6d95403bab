/*
 * Holds the mutable tracking state of one schedulable item as plain fields behind get/set
 * properties, with no range or consistency checks. Status starts as Future. Every DateTime setter
 * passes its value through Timestamp.ToUTC before storing it, so a date read back is the converted
 * value, not the one given. TrackingHelper reads Status and Discared, and sets Status to Finished
 * when a milestone is reached.
 */
#region Using Directives

using System;
using Selledor.Baseline.Tracking.Common;
using Selledor.Utils.Time;

#endregion
namespace Selledor.Baseline.ProjectModel.Tracking
{
    public class TrackingProperties
    {
        /// <summary>
        /// TrackingHelper treats Finished here as done, and never reads any other state.
        /// </summary>
        TaskStates status = TaskStates.Future;
        DateTime startReported;
        DateTime finishReported;
        /// <summary>
        /// Nothing in this class adds ReportedDelay into this total, so callers must keep the two
        /// in step.
        /// </summary>
        int cummulatedDelay;
        int reportedDelay;

        /// <summary>
        /// A plain int with no bounds check against the item's step count.
        /// </summary>
        int currentStep;
        /// <summary>
        /// When set on a milestone, AnalizeMilestoneStatus treats the milestone as reached without
        /// looking at its links.
        /// </summary>
        bool discared;
        DateTime lastReport;
        /// <summary>
        /// The status before and after the last report both start as Future, the same as Status.
        /// </summary>
        TaskStates lastReportPrevStatus = TaskStates.Future;
        TaskStates lastReportPostStatus = TaskStates.Future;
        int lastRequestedStep;
        DateTime lastRequestDate;
        /// <summary>
        /// Starts as None until a request kind is recorded.
        /// </summary>
        TrackingEventKind lastRequestKind = TrackingEventKind.None;
        decimal actualCost;

        /// <summary>
        /// The two earned values and the worked hours are stored as given; nothing here derives
        /// them from cost or steps.
        /// </summary>
        double timeEarnedValue;
        double costEarnedValue;
        int cummulatedWorkingHours;

        public TrackingProperties()
        {
            // The four dates are set to 2 January of year 1 through their setters, so even these
            // initial values pass through Timestamp.ToUTC.
            this.StartReported = new DateTime(1, 1, 2);
            this.FinishReported = new DateTime(1, 1, 2);
            this.LastReport = new DateTime(1, 1, 2);
            this.LastRequestDate = new DateTime(1, 1, 2);
        }

        public TaskStates Status
        {
            get { return status; }
            set { status = value; }
        }

        public DateTime StartReported
        {
            get { return startReported; }
            // The converted value is stored, so a caller's local time is not kept as given.
            set { startReported = Timestamp.ToUTC(value); }
        }

        public DateTime FinishReported
        {
            get { return finishReported; }
            set { finishReported = Timestamp.ToUTC(value); }
        }

        public int CummulatedDelay
        {
            get { return cummulatedDelay; }
            set { cummulatedDelay = value; }
        }

        /// <summary>
        /// The last reported delay in days.
        /// </summary>
        /// <remarks>
        /// This property represents the last reported delay account for in the cummulatedDelay field.
        /// </remarks>
        public int ReportedDelay
        {
            get { return reportedDelay; }
            set { reportedDelay = value; }
        }

        public int CurrentStep
        {
            get { return currentStep; }
            set { currentStep = value; }
        }

        public bool Discared
        {
            get { return discared; }
            set { discared = value; }
        }

        public DateTime LastReport
        {
            get { return lastReport; }
            set { lastReport = Timestamp.ToUTC(value); }
        }

        public TaskStates LastReportPrevStatus
        {
            get { return lastReportPrevStatus; }
            set { lastReportPrevStatus = value; }
        }

        public TaskStates LastReportPostStatus
        {
            get { return lastReportPostStatus; }
            set { lastReportPostStatus = value; }
        }

        public DateTime LastRequestDate
        {
            get { return lastRequestDate; }
            set { lastRequestDate = Timestamp.ToUTC(value); }
        }

        public TrackingEventKind LastRequestKind
        {
            get { return lastRequestKind; }
            set { lastRequestKind = value; }
        }

        public decimal ActualCost
        {
            get { return actualCost; }
            set { actualCost = value; }
        }

        public double TimeEarnedValue
        {
            get { return timeEarnedValue; }
            set { timeEarnedValue = value; }
        }

        public double CostEarnedValue
        {
            get { return costEarnedValue; }
            set { costEarnedValue = value; }
        }

        public int CummulatedWorkingHours
        {
            get { return cummulatedWorkingHours; }
            set { cummulatedWorkingHours = value; }
        }

        public int LastRequestedStep
        {
            get { return lastRequestedStep; }
            set { lastRequestedStep = value; }
        }
    }
}
