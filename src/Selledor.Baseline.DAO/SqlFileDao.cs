/*
 * ServerSqlFileDao.cs
 * 
 * SQL Server-specific data-access object class for the Baseline File domain object.
 * This works over an SQLConnection as provided by an ConnectionSource IoC object set
 * as a property on this instance.  Implements the framework-wide IConnectionUser interface.
 */
using System.Data.SqlClient;
using Selledor.Utils.Time;
using System;
using System.Collections.Generic;
using System.Data;
using log4net;
using Selledor.Baseline.Files.Common;

namespace Selledor.Baseline.DAO
{
    /// <summary>
    /// Stores files and their timestamped revisions in two SQL Server tables, File and
    /// FileRevision. Files are never removed: DeleteFile sets a Deleted flag, and the file-level
    /// queries skip rows where it is 1. Each data method takes a fresh connection from the
    /// connection source and hands it back through Close in a finally block, so the connection
    /// source is the only state shared between calls.
    /// </summary>
    public class SqlFileDao : IFileDao, IConnectionUser
    {
        /// <summary>
        /// Used only by RevisionExists, which logs each check at Info level.
        /// </summary>
        private static readonly ILog logger = 
            LogManager.GetLogger( typeof( SqlFileDao ) );

        /// <summary>
        /// New rows start with Deleted = 0, so a created file is at once seen by FileExist,
        /// GetFile, GetFileProject and ListFiles, which all filter on that flag.
        /// </summary>
        private static readonly string INSERT_FILE =
            "INSERT INTO [File] (FileId, ProjectId, Name, Deleted) " +
            "VALUES (@FileId, @ProjectId, @Name, 0)";

        private static readonly string INSERT_FILE_REVISION =
            "INSERT INTO [FileRevision] (FileId, Timestamp, Data) " +
            "VALUES (@FileId, @Timestamp, @Data)";

        private static readonly string MODIFY_FILE_REVISION =
            "UPDATE [FileRevision] SET Data = @Data " +
            "WHERE FileId = @FileId AND Timestamp = @Timestamp";

        /// <summary>
        /// COUNT always yields exactly one row, 0 when nothing matches, so callers can read it
        /// without testing whether a row came back.
        /// </summary>
        private static readonly string SELECT_FILE_EXISTS =
            "SELECT COUNT(0) FROM [File] WHERE Deleted = 0 AND FileId = @FileId";

        private static readonly string SELECT_FILE =
            "SELECT Data, Name, ProjectId, Timestamp FROM [File], [FileRevision] " +
            "WHERE [File].FileId = FileRevision.FileId " +
            "AND [File].FileId = @FileId AND Timestamp <= @Timestamp " +
            "AND Deleted = 0 ORDER BY Timestamp DESC";

        private static readonly string SELECT_FILE_LIST =
            "SELECT FileId, Name FROM [File] " +
            "WHERE ProjectId = @ProjectId AND Deleted = 0";

        private static readonly string SELECT_REVISIONS_LIST =
            "SELECT Timestamp FROM [FileRevision] " +
            "WHERE FileId = @FileId";

        private static readonly string SELECT_FILE_PROJECTID =
            "SELECT ProjectId FROM [File] " +
            "WHERE FileId = @FileId AND Deleted = 0";

        /// <summary>
        /// The extra Deleted = 0 condition makes a repeat delete match no row, which DeleteFile
        /// turns into RecordNotFoundException.
        /// </summary>
        private static readonly string UPDATE_FILE_DELETED =
            "UPDATE [File] " +
            "SET Deleted = 1 " +
            "WHERE FileId = @FileId AND Deleted = 0";

        /// <summary>
        /// Like SELECT_FILE_EXISTS, this returns one count row even when no revision has this exact
        /// FileId and Timestamp pair.
        /// </summary>
        private static readonly string SELECT_FILE_REVISIONEXISTS =
            "SELECT TOP 1 COUNT(0) FROM [FileRevision] " +
            "WHERE FileId = @FileId " +
            "AND Timestamp = @Timestamp";

        //Injected via Spring
        private IConnectionSource connectionSource;
        /// <summary>
        /// Must be set, by this property or the one-argument constructor, before any data method
        /// runs; every method dereferences it, so a null source gives a NullReferenceException on
        /// the first call.
        /// </summary>
        public IConnectionSource ConnectionSource
        {
            get { return connectionSource; }
            set { connectionSource = value; }
        }

