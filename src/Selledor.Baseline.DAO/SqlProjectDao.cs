/*
 * Stores projects in SQL Server, along with their history of schema snapshots, updates and diffs,
 * and their status, tracking and soft-delete flags. Each public method takes a new connection from
 * connectionSource, runs one parameterized command built from a query field, and closes the
 * connection in a finally block. Repository rows are written only through saveRepositoryEntry.
 * They are read back through readRepositoryEntry or readRepositoryEntryWithoutXmlDoc, which map
 * columns by ordinal and so depend on the exact SELECT lists. The ActiveSchema table points each
 * project at its current schema entry. ConnectionSource and TimeService must be set before any
 * call, and multi-step operations such as saveSchema and deleteProject run as separate commands
 * without a transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Selledor.Baseline.Server.Common;
using System.Security.Principal;

using Selledor.Util;

using Selledor.Baseline.Parsers;

namespace Selledor.Baseline.DAO
{
    public class SqlProjectDao : IProjectDao, IConnectionUser {
        #region Private Fields
        
        /// <summary>
        /// Read by getActiveSchemaId, which takes only the first returned row; the query has no
        /// ORDER BY.
        /// </summary>
        private string                  selectActiveSchemaQry = "SELECT idSchema FROM ActiveSchema WHERE IdProject = @idProject";     
        /// <summary>
        /// BETWEEN includes both ends, so entries stamped exactly at from or to are counted and
        /// returned.
        /// </summary>
        private string                  selectCountEntries = "SELECT count(*) as cant FROM Repository WHERE Timestamp BETWEEN @from AND @to AND IdProject = @idProject";		
        /// <summary>
        /// Its column order (Id, Timestamp, XmlDoc, isSchema, UpdateDiff, userSid) is the ordinal
        /// layout readRepositoryEntry expects, and GetSchema relies on XmlDoc being at ordinal 2.
        /// </summary>
        private string                  selectRepositoryEntry_IdEntry = "SELECT Id, Timestamp, XmlDoc, isSchema, UpdateDiff, userSid FROM Repository WHERE Id = @idEntry";
        /// <summary>
        /// Equality on timestamp with no ORDER BY, used by getEntry, which reads only the first
        /// matching row.
        /// </summary>
        private string                  selectRepositoryEntry_Project_Timestamp = "SELECT Id, Timestamp, XmlDoc, isSchema, UpdateDiff, userSid FROM Repository WHERE IdProject = @idProject AND timestamp = @timestamp";
        /// <summary>
        /// Has no project filter, so it returns entries of every project in ascending time order.
        /// </summary>
        private string                  selectRepositoryEntries_FromTo = "SELECT Id, Timestamp, XmlDoc, isSchema, UpdateDiff, userSid FROM Repository WHERE Timestamp BETWEEN @from AND @to ORDER BY Timestamp";
        /// <summary>
        /// Leaves out XmlDoc and UpdateDiff, which shifts isSchema to ordinal 2 and userSid to
        /// ordinal 3; only readRepositoryEntryWithoutXmlDoc reads these rows.
        /// </summary>
        private string                  selectRepositoryEntries_FromTo_WithoutSchemas = "SELECT Id, Timestamp, isSchema, userSid FROM Repository WHERE Timestamp BETWEEN @from AND @to ORDER BY Timestamp";
        /// <summary>
        /// The same full column list as the unfiltered range query, narrowed to one project.
        /// </summary>
        private string                  selectRepositoryEntries_FromTo_IdProject = "SELECT Id, Timestamp, XmlDoc, isSchema, UpdateDiff, userSid FROM Repository WHERE Timestamp BETWEEN @from AND @to AND IdProject = @idProject ORDER BY Timestamp"; 
        /// <summary>
        /// The light column list narrowed to one project, read by readRepositoryEntryWithoutXmlDoc.
        /// </summary>
        private string                  selectRepositoryEntries_FromTo_IdProject_WithoutSchemas = "SELECT Id, Timestamp, isSchema, userSid FROM Repository WHERE Timestamp BETWEEN @from AND @to AND IdProject = @idProject ORDER BY Timestamp";
        /// <summary>
        /// Counts matching project rows without a filter on the deleted flag, so ProjectExists
        /// still reports soft-deleted projects.
        /// </summary>
        private string                  selectExistProject = "SELECT count(*) as cant FROM project WHERE IdProject = @idProject";     
        /// <summary>
        /// Sorted newest first, so the first row read is the latest entry at or before the given
        /// time.
        /// </summary>
        private string                  selectRepositoryEntries_Project_From = "SELECT Id, Timestamp, XmlDoc, isSchema, UpdateDiff, userSid FROM Repository WHERE IdProject = @idProject AND timestamp <= @from ORDER BY timestamp DESC";
        /// <summary>
        /// Ordinals 0 to 6 are Planning, Executing, Finished, CreationDate, StartDate, FinishDate
        /// and Tracking. GetProjectStatus derives the status from ordinals 0 and 1 only, and
        /// GetTrackingStatus reads ordinal 6.
        /// </summary>
        private string                  selectProjectStatus = "SELECT Planning, Executing, Finished, CreationDate, StartDate, FinishDate, Tracking FROM project WHERE IdProject = @idProject";
        /// <summary>
        /// Read by ProjectMarkedAsDeleted as the soft-delete flag.
        /// </summary>
        private string                  selectProjectDeletedMark = "SELECT deleted FROM project WHERE IdProject = @idProject";

        /// <summary>
        /// Only Finished and CreationDate are set on insert. The other status flags and dates are
        /// left to their column defaults, and GetProjectStatus interprets them from there.
        /// </summary>
        private string                  saveProjectQry = "INSERT INTO Project (IdProject, Finished, CreationDate) VALUES (@idProject, @finished, @creationDate)";
        /// <summary>
        /// This INSERT has no column list, so the parameter order must match the physical column
        /// order of the Repository table.
        /// </summary>
        private string                  saveRespositoryEntryQry = "INSERT INTO Repository VALUES (@id, @idProject, @timestamp, @xmlDoc, @isSchema, @diff, @userSid)";
        /// <summary>
        /// Also has no column list, so the table's columns must be in the order project id, then
        /// schema id.
        /// </summary>
        private string                  saveActiveSchemaQry = "INSERT INTO ActiveSchema VALUES (@idProject, @idSchema)";
        /// <summary>
        /// Overwrites all three flags and all three dates together, so UpdateProjectStatus must
        /// supply every one of them, including the carried-over CreationDate. Tracking and deleted
        /// are left untouched.
        /// </summary>
        private string                  updateProyectStatus = "UPDATE Project SET Finished = @Finished, Planning = @Planning, Executing = @Executing, CreationDate = @CreationDate, StartDate = @StartDate, FinishDate = @FinishDate WHERE IdProject = @IdProject";
        /// <summary>
        /// Touches only Tracking, so status flags and dates keep their values.
        /// </summary>
        private string                  updateTrackingStatus = "UPDATE Project SET Tracking = @Tracking WHERE IdProject = @IdProject";
        /// <summary>
        /// Removes every ActiveSchema row of the project, whether there is one, several or none.
        /// </summary>
        private string                  deleteActiveSchemaQry = "DELETE FROM ActiveSchema WHERE IdProject = @idProject";	
        /// <summary>
        /// Deletes one repository row by its id; it does not change ActiveSchema.
        /// </summary>
        private string                  deleteRepositoryEntryQry = "DELETE FROM Repository WHERE Id = @idEntry";
        /// <summary>
        /// Deletes the whole history of one project, schemas and updates alike.
        /// </summary>
        private string                  deleteRepositoryEntriesForProjectQry = "DELETE FROM Repository WHERE IdProject = @idProject";
        /// <summary>
        /// The hard delete of the project row, run last by deleteProject after its child rows.
        /// </summary>
        private string                  deleteProjectQry = "DELETE FROM Project WHERE IdProject = @idProject";
        /// <summary>
        /// The soft delete: one parameterized statement serves both marking and unmarking.
        /// </summary>
        private string                  markProjectAsDeletedQry = "UPDATE project SET deleted = @deleted WHERE IdProject = @idProject";
        /// <summary>
        /// Supplies every connection this class uses, and is also asked to close each one, so both
        /// calls go through the same source.
        /// </summary>
        private IConnectionSource       connectionSource;
        /// <summary>
        /// The single clock for CreationDate, StartDate and FinishDate. Repository timestamps, by
        /// contrast, are passed in by callers.
        /// </summary>
        private ITimeService            timeService;
        #endregion
        #region Properties
        public ITimeService             TimeService  { set { timeService = value;} get {return timeService ;}}
        /// <summary>
        /// Settable from outside so that the connection source and the time service can be assigned
        /// after construction and before first use.
        /// </summary>
        public IConnectionSource        ConnectionSource { set {connectionSource = value;} get {return connectionSource;} }
        #endregion

        #region IProjectDao Members
            /// <summary>
            /// Inserts only the project row. No ActiveSchema row is created, so getProject throws
            /// NotSuchProjectException for this project until a schema is saved as active.
            /// </summary>
            public void saveProject(Guid idProject){
                

                    // The cast assumes the source hands out SqlConnection instances; the same
                    // pattern repeats in every method below.
                    SqlConnection           con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(saveProjectQry,con);	
                    
                    // Parameters are declared with explicit SQL types first, and the values are
                    // assigned afterwards by name.
                    command.Parameters.Add("@idProject", SqlDbType.UniqueIdentifier);	
                    command.Parameters.Add("@finished",SqlDbType.Bit);				
                    command.Parameters.Add("@creationDate",SqlDbType.DateTime);		
                    
                    command.Parameters["@idProject"].Value = idProject;			
                    command.Parameters["@finished"].Value = false;		
                    // The creation date comes from the server time service, not from the caller or
                    // the local clock.
                    command.Parameters["@creationDate"].Value = TimeService.GetServerTime();		
                    
                    try {
                        command.ExecuteNonQuery();
                    }
                    finally {
                        connectionSource.Close(con);
                    }

            }

            /// <summary>
            /// The order is: insert the repository entry, then replace the ActiveSchema row. The
            /// delete before the insert keeps at most one active schema row per project through
            /// this path.
            /// </summary>
            public void saveSchema(Guid idSchema, Guid idProject, DateTime timestamp, Selledor.Baseline.XMLEntities.Schema project, SecurityIdentifier userSid) {

                // The entry is inserted first, so the ActiveSchema row written next points at a
                // repository row that already exists.
                saveRepositoryEntry(idSchema,idProject,timestamp,project,null,null,userSid);
                // If saveActiveSchema fails after this delete, the project is left with no
                // ActiveSchema row and getProject throws NotSuchProjectException until a later
                // save succeeds.
                deleteActiveSchema(idProject);
                saveActiveSchema(idProject,idSchema);
            }

            /// <summary>
            /// Both branches store the schema through saveRepositoryEntry with no update and no
            /// diff, so the stored row always has isSchema true.
            /// </summary>
            public void saveSchema(Guid idSchema, Guid idProject, DateTime timestamp, Selledor.Baseline.XMLEntities.Schema schema, bool markAsActive, SecurityIdentifier userSid) {
                // When markAsActive is false, the schema is only stored in history and the
                // project's active schema stays unchanged.
                if (markAsActive == true) {                        
                        saveSchema(idSchema,idProject,timestamp,schema,userSid);
                }else{
                        saveRepositoryEntry(idSchema,idProject,timestamp,schema,null,null,userSid);
                }
            }

            /// <summary>
            /// The update is serialized to XML and stored with isSchema false. The timestamp comes
            /// from the caller, not from the time service.
            /// </summary>
            public void saveUpdate(Guid IdUpdate, Guid idProject, DateTime timestamp, Selledor.Baseline.XMLEntities.Update update, SecurityIdentifier userSid) {
                
                    saveRepositoryEntry(IdUpdate,idProject,timestamp,null,update,null,userSid);
                
            }
        
            /// <summary>
            /// Returns the entry the project's ActiveSchema row points to, not the most recent
            /// entry in the repository.
            /// </summary>
            public RepositoryEntry getProject(Guid IdProject){

                    // This placeholder is replaced by the value that readRepositoryEntry builds
                    // from the row.
                    RepositoryEntry         entry = new RepositoryEntry();
                    // Throws NotSuchProjectException when the project has no ActiveSchema row,
                    // before any repository query runs.
                    Guid                    activeSchemaId = getActiveSchemaId(IdProject);

                    // This is a second connection, opened only after getActiveSchemaId has closed
                    // its own.
                    SqlConnection       con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(selectRepositoryEntry_IdEntry,con);	

                    command.Parameters.Add("@idEntry",SqlDbType.UniqueIdentifier);
                    command.Parameters["@idEntry"].Value = activeSchemaId;

                    try {
                        SqlDataReader           resultSet = command.ExecuteReader();
                        try {
                            // The return value of Read is not checked. If the active schema id has
                            // no repository row, the column reads in readRepositoryEntry throw
                            // instead of yielding an empty entry.
                            resultSet.Read();
                            entry = readRepositoryEntry(resultSet);
                        }
                        finally {
                            resultSet.Close();
                        }
                    }
                    finally {
                        connectionSource.Close(con);
                    }
                
                return entry;
            }

        /// <summary>
        /// Returns the schema parsed straight from XmlDoc. It skips the adjustments
        /// readRepositoryEntry makes, so snapshot_timestamp, editable_subtree and read_only stay as
        /// stored.
        /// </summary>
        public Selledor.Baseline.XMLEntities.Schema GetSchema(Guid schemaId) {
            Selledor.Baseline.XMLEntities.Schema schema = null;
            SqlConnection con = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectRepositoryEntry_IdEntry, con);

            command.Parameters.Add("@idEntry", SqlDbType.UniqueIdentifier);
            command.Parameters["@idEntry"].Value = schemaId;

            try {
                SqlDataReader resultSet = command.ExecuteReader();
                try {
                    // As in getProject, an id with no row makes the GetSqlXml call below throw.
                    resultSet.Read();
                    // Ordinal 2 is XmlDoc in selectRepositoryEntry_IdEntry. The id is expected to name
                    // a schema entry, since the XML is parsed as a Schema.
                    SqlXml xmlDoc = resultSet.GetSqlXml(2);
                    schema = DAOHelper.CreateSchemaInstance(xmlDoc);
                }
                finally {
                    resultSet.Close();
                }
            }
            finally {
                connectionSource.Close(con);
            }

            return schema;
        }

            /// <summary>
            /// Counts the entries of one project within the inclusive range. For example, from
            /// equal to to counts only entries stamped exactly at that instant.
            /// </summary>
            public int CountRepositoryEntries(DateTime from, DateTime to, Guid projectId){
                    SqlConnection           con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(selectCountEntries,con);   

                    command.Parameters.Add("@from",SqlDbType.DateTime);
                    command.Parameters.Add("@to",SqlDbType.DateTime);
                    command.Parameters.Add("@idProject",SqlDbType.UniqueIdentifier);

                    command.Parameters["@from"].Value = from;
                    command.Parameters["@to"].Value = to;
                    command.Parameters["@idProject"].Value = projectId;

                    // The value is cast directly to int, which matches the result type of SQL
                    // count(*).
                    try {
                        // The count is returned from inside the try block, so the finally block
                        // still closes the connection after the scalar is read.
                        return (int)command.ExecuteScalar();
                    }
                    finally {
                        connectionSource.Close(con);
                    }
            }
            
            /// <summary>
            /// Returns fully parsed entries of all projects, oldest first. An empty range gives an
            /// empty list, not null.
            /// </summary>
            public IList<RepositoryEntry> getRepositoryContent(DateTime from, DateTime to){
                    IList<RepositoryEntry>  result;	
                    SqlConnection           con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(selectRepositoryEntries_FromTo,con);  	
                    
                    command.Parameters.Add("@from",SqlDbType.DateTime);
                    command.Parameters.Add("@to",SqlDbType.DateTime);
                    
                    command.Parameters["@from"].Value = from;
                    command.Parameters["@to"].Value = to;

                    try {
                        SqlDataReader           resultSet = command.ExecuteReader();            
                        try	{	
                            // All rows are materialized into the list while the reader is open,
                            // because the reader and then the connection are closed right after.
                            result = readRepositoryEntries(resultSet);
                        }
                        finally	{
                            resultSet.Close();
                        }
                    }
                    finally {
                        connectionSource.Close(con);
                    }
                
                return result;          
            }

            public IList<RepositoryEntry> getRepositoryContent(DateTime from, DateTime to, bool getXmlDoc) {
                // When the XML is requested, the call goes to the full overload. Otherwise XmlDoc
                // and UpdateDiff are never selected, so the returned entries carry only id,
                // timestamp, type and user.
                if (getXmlDoc) return getRepositoryContent(from, to);

                IList<RepositoryEntry> result;
                SqlConnection con = (SqlConnection)connectionSource.NewConnection();
                // The query omits XmlDoc, so each row is far cheaper to read and nothing is
                // deserialized.
                SqlCommand command = new SqlCommand(selectRepositoryEntries_FromTo_WithoutSchemas, con);

                command.Parameters.Add("@from", SqlDbType.DateTime);
                command.Parameters.Add("@to", SqlDbType.DateTime);

                command.Parameters["@from"].Value = from;
                command.Parameters["@to"].Value = to;

                try {
                    SqlDataReader resultSet = command.ExecuteReader();
                    try {
                        // Must use the reader that matches the shorter column list;
                        // readRepositoryEntry would read the wrong ordinals here.
                        result = readRepositoryEntriesWithoutXmlDoc(resultSet);
                    }
                    finally {
                        resultSet.Close();
                    }
                }
                finally {
                    connectionSource.Close(con);
                }

                return result;
            }
            
            /// <summary>
            /// Like the unfiltered overload, but limited to one project; entries still come back in
            /// ascending timestamp order.
            /// </summary>
            public IList<RepositoryEntry> getRepositoryContent(DateTime from, DateTime to, Guid projectId){
                    IList<RepositoryEntry>  result;
                    SqlConnection           con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(selectRepositoryEntries_FromTo_IdProject,con);	
                    
                    command.Parameters.Add("@from",SqlDbType.DateTime);
                    command.Parameters.Add("@to",SqlDbType.DateTime);
                    command.Parameters.Add("@idProject",SqlDbType.UniqueIdentifier);

                    command.Parameters["@from"].Value = from;
                    command.Parameters["@to"].Value = to;
                    command.Parameters["@idProject"].Value = projectId;

                    try {
                        SqlDataReader   resultSet = command.ExecuteReader();            
                        try	{
                            result = readRepositoryEntries(resultSet);
                        }
                        finally	{	
                            resultSet.Close();
                        }
                    }
                    finally {
                        connectionSource.Close(con);
                    }
                
                return result;          
            }

            public IList<RepositoryEntry> getRepositoryContent(DateTime from, DateTime to, Guid projectId, bool getXmlDoc) {
                // The same split applies here: the full query when XML is wanted, the lighter
                // query otherwise.
                if (getXmlDoc) return getRepositoryContent(from, to,projectId);

                IList<RepositoryEntry> result;
                SqlConnection con = (SqlConnection)connectionSource.NewConnection();
                // The project-filtered light query is used, so its rows are read with
                // readRepositoryEntryWithoutXmlDoc as well.
                SqlCommand command = new SqlCommand(selectRepositoryEntries_FromTo_IdProject_WithoutSchemas, con);

                command.Parameters.Add("@from", SqlDbType.DateTime);
                command.Parameters.Add("@to", SqlDbType.DateTime);
                command.Parameters.Add("@idProject", SqlDbType.UniqueIdentifier);

                command.Parameters["@from"].Value = from;
                command.Parameters["@to"].Value = to;
                command.Parameters["@idProject"].Value = projectId;

                try {
                    SqlDataReader resultSet = command.ExecuteReader();
                    try {
                        result = readRepositoryEntriesWithoutXmlDoc(resultSet);
                    }
                    finally {
                        resultSet.Close();
                    }
                }
                finally {
                    connectionSource.Close(con);
                }

                return result;
            }			
            
            /// <summary>
            /// Stores a raw text diff with XmlDoc set to null and isSchema false, so the row reads
            /// back as RepositoryEntryType.Update.
            /// </summary>
            public void saveUpdate(Guid IdUpdate, Guid idProject, DateTime timestamp, string diff, SecurityIdentifier userSid) {
                
                    saveRepositoryEntry(IdUpdate,idProject,timestamp,null,null,diff,userSid);
                
            }
            
            /// <summary>
            /// Only the first row of the descending result is used, which is the entry nearest to
            /// the timestamp without going past it.
            /// </summary>
            public RepositoryEntry getNearestEntry(DateTime timestamp, Guid IdProject){
                    
                    // Replaced by the entry read from the first row below.
                    RepositoryEntry         entry = new RepositoryEntry();

                    SqlConnection           con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(selectRepositoryEntries_Project_From,con);	
                    command.Parameters.Add("@idProject",SqlDbType.UniqueIdentifier);
                    command.Parameters.Add("@from",SqlDbType.DateTime);
                    command.Parameters["@idProject"].Value = IdProject;
                    // The bound is inclusive. For entries at 10:00 and 11:00 with timestamp 10:30,
                    // the 10:00 entry is returned. With timestamp 11:00, the 11:00 entry is
                    // returned.
                    command.Parameters["@from"].Value = timestamp;

                    try {
                        SqlDataReader           resultSet = command.ExecuteReader();
                        try	{
                            // Read's result is unchecked, so when the project has no entry at or
                            // before the timestamp, the column reads throw.
                            resultSet.Read();
                            entry = readRepositoryEntry(resultSet);
                        
                        } catch (Exception) {
                            throw;
                        }
                        finally	{
                            resultSet.Close();
                        }
                    }
                    finally {
                        connectionSource.Close(con);
                    }
                
                return entry;
            }
         
            /// <summary>
            /// Matches only an entry whose timestamp equals the given value exactly, at the
            /// DateTime precision of the column.
            /// </summary>
            public RepositoryEntry getEntry(DateTime timestamp, Guid IdProject){
                    
                    // If several entries share the timestamp, the one returned depends on row
                    // order, because the query has no ORDER BY.
                    RepositoryEntry         entry = new RepositoryEntry();
                    SqlConnection           con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(selectRepositoryEntry_Project_Timestamp,con);	
                    command.Parameters.Add("@idProject",SqlDbType.UniqueIdentifier);
                    command.Parameters.Add("@timestamp",SqlDbType.DateTime);
                    command.Parameters["@idProject"].Value = IdProject;
                    command.Parameters["@timestamp"].Value = timestamp;

                    try {
                        SqlDataReader       resultSet = command.ExecuteReader();
                        try{
                            // An exact-match miss leaves the reader with no row, and
                            // readRepositoryEntry then throws.
                            resultSet.Read();
                            entry = readRepositoryEntry(resultSet);
                        
                        } 
                        catch (Exception){
                            throw;
                        }
                        finally {
                            resultSet.Close();
                        }
                    }
                    finally {
                        connectionSource.Close(con);
                    }
                
                return entry;
            }
            
            /// <summary>
            /// An id with no row affects zero rows; the count from ExecuteNonQuery is ignored, so
            /// no error is raised.
            /// </summary>
            public void deleteRepositryEntry(Guid idRepositoryEntry) {
                    SqlConnection           con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(deleteRepositoryEntryQry,con);	
                    command.Parameters.Add("@idEntry",SqlDbType.UniqueIdentifier);
                    command.Parameters["@idEntry"].Value = idRepositoryEntry;
                    
                    try {
                        command.ExecuteNonQuery();
                    }
                    finally {
                        connectionSource.Close(con);
                    }
            }          

            /// <summary>
            /// Each id is deleted with its own command and no shared transaction, so if a later
            /// delete throws, the earlier deletions remain.
            /// </summary>
            public void deleteRepositryEntry(ICollection<Guid> repositoryEntries) {
                // An empty collection issues no commands; each id opens and closes its own
                // connection.
                foreach (Guid repositoryEntry in repositoryEntries) {
                    deleteRepositryEntry(repositoryEntry);
                }
            }

        /// <summary>
        /// Child rows go first: the active schema row, then all repository entries, and the project
        /// row last.
        /// </summary>
        public void deleteProject(Guid projectId) {
            // Each of the three deletes below runs on its own connection, so a failure part way
            // leaves the earlier deletes in effect.
            deleteActiveSchema(projectId);
            deleteRepositotyEntriesForProject(projectId);

            SqlConnection con = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(deleteProjectQry, con);
            command.Parameters.Add("@idProject", SqlDbType.UniqueIdentifier);
            command.Parameters["@idProject"].Value = projectId;

            try {
                command.ExecuteNonQuery();
            }
            finally {
                connectionSource.Close(con);
            }
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// The only writer of Repository rows, used by every saveSchema and saveUpdate overload. It
        /// decides which payload is stored and how the isSchema flag is set.
        /// </summary>
        private void saveRepositoryEntry(Guid idEntry,  Guid idProject, DateTime timestamp, Selledor.Baseline.XMLEntities.Schema schema, Selledor.Baseline.XMLEntities.Update update, string diff, SecurityIdentifier userSid) {
        			SqlConnection       con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(saveRespositoryEntryQry,con);	

                    command.Parameters.Add("@id",SqlDbType.UniqueIdentifier);	
                    command.Parameters.Add("@idProject",SqlDbType.UniqueIdentifier);
                    command.Parameters.Add("@timestamp",SqlDbType.DateTime);		
                    // Typed as Xml and filled with the string that Serialization.SerializeToString
                    // produces using Unicode encoding.
                    command.Parameters.Add("@xmlDoc",SqlDbType.Xml);	
                    command.Parameters.Add("@isSchema",SqlDbType.Bit);
                    // The raw diff is sent as a Text parameter and is used only when neither a
                    // schema nor an update is passed.
                    command.Parameters.Add("@diff",SqlDbType.Text);
                    // The SID string goes into a VarChar column and is read back with GetString.
                    command.Parameters.Add("@userSid",SqlDbType.VarChar);
                    			
                    command.Parameters["@id"].Value = idEntry;		
                    command.Parameters["@idProject"].Value = idProject;	
                    command.Parameters["@timestamp"].Value = timestamp;	
                    // The SID is stored as its string form so it can be rebuilt with new
                    // SecurityIdentifier(string) when the entry is read back in
                    // readRepositoryEntry.
                    command.Parameters["@userSid"].Value = userSid.ToString(); //can not be null
                  

                    // Exactly one payload is stored. A schema takes priority over an update, and
                    // an update over a raw diff. Only the schema branch sets isSchema to true, so
                    // an update and a diff-only entry both read back as
                    // RepositoryEntryType.Update.
                    bool isSchema;
                    if (schema != null){
                        // A schema row stores no diff, so UpdateDiff reads back as null for it.
                        command.Parameters["@xmlDoc"].Value = Selledor.Util.Serialization.SerializeToString(schema, System.Text.Encoding.Unicode); 
                        command.Parameters["@diff"].Value = DBNull.Value;
                        isSchema = true;
                        
                    }else if(update != null){	
                        command.Parameters["@xmlDoc"].Value = Selledor.Util.Serialization.SerializeToString(update, System.Text.Encoding.Unicode); 
                        command.Parameters["@diff"].Value = DBNull.Value;
                        isSchema = false;
                    }else{
                        command.Parameters["@xmlDoc"].Value = DBNull.Value;
                        // For a diff-only row, XmlDoc is null and the diff text carries the
                        // content.
                        command.Parameters["@diff"].Value = diff;
                        isSchema = false;
                    }
                    command.Parameters["@isSchema"].Value = isSchema;		
 
                
                    try {
                        command.ExecuteNonQuery();
                    }
                    finally {
                        connectionSource.Close(con);
                    }
 
			}	

        /// <summary>
        /// A project with no ActiveSchema row is not an error; the delete affects zero rows.
        /// </summary>
        private void deleteActiveSchema(Guid idProject) {
                    SqlConnection           con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(deleteActiveSchemaQry,con);	
                    command.Parameters.Add("@idProject",SqlDbType.UniqueIdentifier);
                    command.Parameters["@idProject"].Value = idProject;
                    
                    try {
                        command.ExecuteNonQuery();
                    }
                    finally {
                        connectionSource.Close(con);
                    }
            }	
            
        /// <summary>
        /// Adds one row without checking for existing ones; saveSchema calls deleteActiveSchema
        /// first to keep a single row.
        /// </summary>
        private void saveActiveSchema(Guid idProject, Guid idSchema) {
                    SqlConnection           con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(saveActiveSchemaQry,con);				
                    command.Parameters.Add("@idProject",SqlDbType.UniqueIdentifier);
                    command.Parameters.Add("@idSchema",SqlDbType.UniqueIdentifier);
                    
                    command.Parameters["@idProject"].Value = idProject;
                    command.Parameters["@idSchema"].Value = idSchema;
                    
                    try {
                        command.ExecuteNonQuery();
                    }
                    finally {
                        connectionSource.Close(con);
                    }
            }
            
        /// <summary>
        /// Resolves the project's current schema entry id for getProject, and closes its connection
        /// before returning.
        /// </summary>
        private Guid getActiveSchemaId(Guid idProject){
                   
                    SqlConnection           con = (SqlConnection)connectionSource.NewConnection();
                    Guid                    result;	
                    SqlCommand command = new SqlCommand(selectActiveSchemaQry,con);
                    command.Parameters.Add("@idProject",SqlDbType.UniqueIdentifier);
                    command.Parameters["@idProject"].Value = idProject;
                    try {
                        SqlDataReader resultSet = command.ExecuteReader();
                    
                        try	{
                            // A project with no ActiveSchema row raises NotSuchProjectException.
                            // This differs from the ProjectNotFoundException that the status
                            // methods throw.
                            if (!resultSet.Read())
                                throw new NotSuchProjectException();
                            // Ordinal 0 is idSchema, the only column selected.
                            result = resultSet.GetGuid(0);
                        }
                        finally	{
                            resultSet.Close();
                        }
                    }
                    finally {
                        connectionSource.Close(con);
                    }
                
                return result;          
            }

        /// <summary>
        /// Reads every remaining row; an empty result set gives an empty list. The caller must not
        /// have advanced the reader beforehand.
        /// </summary>
        private IList<RepositoryEntry> readRepositoryEntriesWithoutXmlDoc(SqlDataReader resultSet) {
            IList<RepositoryEntry>  result = new List<RepositoryEntry>();

            while (resultSet.Read()) {
                result.Add(readRepositoryEntryWithoutXmlDoc(resultSet));
            }
            return result;
        }

            
        /// <summary>
        /// Reads and fully parses every remaining row, so each entry costs an XML deserialization.
        /// </summary>
        private IList<RepositoryEntry> readRepositoryEntries(SqlDataReader resultSet){
             IList<RepositoryEntry>  result = new List<RepositoryEntry>();

             while (resultSet.Read()){
                result.Add(readRepositoryEntry(resultSet));

             }
             return result; 
        }

        /// <summary>
        /// Expects the reader to be positioned on a row from one of the WithoutSchemas queries. The
        /// entry's schema, update and diff stay unset.
        /// </summary>
        private RepositoryEntry readRepositoryEntryWithoutXmlDoc(SqlDataReader resultSet) {
            RepositoryEntry     entry = new RepositoryEntry();

            entry.id = resultSet.GetGuid(0);				
            entry.timestamp = resultSet.GetDateTime(1);
            // The ordinals follow the "WithoutSchemas" queries: 0 Id, 1 Timestamp, 2 isSchema, 3
            // userSid. These differ from the ordinals used in readRepositoryEntry, so the two
            // readers are not interchangeable.
            entry.userSid = resultSet.IsDBNull(3) ? null : new SecurityIdentifier(resultSet.GetString(3));

            // Only the flag is used to set the type; no payload is loaded.
            bool isSchema = resultSet.GetBoolean(2);

            if (isSchema) {
                entry.type = RepositoryEntryType.Schema;
            }
            else {
                entry.type = RepositoryEntryType.Update;
            }

            return entry;
        }

        /// <summary>
        /// Expects the reader to be positioned on a row of a full query. It builds the entry from
        /// the row, parses XmlDoc as either a schema or an update, and stamps it with the row
        /// timestamp.
        /// </summary>
        private RepositoryEntry readRepositoryEntry(SqlDataReader resultSet){
           
            RepositoryEntry			entry = new RepositoryEntry();

            entry.id = resultSet.GetGuid(0);				
            entry.timestamp = resultSet.GetDateTime(1);
            // A null userSid column leaves entry.userSid null; otherwise the stored string form is
            // parsed back into a SecurityIdentifier.
            entry.userSid = resultSet.IsDBNull(5)? null : new SecurityIdentifier(resultSet.GetString(5));
            // The ordinals follow the column order of the full select queries: 0 Id, 1 Timestamp,
            // 2 XmlDoc, 3 isSchema, 4 UpdateDiff, 5 userSid. Reordering the SELECT lists breaks
            // this mapping.
            SqlXml			    xmlDoc = resultSet.GetSqlXml(2);
            bool				isSchema = resultSet.GetBoolean(3);
 
            // The isSchema flag decides which parser reads the same XmlDoc column.
            if(isSchema){
                entry.type = RepositoryEntryType.Schema;
                entry.schema =  DAOHelper.CreateSchemaInstance(xmlDoc);
                // The snapshot timestamp comes from the repository row, not from the stored XML,
                // so a client sees the time the entry was saved.
                entry.schema.snapshot_timestamp = entry.timestamp;
                entry.schema.snapshot_timestampSpecified = true;
                /* Avoid sending unnecessary info when sending Repository Entry to the client*/
                entry.schema.editable_subtree = null;
                entry.schema.read_only = true;
                
            }else{
                // Any row with isSchema false is parsed as an update, including rows written
                // through the diff-only saveUpdate.
                entry.type = RepositoryEntryType.Update;
                entry.update = DAOHelper.CreateUpdateInstance(xmlDoc);
                // Updates get the same row timestamp stamping as schemas, but keep their other
                // fields as stored.
                entry.update.snapshot_timestamp = entry.timestamp;
                entry.update.snapshot_timestampSpecified = true;

            }
            // UpdateDiff is read whatever the entry type, so a diff is returned whenever the
            // column is non-null.
            if (!resultSet.IsDBNull(4)){
                entry.diff = resultSet.GetString(4);
            }
   

            return entry;           
        }
        
         
        /// <summary>
        /// Removes every repository entry of the project in one statement; it is used by
        /// deleteProject before the project row is deleted.
        /// </summary>
        private void deleteRepositotyEntriesForProject(Guid projectId){
             SqlConnection con = (SqlConnection)connectionSource.NewConnection();
                    SqlCommand command = new SqlCommand(deleteRepositoryEntriesForProjectQry,con);	
                    command.Parameters.Add("@idProject",SqlDbType.UniqueIdentifier);
                    command.Parameters["@idProject"].Value = projectId;
                    
                    try {
                        command.ExecuteNonQuery();
                    }
                    finally {
                        connectionSource.Close(con);
                    }
        }
        /// <summary>
        /// Answers existence without throwing for an unknown id, unlike GetProjectStatus.
        /// Soft-deleted projects still count as existing.
        /// </summary>
        public bool ProjectExists(Guid projectId){
            SqlConnection       con = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectExistProject,con);
            command.Parameters.Add("@idProject",SqlDbType.UniqueIdentifier);
            command.Parameters["@idProject"].Value = projectId;
            bool result;
            try {
                SqlDataReader reader = command.ExecuteReader();
                try {
                    reader.Read();
                    // A count above zero means the project row exists; the row itself is not loaded.
                    result = reader.GetInt32(0) != 0;
                }
                finally {
                    reader.Close();
                }
            }
            finally {
                connectionSource.Close(con);
            }
            return result;
        }

        public void UpdateProjectStatus(Guid projectId, Baseline.Portfolio.ProjectStatus status){
            // Loads the current flags and dates first; an unknown id throws
            // ProjectNotFoundException here, before any update.
            Selledor.Baseline.Server.Common.ProyectStatusInfo projectStat = GetProjectStatus(projectId);
            // The row is written only when the status actually changes. Re-setting the same status
            // keeps the existing StartDate and FinishDate instead of restamping them.
            if ( projectStat.Status != status){
            SqlConnection con = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(updateProyectStatus, con);
            command.Parameters.Add("@idProject", SqlDbType.UniqueIdentifier);
            command.Parameters.Add("@Planning", SqlDbType.Bit);
            command.Parameters.Add("@Executing",SqlDbType.Bit);
            command.Parameters.Add("@Finished", SqlDbType.Bit);
            command.Parameters.Add("@CreationDate", SqlDbType.DateTime);
            command.Parameters.Add("@StartDate", SqlDbType.DateTime);
            command.Parameters.Add("@FinishDate", SqlDbType.DateTime);
            // For example, a project Executing since StartDate S becomes Finished with StartDate S
            // and FinishDate now. Moving it back to Executing then restamps StartDate and clears
            // FinishDate.
            command.Parameters["@idProject"].Value = projectId;
            // Moving to Planning clears both dates. Moving to Executing stamps a new StartDate and
            // clears FinishDate. Moving to Finished keeps the previous StartDate and stamps
            // FinishDate. CreationDate is always carried over from the stored row.
            switch(status){
                case Baseline.Portfolio.ProjectStatus.Planning:
                    command.Parameters["@Planning"].Value = true;
                    command.Parameters["@Executing"].Value = false;
                    command.Parameters["@Finished"].Value = false;
                    command.Parameters["@CreationDate"].Value = projectStat.CreationDate;
                    // A null CreationDate coming from GetProjectStatus is stored as a null DateTime?
                    // value. DBNull is used explicitly where the column must be cleared.
                    command.Parameters["@StartDate"].Value = DBNull.Value;
                    command.Parameters["@FinishDate"].Value = DBNull.Value;
                    break;
                case Baseline.Portfolio.ProjectStatus.Executing:
                    command.Parameters["@Planning"].Value = false;
                    command.Parameters["@Executing"].Value = true;
                    command.Parameters["@Finished"].Value = false;
                    command.Parameters["@CreationDate"].Value = projectStat.CreationDate;
                    // StartDate and FinishDate use the server time service, so status dates share
                    // one time source with CreationDate.
                    command.Parameters["@StartDate"].Value = timeService.GetServerTime();
                    command.Parameters["@FinishDate"].Value = DBNull.Value;
                    break;
                case Baseline.Portfolio.ProjectStatus.Finished:
                    command.Parameters["@Planning"].Value = false;
                    command.Parameters["@Executing"].Value = false;
                    command.Parameters["@Finished"].Value = true;
                    command.Parameters["@CreationDate"].Value = projectStat.CreationDate;
                    // A project finished without being started has no StartDate to carry over.
                    command.Parameters["@StartDate"].Value = (object)projectStat.StartDate ?? DBNull.Value;
                    command.Parameters["@FinishDate"].Value = timeService.GetServerTime();
                    break;
            }

            // The update runs only when the status has changed, inside the outer if.
            try{
                command.ExecuteNonQuery();
            }finally {
                connectionSource.Close(con);
            }
            }
            
        }

        /// <summary>
        /// Maps one project row to a status and three nullable dates. Tracking is selected but not
        /// read here.
        /// </summary>
        public Baseline.Server.Common.ProyectStatusInfo GetProjectStatus(Guid projectId){
            Baseline.Server.Common.ProyectStatusInfo result;

            SqlConnection con = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectProjectStatus, con);

            command.Parameters.Add("@idProject", SqlDbType.UniqueIdentifier);
            command.Parameters["@idProject"].Value = projectId;

            try {
                SqlDataReader reader = command.ExecuteReader();
                try {

                    // Exactly one row is expected for a project id; with none,
                    // ProjectNotFoundException is thrown.
                    if (reader.Read()) {
                        result = new Baseline.Server.Common.ProyectStatusInfo();
                        // The flags are tested in a fixed order. Planning wins over Executing, and
                        // a row with neither flag set is reported as Finished, including a newly
                        // saved project where only Finished = false was written.
                        if (reader.GetBoolean(0)) {
                            result.Status = Baseline.Portfolio.ProjectStatus.Planning;
                        }else if (reader.GetBoolean(1)){
                            result.Status = Baseline.Portfolio.ProjectStatus.Executing;
                        }else{
                            result.Status = Baseline.Portfolio.ProjectStatus.Finished;
                        }
                        // Missing dates come back as null rather than DateTime.MinValue.
                        result.CreationDate = reader.IsDBNull(3) ? (DateTime?)null : reader.GetDateTime(3);
                        result.StartDate = reader.IsDBNull(4) ? (DateTime?)null : reader.GetDateTime(4);
                        result.FinishDate = reader.IsDBNull(5) ? (DateTime?)null : reader.GetDateTime(5);
                    }else{
                        throw new ProjectNotFoundException("Can't find a proyect with the id " + projectId);
                    }
                }finally {
                    reader.Close();
                }
            }finally {
                connectionSource.Close(con);
            }

            return result;
        }

        public void SetTrackingStatus(Guid projectId, bool enableTracking) {
            // The status lookup throws ProjectNotFoundException for an unknown id, so the tracking
            // update never runs silently against a missing project.
            ProyectStatusInfo project = GetProjectStatus(projectId);

            // The update uses its own connection, opened after the lookup's connection is closed;
            // status flags and dates are not changed.
            SqlConnection con = (SqlConnection) connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(updateTrackingStatus, con);
            command.Parameters.Add("@idProject", SqlDbType.UniqueIdentifier);
            command.Parameters.Add("@Tracking", SqlDbType.Bit);
            command.Parameters["@idProject"].Value = projectId;
            command.Parameters["@Tracking"].Value = enableTracking;

            try {
                command.ExecuteNonQuery();
            }
            finally {
                connectionSource.Close(con);
            }
        } 

        
        /// <summary>
        /// Reuses the status query and throws ProjectNotFoundException for an unknown id instead of
        /// returning false.
        /// </summary>
        public bool GetTrackingStatus(Guid projectId) {
            SqlConnection con = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectProjectStatus, con);

            command.Parameters.Add("@idProject", SqlDbType.UniqueIdentifier);
            command.Parameters["@idProject"].Value = projectId;

            try {
                SqlDataReader reader = command.ExecuteReader();
                try {
                    if (reader.Read()) {
                        // Ordinal 6 is the Tracking column of selectProjectStatus. This method
                        // reuses the status query instead of using a separate one.
                        return reader.GetBoolean(6);
                    }
                    else {
                        throw new ProjectNotFoundException("Can't find a proyect with the id " + projectId);
                    }
                }
                finally {
                    reader.Close();
                }
            }
            finally {
                connectionSource.Close(con);
            }
            
        }
        #endregion

        #region IProjectDAO Members

        /// <summary>
        /// Only the flag changes. The project stays visible to ProjectExists, getProject and the
        /// repository queries, none of which filter on deleted.
        /// </summary>
        public void MarkProjectAsDeleted(Guid projectId) {
            MarkProjectDeletedStatus(projectId, true);
        }

        /// <summary>
        /// Clears the soft-delete flag by the same single update.
        /// </summary>
        public void MarkProjectAsUndeleted(Guid projectId) {
            MarkProjectDeletedStatus(projectId, false);
        }

        /// <summary>
        /// This method is shared by MarkProjectAsDeleted and MarkProjectAsUndeleted. It only flips
        /// the flag; rows are kept, unlike deleteProject.
        /// </summary>
        private void MarkProjectDeletedStatus(Guid projectId, bool deleted) {

            // An unknown id updates zero rows without raising an error, unlike
            // ProjectMarkedAsDeleted, which throws.
            SqlConnection con = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(markProjectAsDeletedQry, con);
            command.Parameters.Add("@idProject", SqlDbType.UniqueIdentifier);
            command.Parameters.Add("@deleted", SqlDbType.Bit);
            command.Parameters["@idProject"].Value = projectId;
            command.Parameters["@deleted"].Value = deleted;

            try {
                command.ExecuteNonQuery();
            }
            finally {
                connectionSource.Close(con);
            }
        }

        /// <summary>
        /// Reads the flag set by MarkProjectAsDeleted and MarkProjectAsUndeleted for one project.
        /// </summary>
        public bool ProjectMarkedAsDeleted(Guid projectId) {
            SqlConnection con = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectProjectDeletedMark, con);
            command.Parameters.Add("@idProject", SqlDbType.UniqueIdentifier);
            command.Parameters["@idProject"].Value = projectId;

            try {
                SqlDataReader reader = command.ExecuteReader();
                try {
                    if (reader.Read()) {
                        // Returns the soft-delete flag. An id with no project row throws
                        // ProjectNotFoundException rather than returning false.
                        return reader.GetBoolean(0);
                    }
                    else {
                        throw new ProjectNotFoundException("Can't find a proyect with the id " + projectId);
                    }
                }
                finally {
                    reader.Close();
                }
            }
            finally {
                connectionSource.Close(con);
            }
        }

        #endregion
    }
}
