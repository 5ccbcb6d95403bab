using System;

using Selledor.Utils.Graph;
using Selledor.Utils.Time;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.ProjectModel.Commands
{
    /// <summary>
    /// A <seealso cref="CreateOrEditSummaryBpmCommand"/> creates a new Summary, or edits an
    /// existing Summary, in accordance to the provided parameters.
    /// </summary>
    public abstract class CreateOrEditSummaryBpmCommand : BpmCommand
    {
        #region  Command Parameters

        private Guid id;
        /// <summary>
        /// The id to set to the new <seealso cref="Summary"/>. 
        /// It doesn't represent any parameter when editing an existing Summary.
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
        /// Sets the <seealso cref="Summary.Name"/>.
        /// If null, the current name is mantained.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Summary.ParentSummary"/>.
        /// </summary>
        private Guid? parent = null;
        public Guid? Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Summary.Responsible"/>
        /// If null, the current value is mantained
        /// </summary>
        private User responsible = null;
        public User Responsible
        {
            get { return responsible; }
            set { responsible = value; }
        }

        /// <summary>
        /// Sets the <seealso cref="Summary.Start"/>.
        /// If null, the current start is mantained.
        /// </summary>
        private DateTime? start = null;
        public DateTime? Start
        {
            get { return start; }
            set { start = value; }
        }

        #endregion
        
        #region Constructor
        public CreateOrEditSummaryBpmCommand(Guid id)
            : this(id, null, null)
        {
        }

        /// <summary>
        /// Create the BPM Command with initial values.
        /// An alternative constructor provides the possibility to indicate only the mandatory arguments.
        /// </summary>
        /// <param name="id">the id of the commmand</param>
        /// <param name="parentId">the parent summary id</param>
        /// <param name="name">the name of the summary</param>
        public CreateOrEditSummaryBpmCommand(Guid id, Guid? parentId, string name)
        {
            this.Id = id;
            this.Parent = parentId;
            this.Name = name;
        }

        #endregion

        /// <summary>
        /// Executes the command represented by this object, updating the <seealso cref="Project"/>
        /// accordingly to its properties.</summary>
        protected override bool ExecuteInternal()
        {
            Summary summary;
            try
            {
                summary = FindSummary(Id);
            }
            catch (IncorrectEntityTypeException)
            {
                throw;
            }
            catch (EntityNotInProjectException)
            {
                // The parent is looked up in the same tree as the summary itself. Parent must have
                // a value when the summary is new.
                Summary parent = FindSummary(Parent.Value);
                summary = new Summary();
                summary.Id = Id;
                summary.Project = Project;
                summary.ParentSummary = parent;
                // The parent link and the child list are both updated, so each side refers to the
                // other.
                parent.Children.Add(summary);
            }

            if (Parent != null && (summary.ParentSummary == null || summary.ParentSummary.Id != Parent.Value))
            {
                Summary newParent = FindSummary(Parent.Value);
                // The new parent may be neither the summary itself nor one of its descendants.
                for (Summary ancestor = newParent; ancestor != null; ancestor = ancestor.ParentSummary)
                {
                    if (ancestor == summary)
                        throw new ArgumentException("A summary cannot be moved under itself or one of its descendants.");
                }
                if (summary.ParentSummary != null)
                    summary.ParentSummary.Children.Remove(summary);
                summary.ParentSummary = newParent;
                newParent.Children.Add(summary);
            }

            if (Name != null)
                summary.Name = Name;

            if (Responsible != null)
                summary.Responsible = Responsible;

            if (Start != null)
            {
                summary.Start = Project.Start.NewTimePoint(Start.Value);
            }

            return true;
        }

        /// <summary>
        /// Returns the summary with the given id. Throws IncorrectEntityTypeException when that id
        /// names a non-summary entity.
        /// </summary>
        protected abstract Summary FindSummary(Guid id);
    }

    public class CreateOrEditWbsSummaryBpmCommand : CreateOrEditSummaryBpmCommand
    {
        public CreateOrEditWbsSummaryBpmCommand(Guid id)
            : this(id, null, null)
        {
        }

        public CreateOrEditWbsSummaryBpmCommand(Guid id, Guid? parentId, string name)
            : base(id, parentId, name)
        {
        }

        protected override Summary FindSummary(Guid id)
        {
            MetaEntity entity = Project.FindWbsEntity(id);
            // A non-summary entity with this id is reported as a type error rather than "not
            // found", so ExecuteInternal rethrows it instead of creating a new summary.
            if (entity is Summary)
            {
                return entity as Summary;
            }
            else
            {
                throw new IncorrectEntityTypeException("The entity " + id.ToString() + " is not a WBS Summary.");
            }
        }
    }


    public class CreateOrEditBbsSummaryBpmCommand : CreateOrEditSummaryBpmCommand
    {
        public CreateOrEditBbsSummaryBpmCommand(Guid id)
            : this(id, null, null)
        {
        }

        public CreateOrEditBbsSummaryBpmCommand(Guid id, Guid? parentId, string name)
            : base(id, parentId, name)
        {
        }

        protected override Summary FindSummary(Guid id)
        {
            MetaEntity entity = Project.FindBbsEntity(id);
            if (entity is Summary)
            {
                return entity as Summary;
            }
            else
            {
                throw new IncorrectEntityTypeException("The entity " + id.ToString() + " is not a BBS Summary.");
            }
        }
    }

}
