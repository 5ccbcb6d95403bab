/*
 * Reads task status rows and trackable projects through stored procedures. PrepareCommand builds a
 * SELECT_TASKS call with eleven parameters declared but not valued, and each ReadTaskStatus
 * overload then gives them values: one for a single task with every status flag set, the other
 * from a TaskStatusFilter through PrepareCommandParameters. Each row becomes a TaskStatusDaoEntry
 * holding the project id from column 0 and an XML string from column 1. Connections come from
 * connectionSource and go back through its Close in a finally block, after the reader is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using log4net;
using Selledor.Baseline.Tracking.Common;
using System.Data.Common;
using System.Security.Principal;

namespace Selledor.Baseline.DAO
{
    public class SqlTaskStatusDao : ITaskStatusDao, IConnectionUser
    {
        /// <summary>
        /// A stored procedure name, not SQL text; it runs only because callers set
        /// CommandType.StoredProcedure after PrepareCommand.
        /// </summary>
        private const string SELECT_TASKS = "SELECT_TASKS";
        /// <summary>
        /// Stored procedure parameters are bound by name, so these strings must match the
        /// procedure's own parameter names.
        /// </summary>
        private const string P_PRJ_ID = "@prjId";
        private const string P_USER_SID = "@userSid";
        private const string P_ST_FUTURE = "@stFuture";
        private const string P_ST_PENDING = "@stPending";
        private const string P_ST_IN_PROGRESS = "@stInProgress";
        private const string P_ST_FINISHED = "@stFinished";
        private const string P_ST_DELAYED = "@stDelayed";
        private const string P_ST_UNATTENDED = "@stUnattended";
        private const string P_SHOW_SUB_USERS = "@showSubUsers";
        private const string P_SUB_USER = "@subUser";
        private const string P_TASK_ID = "@taskId";

        /// <summary>
        /// Must be set, by constructor or property, before any read method, since each one
        /// dereferences it.
        /// </summary>
        private IConnectionSource connectionSource;

        public SqlTaskStatusDao()
        {

        }

        public SqlTaskStatusDao(IConnectionSource connectionSource)
        {
            this.connectionSource = connectionSource;
        }

        public IConnectionSource ConnectionSource
        {
            get
            {
                return connectionSource;
            }
            set
            {
                this.connectionSource = value;
            }
        }


        public TaskStatusDaoEntry ReadTaskStatus(Guid taskId, Guid projectId, SecurityIdentifier userSid)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();

            SqlCommand cmd = PrepareCommand(conn);
         
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters[P_PRJ_ID].Value = projectId;
            // The SID is sent in its string form; a null userSid throws here before the query
            // runs.
            cmd.Parameters[P_USER_SID].Value = userSid.ToString();
            //All Statuses
            cmd.Parameters[P_ST_FUTURE].Value = 1;
            cmd.Parameters[P_ST_PENDING].Value = 1;
            cmd.Parameters[P_ST_IN_PROGRESS].Value = 1;
            cmd.Parameters[P_ST_FINISHED].Value = 1;
            cmd.Parameters[P_ST_DELAYED].Value = 1;
            cmd.Parameters[P_ST_UNATTENDED].Value = 1;
            cmd.Parameters[P_SHOW_SUB_USERS].Value = 0;
            cmd.Parameters[P_SUB_USER].Value = DBNull.Value;
            cmd.Parameters[P_TASK_ID].Value = taskId;
            try
            {
                DbDataReader resultSet = cmd.ExecuteReader();
                try
                {
                    // Only the first row is used; any further rows are ignored.
                    if (resultSet.Read())
                    {
                        TaskStatusDaoEntry entry = new TaskStatusDaoEntry();
                        entry.ProjectId = resultSet.GetGuid(0);
                        entry.XmlDoc = resultSet.GetString(1);
                        return entry;
                    }
                    else
                    {
                        throw new NotRecordsFoundException();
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
        }


        public List<TaskStatusDaoEntry> ReadTaskStatus(TaskStatusFilter filter, SecurityIdentifier userSid)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();

            SqlCommand cmd = PrepareCommand(conn);
            
            cmd.CommandType = CommandType.StoredProcedure;

            // @userSid is the one parameter PrepareCommandParameters does not set, so it is
            // assigned here.
            cmd.Parameters[P_USER_SID].Value = userSid.ToString();
            
            PrepareCommandParameters(cmd, filter);

            // Created before the try so the filled list can be returned after the reader and
            // connection are closed.
            List<TaskStatusDaoEntry> ret = new List<TaskStatusDaoEntry>();
            try
            {
                DbDataReader resultSet = cmd.ExecuteReader();
                try
                {
                    while (resultSet.Read())
                    {
                        TaskStatusDaoEntry entry = new TaskStatusDaoEntry();
                        entry.ProjectId = resultSet.GetGuid(0);
                        entry.XmlDoc = resultSet.GetString(1);
                        ret.Add(entry);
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
            return ret;
        }


        /// <summary>
        /// Calls SELECT_TRACKEABLE_PROJECTS and reads columns by name; the direct casts mean a NULL
        /// Name or IdProject fails with an InvalidCastException, since the reader returns
        /// DBNull.Value.
        /// </summary>
        public ProjectInfo[] GetTrackeableProjects()
        {
            string cmdString = "SELECT_TRACKEABLE_PROJECTS";
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = new SqlCommand(cmdString, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            List<ProjectInfo> result = new List<ProjectInfo>();
            try
            {
                DbDataReader resultSet = cmd.ExecuteReader();
                try
                {
                    while (resultSet.Read())
                    {
                        ProjectInfo p = new ProjectInfo();
                        p.Name = (String)resultSet["Name"];
                        p.Id = (Guid)resultSet["IdProject"];
                        result.Add(p);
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
            return result.ToArray();
        }


        /// <summary>
        /// The select command must be prepared and the task id must be set in the parameter.
        /// </summary>
        /// <param name="conn">the connection in wich the command exceute</param>
        private SqlCommand PrepareCommand(SqlConnection conn)
        {
            // Parameters are declared with SQL types but no values; callers are responsible for
            // giving each one a value before the command executes.
            SqlCommand cmd = new SqlCommand(SELECT_TASKS, conn);

            // Parameters creation
            cmd.Parameters.Add(P_PRJ_ID, SqlDbType.UniqueIdentifier);
            cmd.Parameters.Add(P_USER_SID, SqlDbType.VarChar);
            cmd.Parameters.Add(P_ST_FUTURE, SqlDbType.Bit);
            cmd.Parameters.Add(P_ST_PENDING, SqlDbType.Bit);
            cmd.Parameters.Add(P_ST_IN_PROGRESS, SqlDbType.Bit);
            cmd.Parameters.Add(P_ST_FINISHED, SqlDbType.Bit);
            cmd.Parameters.Add(P_ST_DELAYED, SqlDbType.Bit);
            cmd.Parameters.Add(P_ST_UNATTENDED, SqlDbType.Bit);
            cmd.Parameters.Add(P_SHOW_SUB_USERS, SqlDbType.Bit);
            cmd.Parameters.Add(P_SUB_USER, SqlDbType.VarChar);
            cmd.Parameters.Add(P_TASK_ID, SqlDbType.UniqueIdentifier);
            
            return cmd;
        }

        /// <summary>
        /// Sets the paramaters values in the select command
        /// </summary>
        /// <param name="selectCmd"></param>
        /// <param name="filter"></param>
        private void PrepareCommandParameters(SqlCommand selectCmd, TaskStatusFilter filter)
        {

            // Project mode paramaters
            if (filter.ProjectMode == TaskStatusFilter.PrjMode.Single)
            {
                // In Single mode a missing ProjectId becomes NULL, the same value every other
                // project mode sends.
                selectCmd.Parameters[P_PRJ_ID].Value = (filter.ProjectId!=null)?(Guid)filter.ProjectId:(object)DBNull.Value;
            }
            else
            {
                selectCmd.Parameters[P_PRJ_ID].Value = DBNull.Value;
            }

            // Selected statuses paramaters
            selectCmd.Parameters[P_ST_FUTURE].Value = filter.ShowFuture;
            selectCmd.Parameters[P_ST_PENDING].Value = filter.ShowPending;
            selectCmd.Parameters[P_ST_IN_PROGRESS].Value = filter.ShowInProgress;
            selectCmd.Parameters[P_ST_FINISHED].Value = filter.ShowFinished;
            selectCmd.Parameters[P_ST_DELAYED].Value = filter.ShowDelayed;
            selectCmd.Parameters[P_ST_UNATTENDED].Value = filter.ShowUnattended;


            // Owner sends @showSubUsers 0 with no sub-user; Single sends 1 with the chosen SID, or
            // NULL if none is set, which then matches what All sends; All sends 1 with a NULL
            // sub-user.
            switch (filter.SubUserMode)
            {
                //None is selected
                case TaskStatusFilter.SUMode.Owner:
                    selectCmd.Parameters[P_SHOW_SUB_USERS].Value = 0;
                    selectCmd.Parameters[P_SUB_USER].Value = DBNull.Value;
                    break;
                //One user is selected
                case TaskStatusFilter.SUMode.Single:
                    selectCmd.Parameters[P_SHOW_SUB_USERS].Value = 1;
                    selectCmd.Parameters[P_SUB_USER].Value = (filter.SubUserSid != null) ? filter.SubUserSid.ToString() : (object)DBNull.Value;
                    break;
                //All users are selected
                case TaskStatusFilter.SUMode.All:
                    selectCmd.Parameters[P_SHOW_SUB_USERS].Value = 1;
                    selectCmd.Parameters[P_SUB_USER].Value = DBNull.Value;
                    break;
            }

            // Filtered reads never narrow to one task; only the single-task ReadTaskStatus
            // overload sets @taskId.
            selectCmd.Parameters[P_TASK_ID].Value = DBNull.Value;
        }
    }
}
