/*
 * Declares the server-side contract for project schemas keyed by project Guid. Schemas can be read
 * plainly, at a timestamp, or with a lock, and saved singly or in batches. A lock covers either a
 * whole project or one summary id within it, and each scope has a matching ReleaseLock overload.
 * Save overloads add flags for releasing the lock, creating a revision, refitting the portfolio
 * and removing tracking events, and can also take file handles to close. Revisions and versions
 * are queried over from/to ranges, and status, tracking and the deleted mark are set per project.
 */
using System;
using Selledor.Baseline.XMLEntities;
using ProjectStatus = Selledor.Baseline.Portfolio.ProjectStatus;
using System.Collections.Generic;
using Selledor.Baseline.Files.Common;
using Selledor.Baseline.Portfolio;

namespace Selledor.Baseline.Server.Common
{
    public interface IProjectService
    {
        Schema GetProjectSchema(Guid projectId);
        Schema GetProjectSchemaWithLocking(Guid projectId);
        Schema GetProjectSchema(Guid projectId, DateTime timestamp);
        /// <summary>
        /// Taking a lock with a summary id pairs with the two-argument ReleaseLock, not with the
        /// single-argument overload.
        /// </summary>
        Schema GetProjectSchemaWithLocking(Guid projectId, Guid summaryId);
        
        void ReleaseLock (Guid projectId);
        void ReleaseLock(Guid projectId, Guid summaryId);

        /// <summary>
        /// Each shorter SaveProject overload omits trailing parameters of the longest one, and this
        /// contract does not fix what value the omitted flags take.
        /// </summary>
        void SaveProject(Schema project, bool releaseLock);
        void SaveProject(Schema project, bool releaseLock, bool createRevision);
        void SaveProject(Schema project, bool releaseLock, bool createRevision, bool refitPortfolio);
        void SaveProject(Schema project, bool releaseLock, bool createRevision, bool refitPortfolio, bool removeTrackingEvents);
        /// <summary>
        /// Takes file handles but has no removeTrackingEvents flag, so it cannot be reached just by
        /// dropping a trailing argument from the longest overload.
        /// </summary>
        void SaveProject(Schema project, bool releaseLock, bool createRevision, bool refitPortfolio, IList<FileIoHandle> fileIoHandlesToClose);
        void SaveProject(Schema project, bool releaseLock, bool createRevision, bool refitPortfolio, bool removeTrackingEvents, IList<FileIoHandle> fileIoHandlesToClose);

        void SaveProjects(List<Schema> projects, bool releaseLocks, bool createRevisions);
        void SaveProjects(List<Schema> projects, IList<Guid> planningToExecutingProjects, IList<Guid> executingToFinishProjects, bool releaseLocks, bool createRevisions);
        void SaveProjects(List<Schema> projects, IList<Guid> planningToExecutingProjects, IList<Guid> executingToFinishProjects, bool releaseLocks, bool createRevisions, IList<FileIoHandle> fileHandlesToClose);

        DateTime[] AvailableRevisions(Guid projectId);
        int CountRevisions(Guid projectId, DateTime from, DateTime to);
        IList<ProjectVersionInfo> RevisionsInfo(Guid projectId, DateTime from, DateTime to);
        void CreateRevision(Guid projectId, DateTime timestamp);
        void RemoveRevision(Guid projectId, DateTime timestamp);
        void CreateRevisions(Guid projectId, IList<DateTime> revisions);
        void RemoveRevisionsBetween(Guid projectId, DateTime leftBound, DateTime rightBound);
        DateTime LastRevision(Guid projectId);

        void UpdateProjectStatus(Guid projectId, ProjectStatus status);

        /// <summary>
        /// Reading returns a ProyectStatusInfo rather than the ProjectStatus value that
        /// UpdateProjectStatus accepts.
        /// </summary>
        ProyectStatusInfo GetProjectStatus(Guid projectId);
        
        void SetTrackingStatus(Guid projectId, bool enableTracking);
        bool GetTrackingStatus(Guid projectId);
        
        bool TestAndLock(Guid projectId, Guid projectSchemaId);

        void MarkProjectAsDeleted(Guid projectId);
        void MarkProjectAsUndeleted(Guid projectId);

        /// <summary>
        /// The schema id comes first and the project id second, the reverse of
        /// GetProjectSchemaWithLocking(projectId, summaryId), so swapped Guids would still compile.
        /// </summary>
        Schema GetProjectSchemaFromSchemaId(Guid schemaId, Guid projectId);

        int CountProjectVersions(Guid projectId, DateTime from, DateTime to);
        IList<ProjectVersionInfo> ProjectVersions(Guid projectId, DateTime from, DateTime to);
    }
}
