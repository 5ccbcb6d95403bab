/*
 * Two plain data holders for file revisions. FileRevisionInfo bundles a revision's id, data id,
 * timestamp, data size and lock flag. FileRevisionCreationInfo wraps one such record together with
 * flags telling whether the file and the revision are new.
 */
namespace Selledor.Baseline.DAO
{
    using System;

    /// <summary>
    /// A convenience DataStructure for maintaining data about a new file revision.
    /// </summary>
    public class FileRevisionCreationInfo
    {
        public FileRevisionCreationInfo(Guid fileRevisionId, Guid fileRevisionDataId, DateTime timeStamp, bool bNewFile, bool bNewRevision, bool bRequiresLock)
        {
            // The wrapped record always starts with a data size of 0; the ids, timestamp and lock
            // flag pass through unchanged.
            FileRevisionInfo = new FileRevisionInfo(fileRevisionId, fileRevisionDataId, timeStamp, 0, bRequiresLock);
		    NewFile = bNewFile;
		    NewRevision = bNewRevision;
        }

        public FileRevisionInfo FileRevisionInfo;
        public bool NewFile;
        public bool NewRevision;
    }

    /// <summary>
    /// A convenience DataStructure for maintaining data about a file revision.
    /// </summary>
    public class FileRevisionInfo
    {
        public FileRevisionInfo(Guid fileRevisionId, Guid fileRevisionDataId, DateTime timeStamp, int iDataSize, bool bRequiresLock)
        {
            this.FileRevisionId = fileRevisionId;
            this.FileRevisionDataId = fileRevisionDataId;
            this.TimeStamp = timeStamp;
            this.DataSize = iDataSize;
            this.RequiresLock = bRequiresLock;
        }

        public Guid FileRevisionId;
        public Guid FileRevisionDataId;
        public DateTime TimeStamp;
        public int DataSize;
        public bool RequiresLock;
    }
}
