using System;

namespace Selledor.Baseline.Server.Common
{
    /// <summary>
    /// The project service as the native (COM) client sees it: projects travel as XML strings and
    /// are named by their project URI; revisions are named by the project id and a timestamp.
    /// </summary>
    public interface INativeProjectService
    {
        /// <summary>
        /// Gives the current project XML and locks the project for the caller's session.
        /// </summary>
        string LoadProject(string uri);

        /// <summary>
        /// Gives the revision of the project taken at or before the date; it takes no lock.
        /// </summary>
        string LoadProject(string uri, DateTime revision);

        /// <summary>
        /// Stores the XML as the current project; the caller keeps its lock until UnlockProject.
        /// </summary>
        void SaveProject(string xmlProject, string uri);

        void UnlockProject(string uri);

        DateTime[] AvailableRevisions(Guid projectId);

        void CreateRevision(Guid projectId, DateTime timestamp);

        void RemoveRevision(Guid projectId, DateTime timestamp);

        /// <summary>
        /// The timestamps come as one string, separated by ';', each in a form DateTime parses
        /// in the invariant culture (such as 2010-08-27T00:00:00).
        /// </summary>
        void CreateRevisions(Guid projectId, string revisions);

        void RemoveRevisionsBetween(Guid projectId, DateTime leftBound, DateTime rightBound);

        IReadOnlyStatus GetProjectStatus(Guid projectId);
    }
}
