/*
 * Runs a list of child commands as one undoable command. RegisterCommand appends children and
 * tracks whether every one of them can be undone. ExecuteInternal runs them in registration order
 * and records them on a stack only when the whole group is undoable, so a failure or a later Undo
 * reverts them most recent first. For example, registering one undoable child and one that cannot
 * be undone makes CanBeUndone false, so nothing is recorded and Undo throws
 * InvalidOperationException.
 */
using System.Collections.Generic;

namespace Selledor.Utils.Patterns
{
	public class CommandComposite<CmdT> : UndoableCommand
        where CmdT : ICommand
    {
        private List<CmdT> components = new List<CmdT>();

        private Stack<UndoableCommand> executedCommands =
            new Stack<UndoableCommand>();

        private bool canBeUndone = true;

        public override bool CanBeUndone
        {
            get
            {
                return this.canBeUndone;
            }
        }

        protected override bool ExecuteInternal()
        {
            this.executedCommands.Clear();

            try
            {
                foreach (CmdT command in this.components)
                {
                    this.PrepareCommand(command);
                    command.Execute();

                    if (this.CanBeUndone)
                    {
                        // The child is pushed only after its Execute returns, so a child that
                        // throws is not on the stack and is not undone by the catch block.
                        this.executedCommands.Push(
                            command as UndoableCommand);
                    }
                }
            }
            catch
            {
                if (this.CanBeUndone)
                {
                    foreach (UndoableCommand command in this.executedCommands)
                    {
                        command.Undo();
                    }
                }

                throw;
            }

            return true;
        }

        protected override bool UndoInternal()
        {
            foreach (UndoableCommand command in this.executedCommands)
            {
                command.Undo();
            }

            return true;
        }

        public void RegisterCommand(CmdT cmd)
        {
            this.components.Add(cmd);
            // The flag starts true and can only change from true to false, so an empty composite
            // stays undoable and its ExecuteInternal simply returns true.
            this.canBeUndone = this.canBeUndone && cmd.CanBeUndone;
        }

        protected virtual void PrepareCommand(CmdT cmd)
        {
        }
    }

    public class CommandComposite : CommandComposite<Command>
    { }
}
