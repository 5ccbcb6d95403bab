using System;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Data.SqlClient;
using System.Data;
using log4net;
using Spring.Threading;

namespace Selledor.Baseline.DAO
{
    /// <summary>
    /// Supplies connections from a single connection string; each NewConnection call opens a new
    /// connection that the caller must hand back to Close.
    /// </summary>
    public class SqlConnectionSource : IConnectionSource
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(SqlConnectionSource));

        private string connectionString;

        /// <summary>
        /// Gets or sets the string that is used to create an open a connection
        /// with the SQL Server database
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return connectionString;
            }
            set
            {
                connectionString = value;
                // Only the fact that the value was set is logged, not the string itself.
                logger.Info("Database Connection String set.");
            }
        }

        /// <summary>
        /// Creates a new open connection to the database
        /// </summary>
        /// <returns>A new SqlConnection object</returns>
        public IDbConnection NewConnection()
        {
            // Open throws if the string is null, malformed or the server cannot be reached; no
            // connection is returned in that case.
            IDbConnection conn = new SqlConnection(connectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Closes the connection
        /// </summary>
        /// <param name="connection">The open connection to close</param>
        public void Close(IDbConnection connection)
        {
            connection.Close();
        }

        public SqlConnectionSource()
        {
        }

        /// <summary>
        /// Goes through the property so the assignment is logged.
        /// </summary>
        public SqlConnectionSource(String connectionString) 
        {
            ConnectionString = connectionString;
        }
    }
}
