/*
 * Returns lists of strings from two stored procedures, one for active users and one for the users
 * under a given user. The short overloads fill in the defaults, a null project and includeBbs
 * true, and pass on to the full overloads. Those declare the parameters, send a missing project as
 * NULL and read column 0 of every row through ReadStringArrayResult. Each call takes its own
 * connection from connectionSource and returns it through Close in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using log4net;
using System.Data.Common;
using System.Security.Principal;
using Selledor.Baseline.Server.Common;

namespace Selledor.Baseline.DAO
{
    public class SqlUserDao :IUserDao, IConnectionUser
    {
        /// <summary>
        /// Stored procedure names; both commands set CommandType.StoredProcedure, so these are sent
        /// as procedure calls.
        /// </summary>
        private const string SELECT_ALL_ACTIVE_USERS = "SELECT_ALL_ACTIVE_USERS";
        private const string SELECT_USERS_UNDER_USER = "SELECT_USERS_UNDER_USER";
        private const string P_INCLUDE_BBS = "@includeBbs";
        private const string P_PROJECT = "@project";
        private const string P_USER_SID = "@userSid";

        /// <summary>
        /// Database connection implementation
        /// </summary>
        private IConnectionSource connectionSource;

        public SqlUserDao()
        {
        }
        public SqlUserDao(IConnectionSource connectionSource){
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

        /// <summary>
        /// Defaults: no project filter, sent as NULL, and includeBbs true.
        /// </summary>
        public string[] GetActiveUsers()
        {
            return GetActiveUsers(null, true);
        }

        public string[] GetActiveUsers(bool includeBbs)
        {
            return GetActiveUsers(null, includeBbs);
        }
        
        /// <summary>
        /// The Guid converts to Guid? here, so the project filter is always sent as a value.
        /// </summary>
        public string[] GetActiveUsers(Guid projectId)
        {
            return GetActiveUsers(projectId, true);
        }
        /// <summary>
        /// A null projectId is sent as DBNull.Value; the cast to object lets the two branches of
        /// the conditional share one type.
        /// </summary>
        public string[] GetActiveUsers(Guid? projectId, bool includeBbs)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = new SqlCommand(SELECT_ALL_ACTIVE_USERS, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter(P_INCLUDE_BBS, SqlDbType.Bit));
            cmd.Parameters.Add(new SqlParameter(P_PROJECT, SqlDbType.UniqueIdentifier));

            cmd.Parameters[P_INCLUDE_BBS].Value = includeBbs;
            cmd.Parameters[P_PROJECT].Value = (projectId!=null)?(Guid)projectId:(object)DBNull.Value;

            try
            {
                DbDataReader resultSet = cmd.ExecuteReader();
                try
                {
                    return ReadStringArrayResult(resultSet);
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
        /// Same defaults as GetActiveUsers: NULL project and includeBbs true.
        /// </summary>
        public string[] GetUsersUnderUser(string userSid)
        {
            return GetUsersUnderUser(userSid, null, true);
        }

        public string[] GetUsersUnderUser(string userSid, bool includeBbs)
        {
            return GetUsersUnderUser(userSid, null, includeBbs);
        }

        public string[] GetUsersUnderUser(string userSid, Guid projectId)
        {
            return GetUsersUnderUser(userSid, projectId, true);
        }
        
        public string[] GetUsersUnderUser(string userSid, Guid? projectId, bool includeBbs)
        {
            SqlConnection conn = (SqlConnection)connectionSource.NewConnection();
            SqlCommand cmd = new SqlCommand(SELECT_USERS_UNDER_USER, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter(P_USER_SID, SqlDbType.VarChar));
            cmd.Parameters.Add(new SqlParameter(P_INCLUDE_BBS, SqlDbType.Bit));
            cmd.Parameters.Add(new SqlParameter(P_PROJECT, SqlDbType.UniqueIdentifier));

            cmd.Parameters[P_USER_SID].Value = userSid;
            cmd.Parameters[P_INCLUDE_BBS].Value = includeBbs;
            cmd.Parameters[P_PROJECT].Value = (projectId != null) ? (Guid)projectId : (object)DBNull.Value;

            try
            {
                DbDataReader resultSet = cmd.ExecuteReader();
                try
                {
                    return ReadStringArrayResult(resultSet);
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
        /// Loads a DbDataReader objects with the result of the query in a String array.
        /// </summary>
        /// <param name="resultSet">the dsta source logical pointer</param>
        /// <returns>a string array with the result</returns>
        private String[] ReadStringArrayResult(DbDataReader resultSet)
        {
            // Reads only column 0 of each row; a NULL there makes GetString throw. No rows yield
            // an empty array.
            List<String> ret = new List<String>();
            while (resultSet.Read())
            {
                ret.Add(resultSet.GetString(0));
            }
            return ret.ToArray();
        }
    }
}
