/*
 * Three command bases, for plain, undoable and composite commands, each carry the same four
 * settings a project command needs: the Project and ProjectController it edits, a Logger and a
 * Timestamp provider. The settings are plain read-write properties. Logger and Timestamp start
 * with default implementations, so they hold an object before anyone assigns one. The composite
 * form hands its own Project, ProjectController and Logger to each command it prepares, so callers
 * configure only the composite.
 */
using Selledor.Utils.Patterns;

using Selledor.Utils.Time;
using Selledor.Baseline.Log;

namespace Selledor.Baseline.ProjectModel
{
    /// <summary>
    /// <seealso cref="Command"/>
    /// BPM Commands serves to update the ProjectController in such a manner
    /// that the command manager can undo commands
    /// </summary>
    public abstract class BpmCommand : Command, IBpmCommand
    {
        #region IBpmCommand Members

        public Project Project { get; set; }

        public ProjectController ProjectController { get; set; }

        /// <summary>
        /// Starts as a DummyLogger; the setter stores whatever it is given, including null.
        /// </summary>
        private ILogger logger = new DummyLogger();
        public ILogger Logger
        {
            get { return logger; }
            set { logger = value; }
        }

        /// <summary>
        /// Starts as a DefaultTimestampProvider; assign another provider to control the timestamps
        /// the command sees.
        /// </summary>
        private ITimestampProvider timestamp = new DefaultTimestampProvider();
        public ITimestampProvider Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        #endregion
    }

    public abstract class BpmUndoableCommand : UndoableCommand, IBpmUndoableCommand
    {
        #region IBpmCommand Members

        public Project Project { get; set; }

        public ProjectController ProjectController { get; set; }

        private ILogger logger = new DummyLogger();
        public ILogger Logger
        {
            get { return logger; }
            set { logger = value; }
        }

        private ITimestampProvider timestamp = new DefaultTimestampProvider();
        public ITimestampProvider Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        #endregion
    }

    public class BpmCommandComposite : CommandComposite<IBpmCommand>, IBpmCommand
    {
        #region IBpmCommand Members

        public Project Project { get; set; }

        public ProjectController ProjectController { get; set; }

        private ILogger logger = new DummyLogger();
        public ILogger Logger
        {
            get { return logger; }
            set { logger = value; }
        }

        private ITimestampProvider timestamp = new DefaultTimestampProvider();
        public ITimestampProvider Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        #endregion


        /// <summary>
        /// Runs the base preparation first, then overwrites the child's Project, ProjectController
        /// and Logger with this composite's values; the child's Timestamp is left as it was.
        /// </summary>
        protected override void PrepareCommand(IBpmCommand cmd)
        {
            base.PrepareCommand(cmd);
            cmd.Project = this.Project;
            cmd.ProjectController = this.ProjectController;
            cmd.Logger = this.Logger;
        }
    }
}
