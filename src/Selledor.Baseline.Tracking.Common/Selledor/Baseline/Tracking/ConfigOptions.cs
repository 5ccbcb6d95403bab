/*
 * Holds the string keys used to look up progress tracking settings, grouped by area:
 * unattended-task behavior, reactions to delays and estimations, report days, earned value, task
 * rules, service timing, revisions, and the names of two message queues. The class exposes only
 * static readonly fields, and being abstract with a protected constructor keeps it from being
 * created directly. Because the fields are static readonly rather than const, code in other
 * assemblies reads the values at run time instead of copying them in when it is compiled.
 */
namespace Selledor.Baseline.Tracking
{
    public abstract class ConfigOptions
    {
        /// <summary>
        /// Protected so only a subclass can call it; the abstract class has no instance members to
        /// use anyway.
        /// </summary>
        protected ConfigOptions() { }

        #region Unattended Behavior Configuration Options

        /// <summary>
        /// Each threshold key comes paired with the matching On key below it, one pair for delays
        /// and one for tasks in progress.
        /// </summary>
        public static readonly string UNATTENDED_DELAY_THRESHOLD = "Baseline.ProgressTracking.Behavior.UnattendedDelayThreshold";
        public static readonly string ON_UNATTENDED_DELAY = "Baseline.ProgressTracking.Behavior.OnUnattendedDelay";

        public static readonly string UNATTENDED_IN_PROGRESS_THRESHOLD = "Baseline.ProgressTracking.Behavior.UnattendedProgressThreshold";
        /// <summary>
        /// Lookups must use this string exactly as written, since the value, not the field name, is
        /// the key.
        /// </summary>
        public static readonly string ON_UNATTENDED_IN_PROGRESS = "Baseline.ProgressTracking.Behavior.OnUnnatendedInProgress";
        #endregion

        #region Delayed Branch Behavior Configuration Options

        /// <summary>
        /// Four keys under the Behavior prefix, one per situation: announced delay, premature
        /// start, new estimation and finish.
        /// </summary>
        public static readonly string ON_ANNOUNCED_DELAY = "Baseline.ProgressTracking.Behavior.OnAnnouncedDelay";
        public static readonly string ON_PREMATURE_START = "Baseline.ProgressTracking.Behavior.OnPrematureStart";
        public static readonly string ON_NEW_ESTIMATION = "Baseline.ProgressTracking.Behavior.OnNewEstimation";
        public static readonly string ON_FINISH = "Baseline.ProgressTracking.Behavior.OnFinish";
        #endregion

        #region Reporting Configuration Options

        /// <summary>
        /// Seven keys, one per weekday from Monday to Sunday, each under the Reporting prefix.
        /// </summary>
        public static readonly string REPORT_ON_MONDAY = "Baseline.ProgressTracking.Reporting.Monday";
        public static readonly string REPORT_ON_TUESDAY = "Baseline.ProgressTracking.Reporting.Tuesday";
        public static readonly string REPORT_ON_WEDNESDAY = "Baseline.ProgressTracking.Reporting.Wednesday";
        public static readonly string REPORT_ON_THURSDEY = "Baseline.ProgressTracking.Reporting.Thursday";
        public static readonly string REPORT_ON_FRIDAY = "Baseline.ProgressTracking.Reporting.Friday";
        public static readonly string REPORT_ON_SATURDAY = "Baseline.ProgressTracking.Reporting.Saturday";
        public static readonly string REPORT_ON_SUNDAY = "Baseline.ProgressTracking.Reporting.Sunday";

        #endregion

        #region EarnedValue Configuration Options

        public static readonly string HOURS_BY_WORKING_DAY = "Baseline.ProgressTracking.EarnedValue.HoursByWorkingDay";
        public static readonly string EV_ESTIMATION_METHOD = "Baseline.ProgressTracking.EarnedValue.EvEstimationMethod";
        /// <summary>
        /// Unlike the rest, this value starts with Baseline.Tracking rather than
        /// Baseline.ProgressTracking, so it is looked up under that prefix.
        /// </summary>
        public static readonly string USE_RESOURCE_BASED_AC = "Baseline.Tracking.EarnedValue.UseResourceBasedAC";
        public static readonly string EV_FIXED_IN_PRORESS = "Baseline.ProgressTracking.EarnedValue.FixedFormulaInProgressTaskValue";
        public static readonly string EV_ESTIMATION_PERCENTILE = "Baseline.ProgressTracking.EarnedValue.EstimationRiskPercentile";
        public static readonly string REOPENED_TASK_EV = "Baseline.ProgressTracking.EarnedValue.ReopenedTaskEv";
        #endregion

        #region Settings Configuretion Options
        /// <summary>
        /// These keys share the Settings prefix; apart from MAXIMUM_TASK_DELAY, each name begins
        /// with ALLOW.
        /// </summary>
        public static readonly string ALLOW_DELAYED_START = "Baseline.ProgressTracking.Settings.AllowDelayedStart";
        public static readonly string MAXIMUM_TASK_DELAY = "Baseline.ProgressTracking.Settings.MaximumTaskDelay";
        public static readonly string ALLOW_PREMATURE_START = "Baseline.ProgressTracking.Settings.AllowPrematureStart";
        public static readonly string ALLOW_DELAYED_FINISH = "Baseline.ProgressTracking.Settings.AllowDelayedFinish";
        public static readonly string ALLOW_FUTURE_FINISH = "Baseline.ProgressTracking.Settings.AllowFutureFinish";
        public static readonly string ALLOW_NON_STARTED_FINISH = "Baseline.ProgressTracking.Settings.AllowNonStartedFinish";
        public static readonly string ALLOW_REOPEN_TASKS = "Baseline.ProgressTracking.Settings.AllowReopenTasks";
        #endregion

        #region ProgressTracking service options
        /// <summary>
        /// Service-level keys that sit directly under Baseline.ProgressTracking with no group
        /// segment.
        /// </summary>
        public static readonly string EVENT_RAISING_MODE = "Baseline.ProgressTracking.EventRaisingMode";
        public static readonly string WEEKLY_EVENT_RAISING_DAY = "Baseline.ProgressTracking.WeeklyRaisingDay";
        public static readonly string REPORT_PROCESS_INTERVAL = "Baseline.ProgressTracking.ReportProcessInterval";

        #endregion

        #region Revision configuration options
        /// <summary>
        /// REVISIONS_ENABLED sits beside three keys naming the finish events of steps, tasks and
        /// milestones, and one for a periodic interval.
        /// </summary>
        public static readonly string REVISIONS_ENABLED = "Baseline.ProgressTracking.Revisions.AutoRevisions";
        public static readonly string REVISIONS_ON_STEP_FINISH = "Baseline.ProgressTracking.Revisions.UponStepFinalization";
        public static readonly string REVISIONS_ON_TASK_FINISH = "Baseline.ProgressTracking.Revisions.UponTaskFinalization";
        public static readonly string REVISIONS_ON_MILESTONE_FINISH = "Baseline.ProgressTracking.Revisions.UponMilestoneFinalization";
        public static readonly string PERIODIC_REVISIONS_INTERVAL = "Baseline.ProgressTracking.Revisions.Interval";
        #endregion

        #region Messaging configuration options
        /// <summary>
        /// Unlike every other value here, the two queue names are bare words with no dotted prefix.
        /// </summary>
        public static readonly string TRACKING_EVENTS_QUEUE = "TrackingEvents";
        public static readonly string PROGRESS_REPORT_QUEUE = "ProgressReports";
        #endregion
    }
}
