/*
 * Keeps portfolio locks as rows in a PortfolioLocking table, each pairing a portfolio id with a
 * user's security identifier in string form. Locks are added and removed per portfolio-and-user
 * pair, queried per portfolio with or without a user filter, and listed all at once keyed by
 * portfolio id. Each call opens a connection from the injected ConnectionSource and closes it
 * through that source before returning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using log4net;

namespace Selledor.Baseline.DAO {
    public class SqlPortfolioLockDAO : IPortfolioLockDao, IConnectionUser {
        private static readonly ILog logger = LogManager.GetLogger(typeof(SqlLockDao));

        /// <summary>
        /// The SID is stored in the string form from ToString, the same form that GetLockOwner and
        /// Locks parse back with the SecurityIdentifier constructor.
        /// </summary>
        private const string ADD_LOCK = "INSERT INTO PortfolioLocking (IdPortfolio, UserSid) VALUES (@IdPortfolio, @UserSid)";

        private const string REMOVE_LOCK = "DELETE FROM PortfolioLocking WHERE IdPortfolio = @IdPortfolio AND UserSid = @UserSid";

        private const string SELECT_LOCK = "SELECT IdPortfolio, UserSid FROM PortfolioLocking WHERE IdPortfolio = @IdPortfolio";
        
        private const string SELECT_ALL_LOCKS = "SELECT IdPortfolio, UserSid FROM PortfolioLocking";

        private IConnectionSource connectionSource;

        public IConnectionSource ConnectionSource {
            get { return this.connectionSource; }
            set { this.connectionSource = value; }
        }

        /// <summary>
        /// The connection is returned to the connection source when done. Whether a second lock on
        /// the same portfolio is rejected depends on the table's constraints.
        /// </summary>
        public void AddLock(Guid portfolio, SecurityIdentifier user) {
            logger.Debug("Adding portfolio lock to the database: portfolio=" + portfolio + ", user=" + user);

            SqlConnection connection = (SqlConnection)this.connectionSource.NewConnection();
            SqlCommand command = connection.CreateCommand();
            // Query
            command.CommandText = ADD_LOCK;
            // Parameters
            command.Parameters.Add("@IdPortfolio", System.Data.SqlDbType.UniqueIdentifier);
            command.Parameters.Add("@UserSid", System.Data.SqlDbType.VarChar);
            // Values
            command.Parameters["@IdPortfolio"].Value = portfolio;
            command.Parameters["@UserSid"].Value = user.ToString();

            try {
                command.ExecuteNonQuery();
            } finally {
                this.connectionSource.Close(connection);
            }
        }

        /// <summary>
        /// Deletes only a row that matches both portfolio and user, so a call from a user who does
        /// not hold the lock removes nothing and raises no error.
        /// </summary>
        public void RemoveLock(Guid portfolio, SecurityIdentifier user) {
            logger.Debug("Removing lock from the database: portfolio=" + portfolio + ", user=" + user);

            SqlConnection connection = (SqlConnection)this.connectionSource.NewConnection();
            SqlCommand command = connection.CreateCommand();
            // Query
            command.CommandText = REMOVE_LOCK;
            // Parameters
            command.Parameters.Add("@IdPortfolio", System.Data.SqlDbType.UniqueIdentifier);
            command.Parameters.Add("@UserSid", System.Data.SqlDbType.VarChar);
            // Values
            command.Parameters["@IdPortfolio"].Value = portfolio;
            command.Parameters["@UserSid"].Value = user.ToString();

            try {
                command.ExecuteNonQuery();
            } finally {
                this.connectionSource.Close(connection);
            }
        }

        /// <summary>
        /// Passing null skips the user filter, so a lock held by any user counts.
        /// </summary>
        public bool IsLocked(Guid portfolio) {
            return this.IsLockedBy(portfolio, null);
        }

        public bool IsLockedBy(Guid portfolio, SecurityIdentifier user) {
            // Try to obtain the session from the database
            SqlConnection connection = (SqlConnection)this.connectionSource.NewConnection();
            SqlCommand command = connection.CreateCommand();
            // Query
            command.CommandText = SELECT_LOCK;
            // Parameters
            command.Parameters.Add("@IdPortfolio", System.Data.SqlDbType.UniqueIdentifier); 
            // Values
            command.Parameters["@IdPortfolio"].Value = portfolio;
            // If an User is provided, we filter by it
            if (null != user) {
                // The leading space keeps the appended condition from running into the base
                // query's last token.
                command.CommandText += " AND UserSid = @UserSid";
                command.Parameters.Add("@UserSid", System.Data.SqlDbType.VarChar);
                command.Parameters["@UserSid"].Value = user.ToString();
            }

            // Get the result Reader
            SqlDataReader resultReader = command.ExecuteReader();

            // HasRows answers without reading any row, which is all a yes-or-no check needs.
            bool isLocked = resultReader.HasRows;

            resultReader.Close();

            // Close the DB session
            this.connectionSource.Close(connection);
            
            return isLocked;
        }

        /// <summary>
        /// Returns the user from the first lock row for the portfolio; if there is no row,
        /// ElementDoesntExistException is thrown and the finally still closes the reader and
        /// connection.
        /// </summary>
        public SecurityIdentifier GetLockOwner(Guid portfolio) {
            // Try to obtain the session from the database
            SqlConnection connection = (SqlConnection)this.connectionSource.NewConnection();
            SqlCommand command = connection.CreateCommand();
            // Query
            command.CommandText = SELECT_LOCK;
            // Parameters
            command.Parameters.Add("@IdPortfolio", System.Data.SqlDbType.UniqueIdentifier);
            // Values
            command.Parameters["@IdPortfolio"].Value = portfolio;

            // Execute the query
            SqlDataReader resultReader = command.ExecuteReader();
            SecurityIdentifier owner = null;
            try {
                // Check if the portfolio provided is already locked
                if (!resultReader.Read()) {
                    throw new ElementDoesntExistException();
                }
                owner = new SecurityIdentifier((string)resultReader["UserSid"]);
            } finally {
                resultReader.Close();

                // Close the DB session
                this.connectionSource.Close(connection);
            }
            return owner;
        }

        /// <summary>
        /// Builds a map from each locked portfolio's id string to its lock details, in the order
        /// the rows are read.
        /// </summary>
        public Dictionary<string, PortfolioLockInfo> Locks() {
            // Try to obtain the session from the database
            SqlConnection connection = (SqlConnection)this.connectionSource.NewConnection();
            SqlCommand command = connection.CreateCommand();
            // Query
            command.CommandText = SELECT_ALL_LOCKS;

            // Execute the query
            SqlDataReader resultReader = command.ExecuteReader();

            Dictionary<string, PortfolioLockInfo> lockList = new Dictionary<string, PortfolioLockInfo>();
            try {
                while(resultReader.Read()) {
                    PortfolioLockInfo lockInfo = new PortfolioLockInfo();
                    lockInfo.portfolio = resultReader.GetGuid(0);
                    lockInfo.user = new SecurityIdentifier(resultReader.GetString(1));
                    // Keys are portfolio ids, so this relies on one row per portfolio:
                    // Dictionary.Add throws ArgumentException if a portfolio appears twice, and
                    // the whole call then fails.
                    lockList.Add(lockInfo.portfolio.ToString(), lockInfo);
                }
            } finally {
                resultReader.Close();

                // Close the DB session
                this.connectionSource.Close(connection);
            }
           
            return lockList;
        }
    }
}
