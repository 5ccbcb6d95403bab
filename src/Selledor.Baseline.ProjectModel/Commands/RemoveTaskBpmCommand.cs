/*
 * Wraps the removal of one task as a command. ExecuteInternal finds the task by Id and hands it to
 * the project controller with the CheckConsistency flag. When the task is missing, the
 * EntityNotInProjectException is rethrown unless IgnoreWhenNotExists is set.
 */
using System;

namespace Selledor.Baseline.ProjectModel.Commands
{
    public class RemoveTaskBpmCommand : BpmCommand
    {
        private Guid id;        
        private bool checkConsistency;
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

        /// <summary>
        /// Consistency checking is on by default, and IgnoreWhenNotExists starts false.
        /// </summary>
        public RemoveTaskBpmCommand(Guid id): this(id, true)
        {
        }

        public RemoveTaskBpmCommand(Guid id, bool checkConsistency)
        {
            this.Id = id;            
            this.CheckConsistency = checkConsistency;
        }

        public bool IgnoreWhenNotExists
        {
            get { return ignoreWhenNotExists; }
            set { ignoreWhenNotExists = value; }
        }

        protected override bool ExecuteInternal()
        {
            try
            {
                this.ProjectController.RemoveTask(this.Project.findTask(this.id), this.CheckConsistency);
            }
            catch (EntityNotInProjectException)
            {
                // When the flag is set, a repeated removal of the same id returns true instead of
                // failing.
                if (!this.IgnoreWhenNotExists)
                {
                    throw;                    
                }
            }
            return true;
        }        
    }
}
