/*
 * Deletes one Milestone, looked up by id, through the ProjectController, with a flag that decides
 * whether an unknown id is an error.
 */
using System;
using System.Linq;

namespace Selledor.Baseline.ProjectModel.Commands
{
    /// <summary>
    /// A <seealso cref="RemoveMilestoneBpmCommand"/> removes the specified Milestone
    /// from the project.
    /// </summary>
    public class RemoveMilestoneBpmCommand : BpmCommand
    {
        #region  Command Parameters

        private Guid id;
        /// <summary>
        /// The id of the <seealso cref="Milestone"/> to remove.
        /// </summary>
        public Guid Id
        {
            get { return id; }
            set
            {
                id = value;
            }
        }

        private bool checkConsistency;
        public bool CheckConsistency
        {
            get { return checkConsistency; }
            set { checkConsistency = value; }
        }

        /// <summary>
        /// Never set by a constructor, so it stays false until assigned, and a missing milestone
        /// then throws.
        /// </summary>
        private bool ignoreWhenNotExists;
        public bool IgnoreWhenNotExists
        {
            get { return ignoreWhenNotExists; }
            set { ignoreWhenNotExists = value; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The one-argument form sets CheckConsistency to true.
        /// </summary>
        public RemoveMilestoneBpmCommand(Guid id)
            : this(id, true)
        {
        }

        public RemoveMilestoneBpmCommand(Guid id, bool checkConsistency)
        {
            Id = id;
            CheckConsistency = checkConsistency;
        }

        #endregion

        protected override bool ExecuteInternal()
        {
            try
            {
                // An EntityNotInProjectException from either FindMilestone or DeleteMilestone
                // lands in the catch below.
                ProjectController.DeleteMilestone(Project.FindMilestone(id));
            }
            catch (EntityNotInProjectException)
            {
                // Rethrows with the original stack unless ignoring is requested; otherwise the
                // command still reports success by returning true.
                if (!IgnoreWhenNotExists)
                {
                    throw;
                }
            }
            return true;
        }
    }
}
