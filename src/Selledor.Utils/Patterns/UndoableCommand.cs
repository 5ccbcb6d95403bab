/*
 * Base class for commands that allow Undo. Undo checks CanBeUndone and then that Execute has run,
 * throwing InvalidOperationException if either check fails, and only then calls the subclass's
 * UndoInternal.
 */
using System;

namespace Selledor.Utils.Patterns
{
    public abstract class UndoableCommand : Command, IUndoableCommand
    {
        public override bool CanBeUndone
        {
            get
            {
                return true;
            }
        }

        public override bool Undo()
        {
            // Subclasses such as CommandComposite override CanBeUndone, so this check can fail
            // even though this class returns true.
            if (!this.CanBeUndone)
            {
                throw new InvalidOperationException(
                    "This command can not be undone.");
            }

            if (!this.Executed)
            {
                throw new InvalidOperationException("This command can not be " +
                    "undone because it has not been executed.");
            }

            return this.UndoInternal();
        }

        protected abstract bool UndoInternal();
    }
}
