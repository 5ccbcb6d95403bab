/*
 * Wraps the removal of one summary as a command. ExecuteInternal looks the summary up by Id in the
 * project and passes it to the project controller together with the RemoveSubtree flag. A lookup
 * that throws EntityNotInProjectException is swallowed only when IgnoreWhenNotExists is set. In
 * that case the command still reports success.
 */
using System;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.ProjectModel.Commands
{
    public class RemoveSummaryBpmCommand : BpmCommand
    {
        private Guid id;
        private bool checkConsistency;

        private bool removeSubtree;
        private bool ignoreWhenNotExists;

        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        public bool CheckConsistency
        {
            get { return checkConsistency; }
            set { checkConsistency = value; }
        }

        public bool RemoveSubtree
        {
            get { return removeSubtree; }
            set { removeSubtree = value; }
        }        

        public bool IgnoreWhenNotExists
        {
            get { return ignoreWhenNotExists; }
            set { ignoreWhenNotExists = value; }
        }

        /// <summary>
        /// Defaults to keeping the subtree (removeSubtree false) and checkConsistency true.
        /// IgnoreWhenNotExists keeps its default of false, so a missing summary rethrows.
        /// </summary>
        public RemoveSummaryBpmCommand(Guid id): this(id, false, true)
        {
        }

        public RemoveSummaryBpmCommand(Guid id, bool removeSubtree, bool checkConsistency)
        {
            this.Id = id;
            this.CheckConsistency = checkConsistency;
            this.RemoveSubtree = removeSubtree;
        }
        protected override bool ExecuteInternal()
        {
            try
            {
                this.ProjectController.RemoveSummary(this.Project.findSummary(this.id), this.RemoveSubtree);
            }
            catch (EntityNotInProjectException)
            {
                // With IgnoreWhenNotExists set, removing an already-removed summary becomes a
                // no-op that still returns true.
                if (!this.IgnoreWhenNotExists)
                {
                    throw;                    
                }
            }
            return true;
        }    
    }
}
