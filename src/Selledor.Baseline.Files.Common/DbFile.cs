/*
 * Represents one stored file as an id, an optional project id, a name and its raw bytes, and is
 * marked serializable. Equality and hashing use only the id, project and name, so two instances
 * whose Data differs still count as equal.
 */
using System;

namespace Selledor.Baseline.Files.Common
{
    [Serializable]
    public class DbFile
    {
        private Guid fileId;
        private Guid? projectID;
        private string fileName;
        private byte[] data;

        public System.Guid FileId
        {
            get
            {
                return fileId;
            }
            set
            {
                fileId = value;
            }
        }

        public System.Guid? ProjectID
        {
            get
            {
                return projectID;
            }
            set
            {
                projectID = value;
            }
        }

        public string Name
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        public byte[] Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }
        public DbFile(Guid id)
        {
            this.fileId = id;
        }

        /// <summary>
        /// Assigns a fresh random Guid, so each instance built this way gets its own id; the other
        /// constructor keeps a known id instead.
        /// </summary>
        public DbFile()
        {
            this.fileId = System.Guid.NewGuid();
        }
        /// <summary>
        /// True for any non-null array, including an empty one; both constructors leave Data unset,
        /// so a new instance reports false.
        /// </summary>
        public bool ContainsData
        {
            get
            {
                return this.data != null;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (!(obj is DbFile))
                return false;

            DbFile dbfile = obj as DbFile;

            if (dbfile.FileId != this.FileId)
                return false;

            // Comparing Guid? values treats two nulls as equal and a null against a set id as
            // different.
            if (dbfile.ProjectID != this.ProjectID)
                return false;

            // Data is deliberately left out of the comparison.
            if (dbfile.Name != this.Name)
                return false;

            return true;
        }

        /// <summary>
        /// Hashes the same three fields Equals compares, so equal instances get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return Utils.Tools.NulleableHashCode(this.fileId, this.fileName, this.projectID);
        }

        public override string ToString()
        {
            return string.Format("{0} [{1} in {2}]", this.fileName, this.fileId, this.projectID);
        }

    }
}
