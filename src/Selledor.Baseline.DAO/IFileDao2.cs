/*
 * Declares storage for files named within a portfolio item, each with timestamped revisions.
 * Revision contents are addressed by a revision-data Guid and can be read or written whole or in
 * chunks. ChunkSize exposes the chunk length the implementation uses.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.Files.Common;

namespace Selledor.Baseline.DAO
{
	public interface IFileDao2
	{
		int ChunkSize
		{ get; }

		IList<String> ListPortfolioItemFiles(Guid portfolioItemId);

		IList<DateTime> ListFileRevisions(Guid portfolioItemId, String strFilename);

		FileRevisionInfo FileRevisionInfoFor(Guid portfolioItemId, String strFilename, DateTime timestamp);

		FileRevisionInfo FileRevisionInfoFor(Guid fileRevisionDataId);

		Byte[] FileRevisionDataContents(Guid FileRevisionDataId);

		/// <summary>
		/// iOffset and iChunkLength select a byte range within the stored contents.
		/// </summary>
		Byte[] FileRevisionDataChunkContents(Guid FileRevisionDataId, int iOffset, int iChunkLength);

		int WriteFileRevisionDataContents(Guid FileRevisionDataId, Byte[] data);

		int WriteFileRevisionDataChunkContents(Guid FileRevisionDataId, int iOffset, Byte[] data);

		int CloseFileRevisionData(Guid FileRevisionDataId);

		FileRevisionCreationInfo CreateFileRevisionData(Guid portfolioItemId, String strFilename, DateTime timestamp, bool bRequiresLock);

        bool FileRequiresLock(Guid portfolioItem, string strFileName, bool bRequiresLockRequestedSetting);
	}
}
