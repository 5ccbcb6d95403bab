/*
 * Declares storage for a project repository in which each project is a sequence of timestamped
 * entries. Each entry holds either a full Schema or an Update. Per-project status, tracking and
 * deleted flags are kept alongside the entries. Queries return RepositoryEntry values over time
 * ranges, optionally filtered by project, as well as single entries found by timestamp.
 */
using System;
using System.Security.Principal;
using System.Collections.Generic;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.Server.Common;
using Selledor.Baseline.XMLEntities;
using ProjectStatus = Selledor.Baseline.Portfolio.ProjectStatus;

namespace Selledor.Baseline.DAO
{
	/// <summary>
	/// One repository row; type says whether schema or update carries the content, and diff is the
	/// string counterpart matching the saveUpdate overload that takes a string diff.
	/// </summary>
	public struct RepositoryEntry
	{
		public Guid id;
		public DateTime timestamp;
		public Schema schema;
		public Update update;
        public RepositoryEntryType type;
        public String diff;
        public SecurityIdentifier userSid;
	}

    public enum RepositoryEntryType
    { 
        Schema,
        Update
    }

    public interface IProjectDao
	{
		void saveProject(Guid idProject);

		void saveSchema(Guid idSchema, Guid idProject, DateTime timestamp, Schema project, SecurityIdentifier userSid);

		/// <summary>
		/// Same as the overload above plus a markAsActive flag.
		/// </summary>
		void saveSchema(Guid idSchema, Guid idProject, DateTime timestamp, Schema schema, bool markAsActive, SecurityIdentifier userSid);

		void saveUpdate(Guid IdUpdate, Guid idProject, DateTime timestamp, Update update, SecurityIdentifier userSid);

        void saveUpdate(Guid IdUpdate, Guid idProject, DateTime timestamp, String diff, SecurityIdentifier userSid);

		RepositoryEntry getProject(Guid IdProject);

		IList<RepositoryEntry> getRepositoryContent(DateTime from, DateTime to, bool getXmlDoc);

		IList<RepositoryEntry> getRepositoryContent(DateTime from, DateTime to, Guid projectId);

		IList<RepositoryEntry> getRepositoryContent(DateTime from, DateTime to, Guid projectId, bool getXmlDoc);

		int CountRepositoryEntries(DateTime from, DateTime to, Guid projectId);

		IList<RepositoryEntry> getRepositoryContent(DateTime from, DateTime to);

		RepositoryEntry getEntry(DateTime timestamp, Guid IdProject);

		RepositoryEntry getNearestEntry(DateTime timestamp, Guid IdProject);

		void deleteRepositryEntry(Guid idRepositoryEntry);

		/// <summary>
		/// Overload that removes several entries given as a collection of ids.
		/// </summary>
		void deleteRepositryEntry(ICollection<Guid> repositoryEntries);

		void deleteProject(Guid projectId);

		bool ProjectExists(Guid projectId);

		void UpdateProjectStatus(Guid projectId, ProjectStatus status);

		ProyectStatusInfo GetProjectStatus(Guid projectId);

        void SetTrackingStatus(Guid projectId, bool enableTracking);

        bool GetTrackingStatus(Guid projectId);

        /// <summary>
        /// Deletion marking is separate from deleteProject; ProjectMarkedAsDeleted reports the flag
        /// and MarkProjectAsUndeleted clears it.
        /// </summary>
        void MarkProjectAsDeleted(Guid projectId);

        void MarkProjectAsUndeleted(Guid projectId);

        bool ProjectMarkedAsDeleted(Guid projectId);

		Schema GetSchema(Guid schemaId);
	}
}
