/*
 * Clears the project's working calendar through Calendar.Clean and always returns true.
 */
namespace Selledor.Baseline.ProjectModel.Commands
{
    public class CleanWorkingCalendarBpmCommand : BpmCommand
    {
        protected override bool ExecuteInternal()
        {
            this.Project.Calendar.Clean();
            return true;
        }
    }
}
