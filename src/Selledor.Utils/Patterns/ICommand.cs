/*
 * Commands that run, can be checked before running, and may be undone.
 */
namespace Selledor.Utils.Patterns
{
    public interface ICommand
    {
        bool Execute();

        bool CanExecute();

        bool CanBeUndone { get; }
    }

    public interface IUndoableCommand : ICommand
    {
        bool Undo();
    }
}
