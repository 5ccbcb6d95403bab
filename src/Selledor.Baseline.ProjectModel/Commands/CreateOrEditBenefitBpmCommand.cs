using System;
using System.Linq;

using Selledor.Utils.Graph;
using Selledor.Utils.Time;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.ProjectModel.Commands
{
    /// <summary>
    /// A <seealso cref="CreateOrEditBenefitBpmCommand"/> creates a new Benefit, or edits an
    /// existing Benefit, in accordance to the provided parameters.
    /// </summary>
    public class CreateOrEditBenefitBpmCommand : BpmCommand
    {
        #region  Command Parameters

        private Guid id;
        /// <summary>
        /// The id to set to the new <seealso cref="Benefit"/>. 
        /// It doesn't represent any parameter when editing an existing Benefit.
        /// </summary>
        public Guid Id
        {
            get { return id; }
            set
            {
                id = value;
            }
        }

        private string name;
        /// <summary>
        /// Sets the <seealso cref="Benefit.Name"/>.
        /// If null, the current name is mantained.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Benefit.ParentSummary"/>.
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
        /// Sets the <seealso cref="Benefit.Start"/>.
        /// If null, the current start is mantained.
        /// </summary>
        private DateTime? start = null;
        public DateTime? Start
        {
            get { return start; }
            set { start = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Benefit.Finish"/>.
        /// If null, the current finish is mantained.
        /// </summary>
        private DateTime? finish = null;
        public DateTime? Finish
        {
            get { return finish; }
            set { finish = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Benefit.PlannedDuration"/> in working days.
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
        /// The gain risk of the benefit.
        /// </summary>
        private Risk gainRisk = null;
        public Risk GainRisk
        {
            get { return gainRisk; }
            set { gainRisk = value; }
        }

        private bool adjustGainRisk = true;
        public bool AdjustGainRisk
        {
            get { return adjustGainRisk; }
            set { adjustGainRisk = value; }
        }

        #endregion

        #region Constructor
        public CreateOrEditBenefitBpmCommand(Guid id)
            : this(id, null, null)
        {
        }

        /// <summary>
        /// Create the BPM Command with initial values.
        /// An alternative constructor provides the possibility to indicate only the mandatory arguments.
        /// </summary>
        /// <param name="id">the id of the commmand</param>
        /// <param name="parentId">the parent summary id</param>
        /// <param name="name">the name of the benefit</param>
        public CreateOrEditBenefitBpmCommand(Guid id, Guid? parentId, string name)
        {
            this.Id = id;
            this.Parent = parentId;
            this.Name = name;
        }

        #endregion

        /// <summary>
        /// Looks up the benefit by Id; if it is not in the project, creates it under Parent. Any
        /// other type with that Id rethrows IncorrectEntityTypeException.
        /// </summary>
        protected override bool ExecuteInternal()
        {
            Benefit task;
            try
            {
                task = Project.findBenefit(Id);
            }
            catch (IncorrectEntityTypeException)
            {
                throw;
            }
            catch (EntityNotInProjectException)
            {
                // Parent must have a value when the benefit is new, otherwise Parent.Value throws
                // InvalidOperationException.
                Summary parent = Project.findSummary(Parent.Value);
                task = new Benefit();
                task.ParentSummary = parent;
                task.Project = Project;
                task.ParentSummary.Children.Add(task);
                task.Id = Id;
            }

            // prevCost is captured but GainRisk and AdjustGainRisk are not applied in this method.
            decimal prevCost = task.PlannedCost;

            if (Name != null)
            {
                task.Name = Name;
            }
            if (PlannedCost != null)
            {
                task.PlannedCost = PlannedCost.Value;
            }
            if (Start != null)
            {
                // Start is converted into a time point relative to the project start.
                task.Start = Project.Start.NewTimePoint(Start.Value);
            }
            if (PlannedDuration != null)
            {
                task.PlannedDuration = PlannedDuration.Value;
            }
            else if (Finish != null && Finish.Value > task.Start.GetRealDate())
            {
                task.PlannedDuration = task.Start.DistanceInWorkingDays(Finish.Value, TimePoint.Mode.Ending);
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
