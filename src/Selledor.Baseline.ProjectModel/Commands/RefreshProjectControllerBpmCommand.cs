namespace Selledor.Baseline.ProjectModel.Commands
{
    /// <summary>
    /// Command to updathe the ProjectController
    /// </summary>
    public class RefreshProjectControllerBpmCommand : BpmCommand
    {
        protected override bool ExecuteInternal()
        {
            // Always reports success.
            this.ProjectController.Refresh();
            return true;
        }
    }
}
