using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Data.SqlClient;
using System.Data;
using log4net;
using Spring.Threading;

namespace Selledor.Baseline.DAO
{
    /// <summary>
    /// Tries a list of connection strings in order and remembers the index of the last one that
    /// opened, so later calls try that one first.
    /// </summary>
    public class SqlMultiStringConnectionSource : IConnectionSource
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(SqlMultiStringConnectionSource));

        private List<string> connectionStringList;

        /// <summary>
        /// -1 means no string has connected yet, so the next call scans the whole list.
        /// </summary>
        private int lastWorkingString = -1;

        /// <summary>
        /// Gets or sets the strings that is used to create an open a connection
        /// with the SQL Server database
        /// </summary>
        public List<string> ConnectionStringList
        {
            get
            {
                return connectionStringList;
            }
            set
            {
                connectionStringList = value;
            }
        }

        /// <summary>
        /// Searches for an active sql server testing each connection string 
        /// until a sucssesful conecction occour
        /// </summary>
        private IDbConnection RunConnectionSecuence()
        {
            logger.Debug("Starting connection secuence.");
            int index = 0;
            // An empty list skips the loop and goes straight to the exception; a null list throws
            // here.
            int max = connectionStringList.Count;
            IDbConnection conn = null;
            String connString;
            for (index = 0; index < max; index++ )
            {
                connString = connectionStringList[index];
                try
                {
                    conn = ConectWithString(connString);
                    // Recorded only after Open succeeds, so a failing string is never remembered.
                    lastWorkingString = index;
                    return conn;
                }
                catch(Exception ex)
                {
                    logger.Debug("Connection string number " + index + " fails with a exception.", ex);
                    // Every exception is swallowed so the next string is tried; the cause is only
                    // logged at debug level.
                    continue;
                }
            }
            logger.Error("All the possible connection string has fail. The sistem startup process will be interrupted.");
            // Reached only when every string failed; earlier failures are visible only in the
            // debug log.
            throw new BaselineException("Impossible to connecto to the database");
        }

        /// <summary>
        /// Try to connect using the given connection string
        /// </summary>
        /// <param name="connectionString">Connection String</param>
        /// <returns>The connection established</returns>
        private IDbConnection ConectWithString(String connectionString)
        {
            logger.Debug("Trying to connect.");
            IDbConnection conn = new SqlConnection(connectionString);
            conn.Open();
            logger.Info("SQL connecctoin sucsesfully established.");   
            return conn;
        }

        /// <summary>
        /// Creates a new open connection to the database
        /// </summary>
        /// <returns>A new SqlConnection object</returns>
        public IDbConnection NewConnection()
        {
            // Example: with strings [A, B] where A is down, the first call fails on A, opens B and
            // stores 1; later calls try B directly.
            if (lastWorkingString == -1)
            {
                return RunConnectionSecuence();
            }
            else
            {
                try
                {
                    logger.Debug("Reusing the last working connection string.");
                    return ConectWithString(connectionStringList[lastWorkingString]);
                }
                catch
                {
                    logger.Debug("The last connection string appears to be non working. Trying with the complete list.");
                    // If the remembered string fails, the whole list is scanned from index 0
                    // again, including the string that just failed.
                    return RunConnectionSecuence();
                }
            }
        }

        /// <summary>
        /// Closes the connection
        /// </summary>
        /// <param name="connection">The open connection to close</param>
        public void Close(IDbConnection connection)
        {
            connection.Close();
        }
    }
}
