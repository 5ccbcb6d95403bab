/*
 * Declares storage for files that belong to a project Guid, each with revisions identified by a
 * DateTime timestamp.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.Files.Common;

namespace Selledor.Baseline.DAO
{
	public interface IFileDao
	{
		DbFile CreateFile(String name, Guid projectId);

		/// <summary>
		/// This overload lets the caller supply the file id.
		/// </summary>
		DbFile CreateFile(String name, Guid projectId, Guid fileId);

		bool FileExist(Guid fileId);

		bool RevisionExists(Guid fileId, DateTime timestamp);

		void AddFileRevision(DbFile file, DateTime timestamp);

		void ModifyFileRevision(DbFile file, DateTime timestamp);

		Guid GetFileProject(Guid fileId);

        /// <summary>
        /// A revision is addressed by file id plus timestamp, the same key used by RevisionExists.
        /// </summary>
        DbFile GetFile(Guid fileId, DateTime timestamp);

		void DeleteFile(Guid fileId);

		List<DbFile> ListFiles(Guid projectId);

		List<DateTime> ListRevisions(Guid fileId);
	}
}
