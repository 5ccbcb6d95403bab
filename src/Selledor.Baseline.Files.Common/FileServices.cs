/*
 * Defines the contracts for the file stores, the values passed through them and the handle type.
 * The two serializable result structs carry a handle, a timestamp and byte counts back from reads
 * and writes. IFileService works on whole DbFile objects and their timestamped revisions.
 * IFileService2 addresses files by portfolio item and name and offers single-call and chunked
 * reads and writes. In chunked use, a ByChunks call opens a handle, then ReadFileChunk or
 * WriteFileChunk move data at explicit offsets.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.Files.Common;

namespace Selledor.Baseline.Files.Common
{
    [Serializable]
    public struct ReadResult
    {
        public DateTime Timestamp;
        public FileIoHandle Handle;
        /// <summary>
        /// Holds only the bytes returned by this one call.
        /// </summary>
        public byte[] FileContents;
        /// <summary>
        /// Holds the total file length; FileServiceWrapper keeps reading until the FileContents
        /// lengths it has received add up to this.
        /// </summary>
        public int FileLength;

        public ReadResult(DateTime timestamp, byte[] fileContents, FileIoHandle handle, int iTotalBytes)
        {
            this.Timestamp = timestamp;
            this.FileContents = fileContents;
            this.Handle = handle;
            this.FileLength = iTotalBytes;
        }

    }

    [Serializable]
    public struct WriteResult
    {
        public DateTime Timestamp;
        public bool RevisionCreated;
        public bool NewFile;
        public FileIoHandle Handle;
        /// <summary>
        /// Holds the number of bytes the service accepted for one chunk; FileServiceWrapper
        /// advances its offset by exactly this amount.
        /// </summary>
        public int Bytes;

        /// <summary>
        /// Sets the byte count to 0, matching a reply that opens a write rather than carrying data.
        /// </summary>
        public WriteResult(DateTime timestamp, bool newFile, bool revisionCreated, FileIoHandle handle)
        {
            this.Timestamp = timestamp;
            this.RevisionCreated = revisionCreated;
            this.NewFile = newFile;
            this.Handle = handle;
            this.Bytes = 0;
        }

        public WriteResult(FileIoHandle handle, int iBytes)
        {
            // Records local time at construction, not a time supplied by the service.
            this.Timestamp = DateTime.Now;
            this.RevisionCreated = false;
            this.NewFile = false;
            this.Handle = handle;
            this.Bytes = iBytes;
        }

        /// <summary>
        /// Copies every field from the given result except the byte count, which is replaced.
        /// </summary>
        public WriteResult(WriteResult ws, int iBytes)
        {
            this.Timestamp = ws.Timestamp;
            this.RevisionCreated = ws.RevisionCreated;
            this.NewFile = ws.NewFile;
            this.Handle = ws.Handle;
            this.Bytes = iBytes;
        }
    }

    public interface IFileService
    {
        DateTime SaveFileRevision(DbFile file);
        bool SaveFileRevision(DbFile file, DateTime timestamp);
        bool SaveFileRevision(DbFile file, DateTime timestamp, bool bModifyIfRevisionExists);

        DbFile GetFileRevision(Guid fileId, DateTime timestamp);
        DbFile GetFileRevision(DbFile file, DateTime timestamp);

        List<DbFile> ListFiles(Guid projectId);
        List<DateTime> ListRevisions(Guid fileId);
        List<DateTime> ListRevisions(DbFile file);
    }

    public interface IFileService2
    {
        ReadResult ReadFileByChunks(FileIoHandle fileIoHandle);

        ReadResult ReadFile(Guid portfolioItemId, string strFileName, DateTime? timestamp);

        ReadResult ReadFileByChunks(Guid portfolioItemId, string strFileName, DateTime? timestamp);
        ReadResult ReadFileChunk(FileIoHandle handle, int iOffset);

        WriteResult WriteFile(Guid portfolioItemId, string strFileName, DateTime? timestamp, bool bOverwriteIfExists, bool bRequiresLock, byte[] fileContents);

        WriteResult WriteFileByChunks(Guid portfolioItemId, string strFileName, DateTime? timestamp, bool bOverwriteIfExists, bool bRequiresLock);
        WriteResult WriteFileChunk(FileIoHandle handle, int iOffset, byte[] chunk, bool bClosingChunk);

        IList<string> ListPortfolioItemFiles(Guid portfolioItemId);
        IList<DateTime> ListFileRevisions(Guid portfolioItemId, string strFileName);

        /// <summary>
        /// FileServiceWrapper caches this value and asks again only while it is zero or less.
        /// </summary>
        int ChunkSize();

        void CloseWrite(FileIoHandle fileIoHandle);
    }

    [Serializable]
    public class FileIoHandle
    {
        /// <summary>
        /// This Guid is the handle's only state; because Equals is not overridden, two handles
        /// wrapping the same Guid still compare by reference.
        /// </summary>
        Guid fileRevisionDataGuid;

        public FileIoHandle(Guid fileRevisionDataGuid)
        {
            this.fileRevisionDataGuid = fileRevisionDataGuid;
        }

        public Guid FileRevisionDataGuid { get { return this.fileRevisionDataGuid; } }
    }
}