        /// <summary>
        /// No-arg constructor.  If you use this, don't forget to setConnectionSource
        /// when the object is being created using this constructor.
        /// </summary>
        public SqlFileDao()
        {
        }

        /// <summary>
        /// One-arg constructor to be used when a ConnectionSource object is 
        /// immediately available to the "consumer" or client-side program.
        /// </summary>
        /// <param name="connSrc"></param>
        public SqlFileDao(IConnectionSource connSrc)
        {
            this.connectionSource = connSrc;
        }


        /** {@inheritDoc} */
        public DbFile CreateFile(string name, Guid projectId)
        {
            // The new file gets a random Guid; the overload below stores it and returns it on the
            // DbFile.
            return CreateFile(name, projectId, Guid.NewGuid());
        }

        /** {@inheritDoc} */
        public DbFile CreateFile(string name, Guid projectId, Guid fileId)
        {
            // The returned object carries only id, name and project; no revision or Data is
            // written here, so GetFile throws RecordNotFoundException for this file until
            // AddFileRevision has been called.
            DbFile f = new DbFile(fileId);
            f.Name = name;
            f.ProjectID = projectId;

            // The cast requires the source to return a SqlConnection, else an InvalidCastException
            // is thrown. Commands run without calling Open, so the source is expected to return a
            // connection that is already open.
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand comm = conn.CreateCommand();
            comm.CommandText = INSERT_FILE;
            comm.Parameters.Add(new SqlParameter("@FileId", SqlDbType.UniqueIdentifier));
            comm.Parameters.Add(new SqlParameter("@ProjectId", SqlDbType.UniqueIdentifier));
            comm.Parameters.Add(new SqlParameter("@Name", SqlDbType.VarChar));
            comm.Parameters["@FileId"].Value = fileId;
            comm.Parameters["@ProjectId"].Value = projectId;
            comm.Parameters["@Name"].Value = name;
            try
            {
                // If the insert fails, the exception propagates after the finally block has
                // returned the connection, and no DbFile is returned.
                comm.ExecuteNonQuery();
            }
            finally
            {
                connectionSource.Close(conn);
            }
            return f;
        }

        /// <summary>
        /// Check whether a given file revision (timestamp) exists for the specified
        /// base file ID.
        /// </summary>
        /// <param name="fileId">the file ID to check for</param>
        /// <param name="timestamp">the timestamp of the revision to check for</param>
        /// <returns>true if the file revision exists</returns>
        public bool RevisionExists(Guid fileId, DateTime timestamp)
        {
            //bug-fix:  round all timestamps to nearest mili-second to avoid conflicts due
            //to remote/local precision issues.
            timestamp = Timestamp.ToTimestamp(timestamp);
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand comm = conn.CreateCommand();
            comm.CommandText = SELECT_FILE_REVISIONEXISTS;
            comm.Parameters.Add(new SqlParameter("@FileId", SqlDbType.UniqueIdentifier));
            comm.Parameters.Add(new SqlParameter("@Timestamp", SqlDbType.DateTime));
            comm.Parameters["@FileId"].Value = fileId;
            comm.Parameters["@Timestamp"].Value = timestamp;
            try
            {
                // Read is called without checking its result because the COUNT query always
                // returns one row.
                SqlDataReader reader = comm.ExecuteReader();
                reader.Read();
                try
                {
                    int result = reader.GetInt32(0);
                    logger.Info(SELECT_FILE_REVISIONEXISTS + "{0}:" + fileId.ToString() + " {1}:" + timestamp.ToString() + " - result:" + result.ToString());
                    // A count of 0, from no row with this exact pair, gives false.
                    return result > 0;
                }
                finally
                {
                    reader.Close();
                }
            }
            finally
            {
                connectionSource.Close(conn);
            }
        }

        /// <summary>
        /// Counts only files whose Deleted flag is 0, so a deleted file reports false just like an
        /// id never created.
        /// </summary>
        public bool FileExist(Guid fileId)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand comm = conn.CreateCommand();
            comm.CommandText = SELECT_FILE_EXISTS;
            comm.Parameters.Add(new SqlParameter("@FileId", SqlDbType.UniqueIdentifier));
            comm.Parameters["@FileId"].Value = fileId;
            try
            {
                SqlDataReader reader = comm.ExecuteReader();
                reader.Read();
                try
                {
                    // Same single-row COUNT pattern as RevisionExists, read from the first column.
                    return reader.GetInt32(0) > 0;
                }
                finally
                {
                    reader.Close();
                }
            }
            finally
            {
                connectionSource.Close(conn);
            }
        }


