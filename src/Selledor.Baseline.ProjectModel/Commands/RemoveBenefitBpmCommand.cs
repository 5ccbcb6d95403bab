/*
 * Removes one Benefit, looked up by id, through the ProjectController, with a flag that decides
 * whether an unknown id is an error.
 */
using System;
using System.Linq;

namespace Selledor.Baseline.ProjectModel.Commands
{
    /// <summary>
    /// A <seealso cref="RemoveBenefitBpmCommand"/> removes the specified Benefit
    /// from the project.
    /// </summary>
    public class RemoveBenefitBpmCommand : BpmCommand
    {
        #region  Command Parameters

        private Guid id;
        /// <summary>
        /// The id of the <seealso cref="Benefit"/> to remove.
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
        /// No constructor sets this, so it is false unless the property is assigned, and a missing
        /// benefit then throws.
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
        /// Defaults to checking consistency.
        /// </summary>
        public RemoveBenefitBpmCommand(Guid id)
            : this(id, true)
        {
        }

        public RemoveBenefitBpmCommand(Guid id, bool checkConsistency)
        {
            Id = id;
            CheckConsistency = checkConsistency;
        }

        #endregion

        protected override bool ExecuteInternal()
        {
            try
            {
                // The catch covers an EntityNotInProjectException from either the lookup or the
                // removal itself.
                ProjectController.RemoveBenefit(Project.findBenefit(id), CheckConsistency);
            }
            catch (EntityNotInProjectException)
            {
                // The bare throw rethrows with the original stack trace; when ignored, execution
                // falls through and still returns true.
                if (!IgnoreWhenNotExists)
                {
                    throw;
                }
            }
            return true;
        }
    }
}
