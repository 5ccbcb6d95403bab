/*
 * Command contract extending ICommand with the project, its controller, a logger and a timestamp
 * provider, all settable after the command is built.
 */
#region Using Directives

using Selledor.Baseline.Log;
using Selledor.Utils.Patterns;
using Selledor.Utils.Time;

#endregion

namespace Selledor.Baseline.ProjectModel
{
    /// <summary>
    /// Wrapper command around pm command
    /// </summary>
    public interface IBpmCommand : ICommand
    {
        Project Project { get; set;}
        ProjectController ProjectController { get; set; }        
        ILogger Logger { get; set;}
        ITimestampProvider Timestamp { get; set; }
    }
}