        /** {@inheritDoc} */
        public void ModifyFileRevision(DbFile file, DateTime timestamp)
        {
            //bug-fix:  round all timestamps to nearest milisecond to avoid conflicts due
            //to remote/local precision issues.
            timestamp = Timestamp.ToTimestamp(timestamp);
            // The revision must match the stored Timestamp exactly. AddFileRevision rounds
            // the same way, so a caller changing a revision can pass the time it was added
            // with.
            if (RevisionExists(file.FileId, timestamp))
            {
                // The existence check above used its own connection, closed before this one is
                // opened.
                SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = MODIFY_FILE_REVISION;
                comm.Parameters.Add(new SqlParameter("@FileId", SqlDbType.UniqueIdentifier));
                comm.Parameters.Add(new SqlParameter("@Timestamp", SqlDbType.DateTime));
                comm.Parameters.Add(new SqlParameter("@Data", SqlDbType.Image));
                comm.Parameters["@FileId"].Value = file.FileId;
                comm.Parameters["@Timestamp"].Value = timestamp;
                // Only Data is replaced; the FileId and Timestamp pair identifies the row and
                // stays the same.
                comm.Parameters["@Data"].Value = file.Data;
                try
                {
                    comm.ExecuteNonQuery();
                }
                finally
                {
                    connectionSource.Close(conn);
                }
            }
            else
            {
                // Thrown when no revision has exactly this rounded timestamp, for instance a time
                // between two revisions; an update is never turned into an insert.
                throw new RecordNotFoundException(
                        "Can't find a file with the given ID " + file.FileId
                        + " and timestamp" + timestamp.ToString() + ".");
            }
        }


        /** {@inheritDoc} */
        public void AddFileRevision(DbFile file, DateTime timestamp)
        {
            //bug-fix:  round all timestamps to nearest milisecond to avoid conflicts due
            //to remote/local precision issues.
            timestamp = Timestamp.ToTimestamp(timestamp);
            // The check rejects unknown and deleted files before the insert, so revisions are only
            // added to live files.
            if (this.FileExist(file.FileId))
            {
                // No check is made for an existing revision at the same rounded timestamp; that
                // case rests on the table's own constraints, whatever they are.
                SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = INSERT_FILE_REVISION;
                comm.Parameters.Add(new SqlParameter("@FileId", SqlDbType.UniqueIdentifier));
                comm.Parameters.Add(new SqlParameter("@Timestamp", SqlDbType.DateTime));
                comm.Parameters.Add(new SqlParameter("@Data", SqlDbType.Image));
                comm.Parameters["@FileId"].Value = file.FileId;
                comm.Parameters["@Timestamp"].Value = timestamp;
                comm.Parameters["@Data"].Value = file.Data;
                try
                {
                    comm.ExecuteNonQuery();
                }
                finally
                {
                    connectionSource.Close(conn);
                }
            }
            else
            {
                throw new RecordNotFoundException(
                        "Can't find a file with the given ID " + file.FileId + ".");
            }
        }


