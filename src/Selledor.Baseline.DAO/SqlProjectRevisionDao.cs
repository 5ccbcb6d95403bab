/*
 * Records, lists, counts and deletes timestamped revisions of a project in the ProjectRevision
 * table. Every method takes a connection from connectionSource, builds a parameterized command and
 * returns the connection through connectionSource.Close in a finally block. Inserts and deletes
 * cut timestamps to whole seconds through TimeCorrection, so a value stored by CreateRevision can
 * be matched again by RemoveRevision; the reading and counting queries pass their bounds
 * unchanged. CreateRevision turns a duplicate key error into DuplicateKeyException, and
 * LastRevision reports an empty history with RecordNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Common;
using log4net;

namespace Selledor.Baseline.DAO
{
    public class SqlProjectRevisionDao: IProjectRevisionDao, IConnectionUser
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(SqlProjectRevisionDao));

        private static readonly String SELECT_REVISIONS = "SELECT [Timestamp] FROM ProjectRevision WHERE [IdProject] = @id";
        private static readonly String SELECT_REVISIONS_BETWEEN = "SELECT [Timestamp] FROM ProjectRevision WHERE [IdProject]  = @id AND [Timestamp] BETWEEN @leftBound AND @rightBound";
        private static readonly String SELECT_COUNT_REVISIONS_BETWEEN = "SELECT count(*) as cant FROM ProjectRevision WHERE [IdProject]  = @id AND [Timestamp] BETWEEN @leftBound AND @rightBound";

        private static readonly String INSERT_REVISION = "INSERT INTO [ProjectRevision] ([IdProject] ,[Timestamp]) VALUES (@id, @timestamp)";

        private static readonly String REMOVE_REVISION = "DELETE FROM [ProjectRevision] WHERE [IdProject]  = @id AND [Timestamp] = @timestamp";
        private static readonly String REMOVE_REVISIONS_BETWEEN = "DELETE FROM [ProjectRevision] WHERE [IdProject]  = @id AND [Timestamp] BETWEEN @leftBound AND @rightBound";

        private static readonly String SELECT_LAST_REVISIONS = "SELECT MAX([Timestamp]) FROM ProjectRevision WHERE [IdProject] = @id";
        
        /// <summary>
        /// Database connection implementation
        /// </summary>
        private IConnectionSource connectionSource;

        /// <summary>
        /// With this constructor, ConnectionSource must be set before any method runs, since each
        /// one dereferences connectionSource.
        /// </summary>
        public SqlProjectRevisionDao()
        {

        }

        public SqlProjectRevisionDao(IConnectionSource connSrc)
        {
            connectionSource = connSrc;
        }

        public IConnectionSource ConnectionSource
        {
            get
            {
                return connectionSource;
            }
            set
            {
                connectionSource = value;
            }
        }

        /// <summary>
        /// Returns how many revisions fall in [from, to], both ends included. count(*) comes back
        /// from SQL Server as an int, which the cast relies on; the bounds are not passed through
        /// TimeCorrection.
        /// </summary>
        public int CountAvailableRevisions(Guid projectId, DateTime from, DateTime to)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = SELECT_COUNT_REVISIONS_BETWEEN;
            cmd.Parameters.AddWithValue("@id", projectId);
            cmd.Parameters.AddWithValue("@leftBound", from);
            cmd.Parameters.AddWithValue("@rightBound", to);

            try
            {
                return (int)cmd.ExecuteScalar();
            }
            finally
            {
                connectionSource.Close(conn);
            }
        }

        /// <summary>
        /// Lists every revision timestamp of the project in the order the database returns them, as
        /// the query has no ORDER BY; an unknown project yields an empty array.
        /// </summary>
        public DateTime[] AvailableRevisions(Guid projectId)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = SELECT_REVISIONS;
            cmd.Parameters.AddWithValue("@id", projectId);

            try
            {
                DbDataReader resultSet = cmd.ExecuteReader();
                try
                {
                    List<DateTime> result = new List<DateTime>();
                    while (resultSet.Read())
                    {
                        result.Add(resultSet.GetDateTime(0));
                    }
                    return result.ToArray();
                }
                finally
                {
                    resultSet.Close();
                }
            }
            finally
            {
                connectionSource.Close(conn);
            }
        }

        /// <summary>
        /// Same as the one-argument overload but limited to [from, to], both ends included, with
        /// the bounds sent as given.
        /// </summary>
        public DateTime[] AvailableRevisions(Guid projectId, DateTime from, DateTime to)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = SELECT_REVISIONS_BETWEEN;
            cmd.Parameters.AddWithValue("@id", projectId);
            cmd.Parameters.AddWithValue("@leftBound", from);
            cmd.Parameters.AddWithValue("@rightBound", to);

            try
            {
                DbDataReader resultSet = cmd.ExecuteReader();
                try
                {
                    List<DateTime> result = new List<DateTime>();
                    while (resultSet.Read())
                    {
                        result.Add(resultSet.GetDateTime(0));
                    }
                    return result.ToArray();
                }
                finally
                {
                    resultSet.Close();
                }
            }
            finally
            {
                connectionSource.Close(conn);
            }
        }

        /// <summary>
        /// SqlException number 2627 is mapped to DuplicateKeyException and any other SqlException
        /// is rethrown with its stack trace. Because the timestamp is cut to whole seconds first,
        /// calls at 10:15:30.2 and 10:15:30.9 both insert 10:15:30, and the second one hits this
        /// path.
        /// </summary>
        public void CreateRevision(Guid projectId, DateTime timestamp)
        {
            try
            {
                ExecuteNonQuery(INSERT_REVISION, projectId, timestamp);
            }
            catch (SqlException e)
            {
                if (2627 == e.Number)
                {
                    throw new DuplicateKeyException("There is a revision already created at " + timestamp.ToShortTimeString() + " for the project " + projectId, e);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The argument is truncated as on insert, so the same DateTime passed to CreateRevision
        /// finds its row; a missing row is not an error.
        /// </summary>
        public void RemoveRevision(Guid projectId, DateTime timestamp)
        {
            ExecuteNonQuery(REMOVE_REVISION, projectId, timestamp);
        }

        /// <summary>
        /// Both bounds are truncated before the delete, so a right bound of 10:15:30.9 becomes
        /// 10:15:30 and still includes a row stored at 10:15:30.
        /// </summary>
        public void RemoveRevisionsBetween(Guid projectId, DateTime leftBound, DateTime rightBound)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = REMOVE_REVISIONS_BETWEEN;
            cmd.Parameters.AddWithValue("@id", projectId);
            leftBound = TimeCorrection(leftBound);
            rightBound = TimeCorrection(rightBound);
            
            cmd.Parameters.AddWithValue("@leftBound", leftBound);
            cmd.Parameters.AddWithValue("@rightBound", rightBound);
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                connectionSource.Close(conn);
            }
        }

        private void ExecuteNonQuery(String query, Guid projectId, DateTime timestamp)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = query;
            cmd.Parameters.AddWithValue("@id", projectId);

            timestamp = TimeCorrection(timestamp);
            cmd.Parameters.AddWithValue("@timestamp", timestamp);
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                connectionSource.Close(conn);
            }
        }

        /// <summary>
        /// Drops everything below one second, so 10:15:30.750 becomes 10:15:30.000; the rebuilt
        /// value has DateTimeKind.Unspecified whatever the input kind was.
        /// </summary>
        public DateTime TimeCorrection(DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
        }

        /// <summary>
        /// MAX over no rows still returns one row holding NULL, which is why the IsDBNull check
        /// raises RecordNotFoundException; the throw after the try blocks covers a reader that
        /// yields no row at all.
        /// </summary>
        public DateTime LastRevision(Guid projectId)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = SELECT_LAST_REVISIONS;
            cmd.Parameters.AddWithValue("@id", projectId);

            try
            {
                DbDataReader resultSet = cmd.ExecuteReader();
                try
                {
                    if (resultSet.Read())
                    {
                        if (!resultSet.IsDBNull(0))
                            return resultSet.GetDateTime(0);
                        else
                            throw new RecordNotFoundException("There is no revisions for the given project");
                    }
                }
                finally
                {
                    resultSet.Close();
                }
            }
            finally
            {
                connectionSource.Close(conn);
            }

            throw new RecordNotFoundException("There is no revisions for the given project");
        }  
    }
}
