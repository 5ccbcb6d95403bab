/*
 * Template for commands. Execute runs PreExecution, then the subclass's ExecuteInternal, then
 * PostExecution, in that order, and records that it ran and what it returned. By default Undo
 * returns false and CanBeUndone is false. Execute itself does not call CanExecute.
 */
namespace Selledor.Utils.Patterns
{
    public abstract class Command : ICommand
    {
        private bool executed = false;
        private bool executionResultOk;

        public bool ExecutionResultOk
        {
            get
            {
                return this.executionResultOk;
            }
        }

        public bool Executed
        {
            get
            {
                return this.executed;
            }
        }

        public bool Execute()
        {
            this.PreExecution();

            // If ExecuteInternal throws, executed and executionResultOk keep their earlier values
            // and PostExecution is skipped.
            this.executionResultOk = this.ExecuteInternal();
            this.executed = true;

            this.PostExecution();

            return this.executionResultOk;
        }

        protected abstract bool ExecuteInternal();

        public virtual bool Undo()
        {
            return false;
        }

        public virtual bool CanExecute()
        {
            return true;
        }

        protected virtual void PreExecution()
        {}

        protected virtual void PostExecution()
        {}

        public virtual bool CanBeUndone
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Lets subclasses set or reset the flag that UndoableCommand.Undo checks before it undoes
        /// anything.
        /// </summary>
        protected void SetExecuted(bool executed)
        {
            this.executed = executed;
        }
    }
}
