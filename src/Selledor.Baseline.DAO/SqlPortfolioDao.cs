/*
 * Reads and writes portfolio revisions in SQL Server, mostly through stored procedures, and also
 * provides related lookups such as the ids of unfinished projects. Each method takes a connection
 * from the injected ConnectionSource and returns it to that source when done. Saving serializes
 * the portfolio to XML, stores it with its timestamp and then points the current-revision record
 * at it. Reading a revision rebuilds the document from the procedure's first result set plus item
 * fragments carried in later result sets, then deserializes the combined XML into a
 * PortfolioSchema.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selledor.Baseline.Portfolio;
using System.Data.SqlClient;
using System.Xml;
using Selledor.Util;
using System.Data;

namespace Selledor.Baseline.DAO {
    public class SqlPortfolioDao : IPortfolioDao, IConnectionUser {

        /// <summary>
        /// With no WHERE clause this updates every row of CurrentPortfolioRevision, so the table
        /// serves as a single current-revision pointer as long as it holds one row.
        /// </summary>
        private string updatePortfolioRevision = "UPDATE CurrentPortfolioRevision SET IdCurrentRevision = @IdCurrentRevision";

        private string deletePortfolioEntry = "DELETE FROM PortfolioRepository WHERE Id = @Id";

        /// <summary>
        /// finished = 0 selects the projects whose finished flag is false.
        /// </summary>
        private string selectActiveProjectsGuids = "SELECT IdProject FROM project WHERE finished = 0";

        private string selectPortfolioRepositoryCount = "SELECT COUNT(*) FROM PortfolioRepository";

        private IConnectionSource connectionSource;

        public IConnectionSource ConnectionSource {
            get {
                return connectionSource;
            }
            set {
                connectionSource = value;
            }
        }

        /// <summary>
        /// The connection is returned to the connection source when done. COUNT(*) returns an int,
        /// which the cast relies on.
        /// </summary>
        public bool IsPortfolioRepositoryEmpty() {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectPortfolioRepositoryCount, connection);

            try {
                return ((int)command.ExecuteScalar() == 0);
            } finally {
                connectionSource.Close(connection);
            }
        }

        /// <summary>
        /// ExecuteScalar gives null when the procedure returns no rows, which becomes
        /// RecordNotFoundException; otherwise the first column of the first row is unboxed as a
        /// Guid.
        /// </summary>
        public Guid GetPortfolioId() {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand("SELECT_PORTFOLIO_ID", connection);
            command.CommandType = System.Data.CommandType.StoredProcedure;


            try {
                object id = command.ExecuteScalar();

                if (id == null) {
                    throw new RecordNotFoundException();
                }

                return (Guid)id;
            } finally {
                connectionSource.Close(connection);
            }
        }

        /// <summary>
        /// Runs two statements on one connection: SAVE_PORTFOLIO stores the serialized document
        /// under the schema's id with the timestamp, and only after that call returns is the
        /// current-revision pointer moved to the same id.
        /// </summary>
        public void SavePortfolio(PortfolioSchema portfolio, DateTime timestamp) {

            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand("SAVE_PORTFOLIO", connection);
            command.CommandType = System.Data.CommandType.StoredProcedure;
            command.Parameters.Add("@Id", SqlDbType.UniqueIdentifier);
            command.Parameters.Add("@Timestamp", SqlDbType.DateTime);
            command.Parameters.Add("@XmlDoc", SqlDbType.Xml);

            // IdSchema is a string parsed by the Guid constructor, so a value not in Guid format
            // throws FormatException before any database call.
            Guid portfolioId = new Guid(portfolio.IdSchema);

            command.Parameters["@Id"].Value = portfolioId;
            command.Parameters["@Timestamp"].Value = timestamp;
            command.Parameters["@XmlDoc"].Value = Serialization.SerializeToString(portfolio, Encoding.Unicode);

            command.ExecuteNonQuery();

            SqlCommand updateCommand = new SqlCommand(updatePortfolioRevision, connection);
            updateCommand.Parameters.Add("@IdCurrentRevision", System.Data.SqlDbType.UniqueIdentifier);
            updateCommand.Parameters["@IdCurrentRevision"].Value = portfolioId;
            updateCommand.ExecuteNonQuery();

            connectionSource.Close(connection);
        }
        /// <summary>
        /// Reads the revision that SELECT_PORTFOLIO_FAST returns when called with no arguments; an
        /// empty first result returns the type's default value instead of throwing.
        /// </summary>
        public PortfolioRepositoryEntry GetPortfolioCurrentRevision() {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand("SELECT_PORTFOLIO_FAST", connection);
            command.CommandType = System.Data.CommandType.StoredProcedure;
            
            SqlDataReader resultSet = command.ExecuteReader();

            try {
                if (!resultSet.Read()) {
                    return default(PortfolioRepositoryEntry);
                }
                return ReadPortfolioFromResultSet(resultSet);
            } finally {
                resultSet.Close();
                connectionSource.Close(connection);
            }
        }

        public PortfolioRepositoryEntry GetPortfolioRevisionAtTimestamp(DateTime timestamp) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand("SELECT_PORTFOLIO_FAST", connection);
            command.CommandType = System.Data.CommandType.StoredProcedure;
            command.Parameters.Add("@timestamp", System.Data.SqlDbType.DateTime);
            command.Parameters["@timestamp"].Value = timestamp;
            
            SqlDataReader resultSet = command.ExecuteReader();

            try {
                if (!resultSet.Read()) {
                    return default(PortfolioRepositoryEntry);
                }
                return ReadPortfolioFromResultSet(resultSet);
            } finally {
                resultSet.Close();
                connectionSource.Close(connection);
            }
        }

        /// <summary>
        /// Reads the earliest repository timestamp from a view; both an empty result and a NULL
        /// value raise RecordNotFoundException.
        /// </summary>
        public DateTime GetPortfolioEarliestRepositoryEntry() {
            DateTime timestamp = new DateTime();

            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand("select * from portfolio_earliest_repository_entry", connection);

            SqlDataReader resultSet = command.ExecuteReader();
            try {
                if (!resultSet.Read()) {
                    throw new RecordNotFoundException("There is no repository entries for the Portfolio.");
                }
                if (resultSet.IsDBNull(0)) {
                    throw new RecordNotFoundException("There is no repository entries for the Portfolio.");
                }
                timestamp = resultSet.GetDateTime(0);
            } finally {
                resultSet.Close();
                connectionSource.Close(connection);
            }
            return timestamp;
        }
            
        /// <summary>
        /// Deletes one repository entry by id; an unknown id deletes nothing and raises no error.
        /// </summary>
        public void DeletePortfolioRevision(Guid idPortfolioRespositoryEntry) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(deletePortfolioEntry, connection);
            command.Parameters.Add("@Id", SqlDbType.UniqueIdentifier);
            command.Parameters["@Id"].Value = idPortfolioRespositoryEntry;
            command.ExecuteNonQuery();

            connectionSource.Close(connection);
        }
       
        /// <summary>
        /// The nested try blocks close the reader before the connection, and still close the
        /// connection if ExecuteReader itself throws.
        /// </summary>
        public List<Guid> GetCurrentProjectsIds() {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectActiveProjectsGuids, connection);

            List<Guid> projectsIds = new List<Guid>();
            try {
                SqlDataReader resultSet = command.ExecuteReader();

                try {
                    while (resultSet.Read()) {
                        projectsIds.Add(resultSet.GetGuid(0));
                    }
                } finally {
                    resultSet.Close();
                }
            } finally {
                connectionSource.Close(connection);
            }

            return projectsIds;
        }

        /// <summary>
        /// Collects the first column of every row as a timestamp, in the order the procedure
        /// returns them.
        /// </summary>
        public List<DateTime> GetPortfolioDocumentRevisions(Guid portfolioId) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand("SELECT_ENTITY_FILE_REVISIONS", connection);
            command.CommandType = System.Data.CommandType.StoredProcedure;
            command.Parameters.Add("@entityId", System.Data.SqlDbType.UniqueIdentifier);
            command.Parameters["@entityId"].Value = portfolioId;

            SqlDataReader resultSet = command.ExecuteReader();
            List<DateTime> timestamps = new List<DateTime>();
            
            try {
                while(resultSet.Read()){
                    timestamps.Add(resultSet.GetDateTime(0));
                }
            } finally {
                resultSet.Close();
                connectionSource.Close(connection);
            }


            return timestamps;
        }

        /// <summary>
        /// Expects the reader to sit on the first row of the first result set, where columns 0, 1
        /// and 2 hold the id, timestamp and document XML. These columns must be read before
        /// NextResult, which moves off the current row.
        /// </summary>
        private PortfolioRepositoryEntry ReadPortfolioFromResultSet(SqlDataReader resultSet) {
            PortfolioRepositoryEntry entry = default(PortfolioRepositoryEntry);
            
            entry.id = resultSet.GetGuid(0);
            entry.timestamp = resultSet.GetDateTime(1);


            string documentXml = resultSet.GetSqlXml(2).Value;

            SqlPortfolioItemXmlFragmentsBuilder builder = new SqlPortfolioItemXmlFragmentsBuilder();
            PortfolioXmlFragments xmlFragments = builder.BuildEmptyPortfolioItemXmlFragments();

            // Each later result set is passed to the builder, which adds its rows to the same
            // fragments object; if there are no later sets, the fragments stay as built, empty.
            while(resultSet.NextResult()){
                builder.FillPortfolioItemXmlFragmentsFromSqlDataReader(resultSet, xmlFragments);
            }
            

            // The fragments are merged into the base document before deserialization, so the
            // returned PortfolioSchema includes the items from every result set.
            documentXml = PortfolioXmlBuilder.BuildPortfolioXml(documentXml, xmlFragments);
            entry.portfolio = Serialization.DeserializeFromString<PortfolioSchema>(documentXml);

            return entry;
        }
    }
}
