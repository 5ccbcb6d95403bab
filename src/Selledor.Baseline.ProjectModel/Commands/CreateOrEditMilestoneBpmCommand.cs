using System;

using Selledor.Utils.Graph;
using Selledor.Utils.Time;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.ProjectModel.Commands
{
    /// <summary>
    /// A <seealso cref="CreateOrEditMilestoneBpmCommand"/> creates a new Milestone, or edits an
    /// existing Milestone, in accordance to the provided parameters.
    /// </summary>
    public class CreateOrEditMilestoneBpmCommand : BpmCommand
    {
        #region  Command Parameters

        private Guid id;
        /// <summary>
        /// The id to set to the new <seealso cref="Milestone"/>. 
        /// It doesn't represent any parameter when editing an existing Milestone.
        /// </summary>
        public Guid Id
        {
            get { return id; }
            set
            {
                id = value;
            }
        }

        private bool? fixedStart = null;
        /// <summary>
        /// Sets <seealso cref="Milestone.FixedStart"/> property.
        /// </summary>
        public bool? FixedStart
        {
            get { return fixedStart; }
            set { fixedStart = value; }
        }

        private DateTime? fixedStartDate = null;
        /// <summary>
        /// Sets <seealso cref="Milestone.FixedStartDate"/> property.
        /// </summary>
        public DateTime? FixedStartDate
        {
            get { return fixedStartDate; }
            set { fixedStartDate = value; }
        }
        
        
        private string name;
        /// <summary>
        /// Sets the <seealso cref="Milestone.Name"/>.
        /// If null, the current name is mantained.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Milestone.Parent"/>.
        /// </summary>
        private Guid? parent = null;
        public Guid? Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Milestone.EstimatedDate"/>.
        /// If null, the current date is mantained.
        /// </summary>
        private DateTime? date = null;
        public DateTime? EstimatedDate
        {
            get { return date; }
            set { date = value; }
        }

        #endregion

        #region Constructor
        public CreateOrEditMilestoneBpmCommand(Guid id)
            : this(id, null, null, null)
        {
        }

        /// <summary>
        /// Creates the BPM Command with initial values.
        /// An alternative constructor provides the possibility to indicate only the mandatory arguments.
        /// </summary>
        /// <param name="id">the id of the commmand</param>
        /// <param name="date">the estimated date of the milestone</param>
        /// <param name="parentId">the parent entity id</param>
        /// <param name="name">the name of the milestone</param>
        public CreateOrEditMilestoneBpmCommand(Guid id, DateTime? date, Guid? parentId, string name)
        {
            this.Id = id;
            this.Parent = parentId;
            this.Name = name;
            this.EstimatedDate = date;
        }

        #endregion

        /// <summary>
        /// Executes the command represented by this object, updating the <seealso cref="Project"/>
        /// accordingly to its properties.</summary>
        protected override bool ExecuteInternal()
        {
            Milestone milestone;
            try
            {
                milestone = Project.FindMilestone(Id);
            }
            catch (IncorrectEntityTypeException)
            {
                throw;
            }
            catch (EntityNotInProjectException)
            {
                milestone = new Milestone();
                milestone.Id = Id;
                Project.Milestones.Add(milestone);
            }

            if (Parent != null)
                milestone.Parent = (ProjectEntity)Project.FindWbsEntity(Parent.Value);

            if (FixedStart != null)
                milestone.FixedStart = FixedStart.Value;

            // FixedStartDate is applied independently of FixedStart; setting only the date does
            // not turn the flag on.
            if (fixedStartDate != null)
                milestone.FixedStartDate = Project.Start.NewTimePoint(FixedStartDate.Value);

            if (Name != null)
                milestone.Name = Name;

            if (EstimatedDate != null)
                milestone.EstimatedDate = Project.Start.NewTimePoint(EstimatedDate.Value);

            return true;
        }
    }
}
