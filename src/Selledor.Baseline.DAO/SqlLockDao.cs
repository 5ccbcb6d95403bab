/*
 * Stores, deletes and reads lock rows for projects and their summaries in SQL Server. Each public
 * call takes a connection from the injected IConnectionSource, runs one parameterized statement
 * and hands the connection back through Close in a finally block, so the source decides whether it
 * is really closed. A project-wide lock is a row whose IdSummary equals IdProject with IsGlobal
 * set, and the same pairing is used to remove it. Both LockLisk overloads map rows to LockInfo
 * through GetLockInfoList, which reads columns by position. ConnectionSource must be set before
 * any method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using Selledor.Baseline.Locking.Common;
using log4net;
using System.Security.Principal;
using System.Data.SqlClient;
using System.Data;

namespace Selledor.Baseline.DAO
{
    public class SqlLockDao : ILockDao, IConnectionUser
    {

        private const string SAVE_LOCK = "INSERT INTO locking (IdProject, IdSummary, IsGlobal, UserSid) VALUES (@IdProject, @IdSummary, @IsGlobal, @UserSid)";
        private const string REMOVE_LOCK = "DELETE FROM locking WHERE IdProject = @IdProject AND IdSummary = @IdSummary";
        /// <summary>
        /// Column order in SELECT_LOCK and SELECT_ALL_LOCKS matters: GetLockInfoList reads
        /// positions 0 to 4 as project, entity, global flag, user SID and date, and positions 5 and
        /// 6 only for SELECT_ALL_LOCKS.
        /// </summary>
        private const string SELECT_LOCK = "SELECT IdProject, IdSummary, IsGlobal, UserSid, LockDate FROM locking WHERE IdProject = @IdProject";
        private const string SELECT_ALL_LOCKS = "SELECT IdProject, LockedEntity, GlobalLock, LockingUser, LockDate, ProjectName, CreationDate FROM PROJECT_LOCKS";

        private static readonly ILog logger = LogManager.GetLogger(typeof(SqlLockDao));

        /// <summary>
        /// Has no default value and no constructor sets it; every method dereferences it, so it
        /// must be assigned through ConnectionSource first.
        /// </summary>
        private IConnectionSource connectionSource;

        public IConnectionSource ConnectionSource
        {
            get
            {
                return this.connectionSource;
            }
            set
            {
                this.connectionSource = value;
            }
        }

        /// <summary>
        /// Shared by both SaveLock overloads. The SID is stored in its string form, which is what
        /// GetLockInfoList later parses back with the SecurityIdentifier constructor.
        /// </summary>
        public void InternalSaveLock(Guid project, Guid summary, bool isGlobal, SecurityIdentifier user)
        {
            logger.Debug("Saving lock in database: project=" + project + ", summary=" + summary + ", isGlobal=" + isGlobal + ", user=" + user);


            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = SAVE_LOCK;

            cmd.Parameters.Add("@IdProject", SqlDbType.UniqueIdentifier);
            cmd.Parameters.Add("@IdSummary", SqlDbType.UniqueIdentifier);
            cmd.Parameters.Add("@IsGlobal", SqlDbType.Bit);
            cmd.Parameters.Add("@UserSid", SqlDbType.VarChar);

            cmd.Parameters["@IdProject"].Value = project;
            cmd.Parameters["@IdSummary"].Value = summary;
            cmd.Parameters["@IsGlobal"].Value = isGlobal;
            cmd.Parameters["@UserSid"].Value = user.ToString();

            try
            {
                // Only the execution sits in the try, so the connection is handed back through
                // connectionSource.Close whether the insert succeeds or throws.
                cmd.ExecuteNonQuery();
            }
            finally
            {
                connectionSource.Close(conn);
            }
        }

        /// <summary>
        /// Project-wide lock: the project id is written as both IdProject and IdSummary with
        /// IsGlobal true, so project G gives the row (G, G, 1, sid).
        /// </summary>
        public void SaveLock(Guid project, SecurityIdentifier user)
        {
            InternalSaveLock(project, project, true, user);
        }

        public void SaveLock(Guid project, Guid summary, SecurityIdentifier user)
        {
            InternalSaveLock(project, summary, false, user);
        }

        /// <summary>
        /// Removes only the project-wide lock row, by matching IdSummary to the project id as
        /// SaveLock(project, user) stored it; summary locks of the same project stay.
        /// </summary>
        public void RemoveLock(Guid project)
        {
            RemoveLock(project, project);
        }

        /// <summary>
        /// Deletes nothing and raises no error when no row matches, since the affected row count
        /// from ExecuteNonQuery is ignored.
        /// </summary>
        public void RemoveLock(Guid project, Guid summary)
        {
            logger.Debug("Removing lock in database: project=" + project + ", summary=" + summary);

            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = REMOVE_LOCK;

            cmd.Parameters.Add("@IdProject", SqlDbType.UniqueIdentifier);
            cmd.Parameters.Add("@IdSummary", SqlDbType.UniqueIdentifier);

            cmd.Parameters["@IdProject"].Value = project;
            cmd.Parameters["@IdSummary"].Value = summary;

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
        /// Reads the locking table for one project; passing false to GetLockInfoList means every
        /// returned entry is marked present and carries no project name or creation date.
        /// </summary>
        public LockInfo[] LockLisk(Guid project)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = SELECT_LOCK;
            cmd.Parameters.Add("@IdProject", SqlDbType.UniqueIdentifier);
            cmd.Parameters["@IdProject"].Value = project;

            try
            {
                DbDataReader resultSet = cmd.ExecuteReader();
                try
                {
                    // The list is turned into an array before the inner finally closes the reader,
                    // and the outer finally then hands the connection back.
                    return GetLockInfoList(resultSet, false).ToArray();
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
        /// Reads PROJECT_LOCKS, whose rows may hold NULL in position 1; GetLockInfoList then
        /// reports that project with isLockPresent false, while name and creation date are filled
        /// when present.
        /// </summary>
        public LockInfo[] LockLisk()
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = SELECT_ALL_LOCKS;

            try
            {
                DbDataReader resultSet = cmd.ExecuteReader();
                try
                {
                    return GetLockInfoList(resultSet, true).ToArray();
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
        /// Builds one LockInfo per row, reading by column index. A NULL in position 1 means the row
        /// has no lock, and the lock fields are left unassigned.
        /// </summary>
        private List<LockInfo> GetLockInfoList(DbDataReader resultSet, bool includeExtraInfo)
        {
            
            List<LockInfo> ret = new List<LockInfo>();
            while (resultSet.Read())
            {
                LockInfo lockInfo = new LockInfo();
                lockInfo.project = resultSet.GetGuid(0);  //0 = IdProject

                if (!resultSet.IsDBNull(1))
                {
                    lockInfo.entity = resultSet.GetGuid(1); //1 = IdSummary
                    lockInfo.isGlobal = resultSet.GetBoolean(2); //2 = IsGlobal
                    lockInfo.user = new SecurityIdentifier(resultSet.GetString(3)); //3 = UserSid
                    lockInfo.lockDate = resultSet.GetDateTime(4); //4 = LockDate
                    lockInfo.isLockPresent = true;
                }
                else
                {
                    lockInfo.isLockPresent = false;
                }

                // With includeExtraInfo false, the else branch sets isLockPresent to true whatever
                // the null check above set, so only the SELECT_ALL_LOCKS path can report a project
                // without a lock.
                if (includeExtraInfo)
                {
                    if (!resultSet.IsDBNull(5))
                    {
                        lockInfo.projectName = resultSet.GetString(5); //5 = ProjectName
                    }
                    else
                    {
                        lockInfo.projectName = null;
                    }

                    // A NULL creation date leaves projectCreationDate unassigned.
                    if (!resultSet.IsDBNull(6))
                    {
                        lockInfo.projectCreationDate = resultSet.GetDateTime(6); //6 = CreationDate
                    }
                }
                else
                {
                    lockInfo.isLockPresent = true;
                }

                ret.Add(lockInfo);
            }

            return ret;
        }
    }
}
