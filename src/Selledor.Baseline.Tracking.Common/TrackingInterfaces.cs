/*
 * Provides three supporting types for tracking: DummyEventSender, an IEventSender whose six
 * methods all return without doing anything, so code handed it runs with no events sent or
 * removed; TaskStatusFilter, a serializable set of options choosing which projects, sub-users and
 * task states to show; and ProjectInfo, a serializable pair of a project id and name.
 */
using System;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.Tracking.Common
{
    // Dummy implementation of IEventSender
    public class DummyEventSender : IEventSender
    {

        /// <summary>
        /// Discards the event and the destination; no error is raised even when either is null.
        /// </summary>
        public void Send(TrackingEvent e, User dest)
        {
            // Do nothing
        }

        public void Remove(TrackingEvent e)
        {
            // Do nothing
        }

        public void Remove(Guid eventId)
        {
            // Do nothing
        }

        /// <summary>
        /// Two RemoveForTask overloads exist, with and without a destination user, and both are
        /// empty.
        /// </summary>
        public void RemoveForTask(Guid taskId, User dest)
        {
            // Do nothing 
        }

        public void RemoveForProject(Guid projectId)
        {
            // do nothing
        }

        public void RemoveForTask(Guid task)
        {
            // do nothing
        }
    } // End of class: DummyEventSender

    [Serializable]
    public class TaskStatusFilter
    {
        /// <summary>
        /// All is 0, so a new filter starts in All mode for projects.
        /// </summary>
        public enum PrjMode
        {
            All = 0,
            Single = 1
        }

        /// <summary>
        /// All is 0, so a new filter starts in All mode for sub-users; Owner adds a third choice
        /// beyond All and Single.
        /// </summary>
        public enum SUMode
        {
            All = 0,
            Single = 1,
            Owner = 2
        }

        /// <summary>
        /// Nullable, so a filter can carry no project at all; it starts null.
        /// </summary>
        private Guid? projectId;
        private string subUserSid;
        /// <summary>
        /// The six show flags all start false, so a new filter shows no task states until some are
        /// set.
        /// </summary>
        private bool showInProgress;
        private bool showPending;
        private bool showFuture;
        private bool showDelayed;
        private bool showUnattended;
        private bool showFinished;
        private PrjMode projectMode;
        private SUMode subUserMode;

        public PrjMode ProjectMode
        {
            get { return projectMode; }
            set { projectMode = value; }
        }

        public SUMode SubUserMode
        {
            get { return subUserMode; }
            set { subUserMode = value; }
        }

        public bool ShowFinished
        {
            get { return showFinished; }
            set { showFinished = value; }
        }

        public bool ShowUnattended
        {
            get { return showUnattended; }
            set { showUnattended = value; }
        }

        public bool ShowDelayed
        {
            get { return showDelayed; }
            set { showDelayed = value; }
        }

        public bool ShowFuture
        {
            get { return showFuture; }
            set { showFuture = value; }
        }

        public bool ShowPending
        {
            get { return showPending; }
            set { showPending = value; }
        }

        public bool ShowInProgress
        {
            get { return showInProgress; }
            set { showInProgress = value; }
        }

        public string SubUserSid
        {
            get { return subUserSid; }
            set { subUserSid = value; }
        }

        public Guid? ProjectId
        {
            get { return projectId; }
            set { projectId = value; }
        }
    } // End of class: TaskStatusFilter

    /// <summary>
    /// A serializable id and name pair; both start unset, with Id as Guid.Empty and Name as null.
    /// </summary>
    [Serializable]
    public class ProjectInfo
    {
        private string name;
        private Guid id;

        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    } // End of class: ProjectInfo
}
