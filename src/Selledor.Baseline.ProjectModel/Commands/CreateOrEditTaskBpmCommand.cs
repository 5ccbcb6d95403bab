using System;
using System.Collections.Generic;
using System.Linq;

using Selledor.Utils.Graph;
using Selledor.Utils.Time;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.ProjectModel.Commands
{
    /// <summary>
    /// A <seealso cref="CreateOrEditTaskBpmCommand"/> creates a new Task, or edits an
    /// existing Task, in accordance to the provided parameters.
    /// </summary>
    public class CreateOrEditTaskBpmCommand : BpmCommand
    {
        #region  Command Parameters

        private Guid id;
        /// <summary>
        /// The id to set to the new <seealso cref="Task"/>. 
        /// It doesn't represent any parameter when editing an existing Task.
        /// </summary>
        public Guid Id
        {
            get { return id; }
            set
            {
                id = value;
            }
        }

        private bool? fixedCost = null;
        /// <summary>
        /// Sets the <seealso cref="Task.FixedCost"/> property
        /// </summary>
        public bool? FixedCost
        {
            get { return fixedCost; }
            set { fixedCost = value; }
        }

        private bool? fixedStart = null;
        /// <summary>
        /// Sets <seealso cref="Task.FixedStart"/> property.
        /// </summary>
        public bool? FixedStart
        {
            get { return fixedStart; }
            set { fixedStart = value; }
        }

        private DateTime? fixedStartDate = null;
        /// <summary>
        /// Sets <seealso cref="Task.FixedStartDate"/> property.
        /// </summary>
        public DateTime? FixedStartDate
        {
            get { return fixedStartDate; }
            set { fixedStartDate = value; }
        }

        private string name;
        /// <summary>
        /// Sets the <seealso cref="Task.Name"/>.
        /// If null, the current name is mantained.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Task.ParentSummary"/>.
        /// </summary>
        private Guid? parent = null;
        public Guid? Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="PlannedCost"/>;
        /// If null, the current cost is mantained
        /// </summary>
        private decimal? plannedCost = null;
        public decimal? PlannedCost
        {
            get { return plannedCost; }
            set { plannedCost = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Task.Responsible"/>
        /// If null, the current value is mantained
        /// </summary>
        private User responsible = null;
        public User Responsible
        {
            get { return responsible; }
            set { responsible = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Task.Start"/>.
        /// If null, the current start is mantained.
        /// </summary>
        private DateTime? start = null;
        public DateTime? Start
        {
            get { return start; }
            set { start = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Task.Finish"/>.
        /// If null, the current finish is mantained.
        /// </summary>
        private DateTime? finish = null;
        public DateTime? Finish
        {
            get { return finish; }
            set { finish = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Task.PlannedDuration"/> in working days.
        /// If null and <seealso cref="Finish"/> is defined, the duration is computed
        /// using the project working calendar.
        /// Otherwise the current duration is mantained.
        /// </summary>
        private long? plannedDuration = null;
        public long? PlannedDuration
        {
            get { return plannedDuration; }
            set { plannedDuration = value; }
        }

        /// <summary>
        /// the <seealso cref="Task.DurationRisk"/> of the task.
        /// If null, see <seealso cref="AdjustDurationRisk"/>.
        /// </summary>
        private Risk durationRisk = null;
        public Risk DurationRisk
        {
            get { return durationRisk; }
            set { durationRisk = value; }
        }

        /// <summary>
        /// if <seealso cref="DurationRisk"/> is not specified, and this property is set to true,
        /// the existing duration risk is shifted by the planned duration change.
        /// </summary>
        private bool adjustDurationRisk = true;
        public bool AdjustDurationRisk
        {
            get { return adjustDurationRisk; }
            set { adjustDurationRisk = value; }
        }

        /// <summary>
        /// if <seealso cref="CostRisk"/> is not specified, and this property is set to true,
        /// the existing cost risk is shifted by the Planned Cost change.
        /// </summary>
        private bool adjustCostRisk = true;
        public bool AdjustCostRisk
        {
            get { return adjustCostRisk; }
            set { adjustCostRisk = value; }
        }

        /// <summary>
        /// the <seealso cref="Task.CostRisk"/> of the task.
        /// If null, see <seealso cref="AdjustCostRisk"/>.
        /// </summary>
        private Risk costRisk = null;
        public Risk CostRisk
        {
            get { return costRisk; }
            set { costRisk = value; }
        }
        #endregion

        #region Constructor
        public CreateOrEditTaskBpmCommand(Guid id)
            : this(id, null, null)
        {
        }

        /// <summary>
        /// Create the BPM Command with initial values.
        /// An alternative constructor provides the possibility to indicate only the mandatory arguments.
        /// </summary>
        /// <param name="id">the id of the commmand</param>
        /// <param name="parentId">the parent summary id</param>
        /// <param name="name">the name of the task</param>
        public CreateOrEditTaskBpmCommand(Guid id, Guid? parentId, string name)
        {
            this.Id = id;
            this.Parent = parentId;
            this.Name = name;
        }

        #endregion

        /// <summary>
        /// Creates the task under Parent if it is missing, applies only the non-null parameters,
        /// then shifts the risks by the change in duration or cost.
        /// </summary>
        protected override bool ExecuteInternal()
        {
            Task task;
            Summary parent;
            try
            {
                task = Project.findTask(Id);
            }
            catch (IncorrectEntityTypeException)
            {
                throw;
            }
            catch (EntityNotInProjectException)
            {
                // Parent must have a value when the task is new, otherwise Parent.Value throws
                // InvalidOperationException.
                parent = Project.findSummary(Parent.Value);
                task = new Task();
                task.ParentSummary = parent;
                task.ParentSummary.Children.Add(task);
                task.Project = Project;
                task.Id = Id;
            }

            // saving working properties to adjust risk when commiting
            decimal prevDuration = task.GetPlannedDuration();
            // Captured before any edits so the risk adjustment below can measure the change.
            decimal prevCost = task.GetPlannedCost();

            if (FixedCost != null)
            {
                task.FixedCost = FixedCost.Value;
            }
            if (FixedStart != null)
            {
                task.FixedStart = FixedStart.Value;
            }
            if (fixedStartDate != null)
            {
                // The date goes through the working calendar's AbsoluteDate with offset 0 before
                // being anchored to the project start.
                task.FixedStartDate = Project.Start.NewTimePoint(
                    Project.Start.WorkingCalendar.AbsoluteDate(
                        fixedStartDate.Value, 0));
            }
            if (Name != null)
            {
                task.Name = Name;
            }
            if (PlannedCost != null)
            {
                task.PlannedCost = PlannedCost.Value;
            }
            if (Responsible != null)
            {
                task.Responsible = Responsible;
            }
            if (Start != null)
            {
                task.Start = Project.Start.NewTimePoint(Start.Value);

                // The fixed-start flag is only inferred when the caller did not set it explicitly
                // and the task is not already fixed.
                if (FixedStart == null && !task.FixedStart)
                {
                    IList<Association> assocs = Project.AssociationsTo(task.StepMarkers[0]);
                    if (assocs.Count > 0)
                    {
                        // must update fixedStart if could not start before
                        long pStart = 0;
                        foreach (Association assoc in assocs)
                        {
                            // pStart is the latest working day that any predecessor allows: its
                            // timestamp plus the association lag. It starts at 0, so it is never
                            // negative.
                            pStart = Math.Max(pStart, 
                                assoc.Relationship.From.GetTimeStamp().AsProjectWorkingDay() + assoc.Lag);
                        }

                        // If the requested start is earlier than every predecessor allows, the
                        // start is pinned with a StaticTimePoint. Otherwise the task is left free
                        // to follow its predecessors.
                        if (pStart < task.Start.AsProjectWorkingDay())
                        {
                            task.FixedStart = true;
                            task.Start = new StaticTimePoint(task.Start);
                        }
                        else
                        {
                            task.FixedStart = false;
                        }
                    }
                }

            }
            if (PlannedDuration != null)
            {
                // The duration is at least the number of steps. Example: 2 requested with 3 steps
                // gives 3. The clamped value is also written back to the PlannedDuration
                // parameter.
                PlannedDuration = Math.Max(PlannedDuration.Value, task.Steps.Count);
                task.PlannedDuration = PlannedDuration.Value;
            }
            else if (Finish != null && Finish.Value > task.Start.GetRealDate())
            {
                PlannedDuration = Math.Max(
                    task.Start.DistanceInWorkingDays(Finish.Value, TimePoint.Mode.Ending),
                    task.Steps.Count);
                task.PlannedDuration = PlannedDuration.Value;
            }

            if (durationRisk != null)
            {
                task.DurationRisk = durationRisk;
            }
            else if (adjustDurationRisk && prevDuration != task.GetPlannedDuration())
            {
                task.GetDurationRisk().Best = Adjust(prevDuration, task.GetPlannedDuration(), task.GetDurationRisk().Best);
                task.GetDurationRisk().Probable = Adjust(prevDuration, task.GetPlannedDuration(), task.GetDurationRisk().Probable);
                task.GetDurationRisk().Worst = Adjust(prevDuration, task.GetPlannedDuration(), task.GetDurationRisk().Worst);
            }
            if (costRisk != null)
            {
                task.CostRisk = costRisk;
            }
            else if (adjustCostRisk && prevCost != task.GetPlannedCost())
            {
                task.GetCostRisk().Best = Adjust(prevCost, task.GetPlannedCost(), task.GetCostRisk().Best);
                task.GetCostRisk().Probable = Adjust(prevCost, task.GetPlannedCost(), task.GetCostRisk().Probable);
                task.GetCostRisk().Worst = Adjust(prevCost, task.GetPlannedCost(), task.GetCostRisk().Worst);
            }

            return true;
        }

        /// <summary>
        /// Shifts a value by the change in its reference and clamps it at 1. Example: prevRef 10,
        /// newRef 14, prevValue 12 gives 16; prevRef 10, newRef 2, prevValue 5 gives 1.
        /// </summary>
        private decimal Adjust(decimal prevRef, decimal newRef, decimal prevValue)
        {
            return Math.Max(1, prevValue + (newRef - prevRef));
        }

    }
}
