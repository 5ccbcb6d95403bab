/*
 * Applies a reported earned value to one task's tracking state. The command finds the task, moves
 * its status through a small state machine keyed on the current status and the value's range, and
 * stamps report times. Afterwards it lets TrackingHelper drop incoming and outgoing relationships
 * that no longer apply. Earned value is treated as a fraction: values at or below 0 mean not
 * started, values between 0 and 1 mean in progress, and values of 1 or more mean finished.
 */
using System;
using Selledor.Baseline;
using Selledor.Baseline.Tracking.Common;
using Selledor.Baseline.ProjectModel.Tracking;

namespace Selledor.Baseline.ProjectModel.Commands
{
    public class UpdateTaskTrackingStatusBpmCommand : BpmCommand
    {
        private Guid taskId;
        private double earnedValue;

        public Guid TaskId
        {
            get { return taskId; }
            set { taskId = value; }
        }

        public double EarnedValue
        {
            get { return earnedValue; }
            set { earnedValue = value; }
        }

        public UpdateTaskTrackingStatusBpmCommand(Guid taskId, double earnedValue)
        {
            // The constructor writes the fields directly, bypassing the property setters.
            this.taskId = taskId;
            this.earnedValue = earnedValue;
        }

        /// <summary>
        /// Status is updated before the relationship cleanup, so both TrackingHelper calls see the
        /// new tracking state.
        /// </summary>
        protected override bool ExecuteInternal()
        {
            Task task = this.Project.findTask(taskId);
            this.UpdateTaskStatus(task);
            TrackingHelper.RemoveObsoleteIncomingRelationships(task, this.Project);
            TrackingHelper.RemoveObsoleteOutgoingRelationships(task, this.Project);
            return true;
        }

        private void UpdateTaskStatus(Task task)
        {
            // Some value ranges are left without a branch and change nothing: 0 or less on a
            // not-started task, and 1 or more on a Finished task. The Discared status never
            // changes.
            TaskStates state = task.Tracking.Status;
            switch(state)
            {
                case TaskStates.Future:
                case TaskStates.Pending:
                case TaskStates.Delayed:
                case TaskStates.UnattendedDelayed:
                    if (this.earnedValue > 0 && this.earnedValue < 1)
                    {
                        // Example: a Pending task reported at 0.4 becomes InProgress, with
                        // CurrentStep 1 and TimeEarnedValue 0.4. The previous status is kept in
                        // LastReportPrevStatus.
                        task.Tracking.LastReportPrevStatus = task.Tracking.Status;
                        task.Tracking.LastReportPostStatus = TaskStates.InProgress;
                        task.Tracking.Status = TaskStates.InProgress;
                        task.Tracking.StartReported = Timestamp.Now;
                        task.Tracking.CurrentStep = 1;
                        task.Tracking.LastReport = Timestamp.Now;
                        task.Tracking.TimeEarnedValue = earnedValue;                        
                    }
                    else if (this.earnedValue >= 1)
                    {
                        // A value of 1 or more finishes the task; for example, 1.5 is stored as
                        // TimeEarnedValue 1.
                        task.Tracking.LastReportPrevStatus = task.Tracking.Status;
                        task.Tracking.LastReportPostStatus = TaskStates.Finished;
                        task.Tracking.Status = TaskStates.Finished;
                        task.Tracking.FinishReported = Timestamp.Now;
                        // Finishing marks every step as done by setting CurrentStep to the step
                        // count.
                        task.Tracking.CurrentStep = task.Steps.Count;
                        task.Tracking.LastReport = Timestamp.Now;
                        task.Tracking.TimeEarnedValue = 1;
                        // All three duration estimates collapse to the working days from the task
                        // start to now. A task started 10 working days ago gets 10 for best,
                        // probable and worst.
                        task.DurationRisk.Best = task.DurationRisk.Probable = task.DurationRisk.Worst = task.Start.DistanceInWorkingDays(Timestamp.Now);
                    }                    
                    break;

                case TaskStates.InProgress:
                case TaskStates.UnattendedInPogress:                    
                    // A value of 0 or less on a running task sends it back to Pending with no
                    // earned value. The duration estimates are left as they were.
                    if (this.earnedValue <= 0)
                    {
                        task.Tracking.LastReportPrevStatus = task.Tracking.Status;
                        task.Tracking.Status = TaskStates.Pending;                        
                        task.Tracking.LastReportPostStatus = TaskStates.Pending;
                        task.Tracking.LastReport = Timestamp.Now;
                        task.Tracking.TimeEarnedValue = 0;                        
                    }
                    else if (this.earnedValue > 0 && this.earnedValue < 1)
                    {
                        // In-range progress on a running task only updates the value and report
                        // time. StartReported and CurrentStep are not touched.
                        task.Tracking.LastReportPrevStatus = task.Tracking.Status;
                        task.Tracking.Status = TaskStates.InProgress;                        
                        task.Tracking.LastReport = Timestamp.Now;
                        task.Tracking.LastReportPostStatus = TaskStates.InProgress;                        
                        task.Tracking.TimeEarnedValue = earnedValue;                    
                    }
                    else if (this.earnedValue >= 1)
                    {
                        task.Tracking.LastReportPrevStatus = task.Tracking.Status;
                        task.Tracking.LastReportPostStatus = TaskStates.Finished;
                        task.Tracking.Status = TaskStates.Finished;
                        task.Tracking.FinishReported = Timestamp.Now;
                        task.Tracking.CurrentStep = task.Steps.Count;
                        task.Tracking.LastReport = Timestamp.Now;
                        task.Tracking.TimeEarnedValue = 1;
                        task.DurationRisk.Best = task.DurationRisk.Probable = task.DurationRisk.Worst = task.Start.DistanceInWorkingDays(Timestamp.Now);
                    }                                        
                    break;

                case TaskStates.Finished:
                    // Reopening a finished task resets all three duration estimates to
                    // PlannedDuration, undoing the collapse made on finishing.
                    if (this.earnedValue <= 0)
                    {
                        task.Tracking.LastReportPrevStatus = task.Tracking.Status;
                        task.Tracking.Status = TaskStates.Pending;
                        task.Tracking.LastReportPostStatus = TaskStates.Pending;
                        task.Tracking.LastReport = Timestamp.Now;
                        task.Tracking.TimeEarnedValue = 0;
                        task.DurationRisk.Best = task.DurationRisk.Probable = task.DurationRisk.Worst = task.PlannedDuration;
                    }
                    else if (this.earnedValue > 0 && this.earnedValue < 1)
                    {
                        // A finished task reported at, say, 0.6 returns to InProgress with value
                        // 0.6. FinishReported and CurrentStep keep their earlier values.
                        task.Tracking.LastReportPrevStatus = task.Tracking.Status;
                        task.Tracking.Status = TaskStates.InProgress;
                        task.Tracking.LastReport = Timestamp.Now;
                        task.Tracking.LastReportPostStatus = TaskStates.InProgress;
                        task.Tracking.TimeEarnedValue = earnedValue;
                        task.DurationRisk.Best = task.DurationRisk.Probable = task.DurationRisk.Worst = task.PlannedDuration;
                    }
                    break;

                case TaskStates.Discared:
                    // A discarded task ignores any earned value.
                    break;                
            }
        }    
    }    
}