        /** {@inheritDoc} */
        public Guid GetFileProject(Guid fileId)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand comm = conn.CreateCommand();
            comm.CommandText = SELECT_FILE_PROJECTID;
            comm.Parameters.Add(new SqlParameter("@FileId", SqlDbType.UniqueIdentifier));
            comm.Parameters["@FileId"].Value = fileId;
            try
            {
                // SELECT_FILE_PROJECTID filters on Deleted = 0, so a deleted file reaches the else
                // branch just like a missing one.
                SqlDataReader reader = comm.ExecuteReader();
                try
                {
                    if (reader.Read())
                    {
                        // Only the first matching row is read.
                        return reader.GetGuid(0);
                    }
                    else
                    {
                        throw new RecordNotFoundException(
                                "Can't find a file with the given ID " + fileId + ".");
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
            finally
            {
                connectionSource.Close(conn);
            }
        }


        /** {@inheritDoc} */
        public DbFile GetFile(Guid fileId, DateTime timestamp)
        {
            // Unlike the revision methods, this one passes the timestamp as given, without
            // rounding; it serves as an upper bound, not an exact match.
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand comm = conn.CreateCommand();
            comm.CommandText = SELECT_FILE;
            comm.Parameters.Add(new SqlParameter("@FileId", SqlDbType.UniqueIdentifier));
            comm.Parameters.Add(new SqlParameter("@Timestamp", SqlDbType.DateTime));
            comm.Parameters["@FileId"].Value = fileId;
            comm.Parameters["@Timestamp"].Value = timestamp;

            DbFile dbFile = new DbFile(fileId);
            try
            {
                SqlDataReader reader = comm.ExecuteReader();
                try
                {
                    // Only the first, newest qualifying row is used; the Timestamp column it also
                    // selects is not read.
                    if (reader.Read())
                    {
                        // A call with a null buffer returns the field's full length, which sizes
                        // the array; a 2048-byte Data value yields a 2048-byte array, filled by
                        // the second call from offset 0.
                        byte[] data = new byte[reader.GetBytes(0, 0, null, 0, int.MaxValue)];
                        reader.GetBytes(0, 0, data, 0, data.Length);
                        dbFile.Data = data;
                        dbFile.Name = reader.GetString(1);
                        dbFile.ProjectID = reader.GetGuid(2);
                    }
                    else
                    {
                        // Reached when the file is missing or deleted, or when its earliest
                        // revision is later than the requested time.
                        throw new RecordNotFoundException(
                                "Can't find a file with the given ID " + fileId
                                + " and Timestamp " + timestamp + ".");
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
            finally
            {
                connectionSource.Close(conn);
            }
            // Returned only when a revision row was read; every other path throws.
            return dbFile;
        }


        /** {@inheritDoc} */
        public void DeleteFile(Guid fileId)
        {
            // A soft delete: the File row and all its FileRevision rows stay in the tables.
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand comm = conn.CreateCommand();
            comm.CommandText = UPDATE_FILE_DELETED;
            comm.Parameters.Add(new SqlParameter("@FileId", SqlDbType.UniqueIdentifier));
            comm.Parameters["@FileId"].Value = fileId;
            try
            {
                // Zero affected rows means the id is unknown or already deleted; a second
                // DeleteFile on the same id therefore throws.
                if (comm.ExecuteNonQuery() == 0)
                {
                    throw new RecordNotFoundException(
                            "Can't find a file with the given ID " + fileId + ".");
                }
            }
            finally
            {
                connectionSource.Close(conn);
            }
        }


        /** {@inheritDoc} */
        public List<DbFile> ListFiles(Guid projectId)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand comm = conn.CreateCommand();
            comm.CommandText = SELECT_FILE_LIST;
            comm.Parameters.Add(new SqlParameter("@ProjectId", SqlDbType.UniqueIdentifier));
            comm.Parameters["@ProjectId"].Value = projectId;
            // A project with no live files yields an empty list rather than an exception.
            List<DbFile> l = new List<DbFile>();
            try
            {
                SqlDataReader reader = comm.ExecuteReader();
                try
                {
                    while (reader.Read())
                    {
                        // Only id and name come from each row; Data is not loaded, so GetFile is
                        // needed for contents.
                        DbFile file = new DbFile(reader.GetGuid(0));
                        file.Name = reader.GetString(1);
                        // Every row matched on this project id, so the argument is copied rather
                        // than read back.
                        file.ProjectID = projectId;
                        l.Add(file);
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
            finally
            {
                connectionSource.Close(conn);
            }
            return l;
        }


        /** {@inheritDoc} */
        public List<DateTime> ListRevisions(Guid fileId)
        {
            // Without this check a missing or deleted file would silently yield an empty list; a
            // live file with no revisions still returns an empty list.
            if (!this.FileExist(fileId))
            {
                throw new RecordNotFoundException(
                        "Can't find a file with the given ID " + fileId + ".");
            }
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand comm = conn.CreateCommand();
            comm.CommandText = SELECT_REVISIONS_LIST;
            comm.Parameters.Add(new SqlParameter("@FileId", SqlDbType.UniqueIdentifier));
            comm.Parameters["@FileId"].Value = fileId;
            List<DateTime> l = new List<DateTime>();
            try
            {
                SqlDataReader reader = comm.ExecuteReader();
                try
                {
                    while (reader.Read())
                    {
                        // Values are returned as stored, already rounded by AddFileRevision.
                        // They can be passed straight to GetFile to fetch that exact revision.
                        l.Add(reader.GetDateTime(0));
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
            finally
            {
                connectionSource.Close(conn);
            }
            // No ORDER BY is used, so the order of timestamps in the list is whatever the server
            // returns.
            return l;
        }
    }
}
