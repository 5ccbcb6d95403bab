/*
 * Stores and loads configuration data in SQL Server through an injected connection source. One
 * table holds a serialized schema per context name; another holds serialized configuration entries
 * that form a tree through a nullable parent id. Every method opens its own connection from
 * ConnectionSource, runs one parameterized statement and hands the connection back in a finally
 * block, so ConnectionSource must be set before any call. Objects travel as XML strings through
 * Util.Serialization, and database failures come back wrapped in ConfigurationSourceException. A
 * context's root entry is the one whose parent is NULL, which SaveConfiguration produces when it
 * is given no parent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using log4net;
using System.Data;
using Selledor.Baseline.Configuration.XML.Schema;
using Selledor.Baseline.Configuration.XML.Data;

namespace Selledor.Baseline.DAO
{
    public class SqlConfigurationDao : IConnectionUser, IConfigurationDao
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(SqlConfigurationDao));

        /// <summary>
        /// SELECT * depends on the table's column order: GetConfigurationSchema reads the schema
        /// XML from column index 1, which matches the (ContextName, Xml) order the insert below
        /// assumes.
        /// </summary>
        private readonly string selectConfigurationSchema = "SELECT * FROM ConfigurationContext where contextname = @ContextName";
        /// <summary>
        /// This is a positional INSERT with no column list, so ConfigurationContext must have
        /// exactly these two columns in this order.
        /// </summary>
        private readonly string insertConfigurationSchema = "INSERT INTO ConfigurationContext VALUES (@ContextName, @Xml)";
        private readonly string deleteConfigurationSchema = "DELETE FROM ConfigurationContext where contextname = @ContextName";
        
        private readonly string selectConfiguration = "SELECT Data, Parent FROM Configuration WHERE Id = @Id";
        /// <summary>
        /// Also positional, so the table's columns must be Id, ContextName, Data, Parent in that
        /// order; a NULL Parent marks a root entry.
        /// </summary>
        private readonly string insertConfiguration = "INSERT INTO Configuration VALUES (@Id, @ContextName, @XmlData, @Parent)";

        /// <summary>
        /// Only the XML payload changes; the context and parent of an existing row keep their
        /// values.
        /// </summary>
        private readonly string updateConfiguration = "UPDATE Configuration SET Data = @XmlData WHERE Id = @Id";
        private readonly string deleteConfiguration = "DELETE FROM Configuration where Id = @Id";

        /// <summary>
        /// Returns direct children only; reaching deeper descendants takes one
        /// ConfigurationChildrenIds call per level.
        /// </summary>
        private readonly string listConfigurationChildren = "SELECT Id FROM Configuration WHERE Parent = @ParentId";

        /// <summary>
        /// Matches the NULL parent that SaveConfiguration stores for a root; if several roots share
        /// a context, GetRootConfiguration takes whichever row the reader returns first.
        /// </summary>
        private readonly string selectRootConfiguration = "SELECT Data FROM Configuration WHERE ContextName = @ContextName AND Parent IS NULL";

        private readonly string selectConfigurationParent = "SELECT Parent FROM Configuration WHERE Id = @Id";

        /// <summary>
        /// Assigned from outside through the ConnectionSource property; every method both obtains
        /// and returns its connection through it.
        /// </summary>
        private IConnectionSource connectionSource;

        /// <summary>
        /// Reads the schema for one context and deserializes it from the XML column; if several
        /// rows match, the first one read wins.
        /// </summary>
        public ConfigurationSchema GetConfigurationSchema(string contextName) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectConfigurationSchema, connection);
            command.Parameters.Add("@ContextName", SqlDbType.VarChar);
            command.Parameters["@ContextName"].Value = contextName;

            SqlDataReader resultSet;
            // Execution failures are wrapped separately from reading failures, so the message
            // shows which stage broke.
            try {
                resultSet = command.ExecuteReader();
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error quering database.", e);
            }

            try {
                // Returning from inside the try still runs the finally, so the reader and
                // connection are closed before the schema reaches the caller.
                if (resultSet.Read()) {
                    return Util.Serialization.DeserializeFromString<ConfigurationSchema>(resultSet.GetSqlXml(1).Value);
                }
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error accesing database.", e);
            } finally {
                resultSet.Close();
                connectionSource.Close(connection);
            }

            // Reached only when Read found no row, so a missing context is reported as its own
            // exception with no inner cause.
            throw new ConfigurationSourceException(String.Format("Can't find a context matching the name '{0}'", contextName));
        }

        /// <summary>
        /// Inserts a new row for schema.context without first checking for an existing one; whether
        /// a second schema for the same context is added or refused depends on the table's keys.
        /// </summary>
        public void SaveConfigurationSchema(ConfigurationSchema schema) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(insertConfigurationSchema, connection);
            command.Parameters.Add("@ContextName", SqlDbType.VarChar);
            command.Parameters.Add("@Xml", SqlDbType.Xml);

            command.Parameters["@ContextName"].Value = schema.context;
            // Serialized with Encoding.Unicode before being bound to the Xml-typed parameter.
            command.Parameters["@Xml"].Value = Util.Serialization.SerializeToString(schema, Encoding.Unicode);

            try {
                command.ExecuteNonQuery();
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error accesing database.", e);
            } finally {
                connectionSource.Close(connection);
            }
        }

        /// <summary>
        /// Runs the same query as GetConfigurationSchema but only checks whether a row exists,
        /// without deserializing anything.
        /// </summary>
        public bool ExistConfigurationSchema(string contextName) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectConfigurationSchema, connection);
            command.Parameters.Add("@ContextName", SqlDbType.VarChar);
            command.Parameters["@ContextName"].Value = contextName;

            SqlDataReader resultSet = command.ExecuteReader();

            try {
                return resultSet.Read();
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error accesing database.", e);
            } finally {
                resultSet.Close();
                connectionSource.Close(connection);
            }
        }

        /// <summary>
        /// Deletes by the schema's context name, so every schema row with that name is removed, not
        /// just the one this instance came from.
        /// </summary>
        public void RemoveConfigurationSchema(ConfigurationSchema schema) {
            RemoveConfigurationSchema(schema.context);
        }

        public void RemoveConfigurationSchema(string contextName) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(deleteConfigurationSchema, connection);
            command.Parameters.Add("@ContextName", SqlDbType.VarChar);
            command.Parameters["@ContextName"].Value = contextName;


            try {
                command.ExecuteNonQuery();
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error accesing database.", e);
            } finally {
                connectionSource.Close(connection);
            }
        }

        /// <summary>
        /// Stores a new entry under data.Id with data.context as its context; a null parent makes
        /// it the context's root.
        /// </summary>
        public void SaveConfiguration(ConfigurationData data, Guid? parent) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(insertConfiguration, connection);
            command.Parameters.Add("@Id", SqlDbType.UniqueIdentifier);
            command.Parameters.Add("@ContextName", SqlDbType.VarChar);
            command.Parameters.Add("@XmlData", SqlDbType.Xml);
            command.Parameters.Add("@Parent", SqlDbType.UniqueIdentifier);
            command.Parameters["@Id"].Value = data.Id;
            command.Parameters["@ContextName"].Value = data.context;
            command.Parameters["@XmlData"].Value = Util.Serialization.SerializeToString(data, Encoding.Unicode);
            // A null Guid? must become DBNull.Value, because SQL NULL is what the root query's
            // Parent IS NULL test looks for.
            if (parent != null) {
                command.Parameters["@Parent"].Value = parent;
            } else {
                command.Parameters["@Parent"].Value = System.DBNull.Value;
            }

            try {
                command.ExecuteNonQuery();
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error accesing database.", e);
            } finally {
                connectionSource.Close(connection);
            }
        }

        /// <summary>
        /// Rewrites the XML of the row with data.Id; if no row has that id, zero rows change and no
        /// error is raised.
        /// </summary>
        public void UpdateConfiguration(ConfigurationData data) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(updateConfiguration, connection);
            command.Parameters.Add("@Id", SqlDbType.UniqueIdentifier);
            command.Parameters.Add("@XmlData", SqlDbType.Xml);

            command.Parameters["@Id"].Value = data.Id;
            command.Parameters["@XmlData"].Value = Util.Serialization.SerializeToString(data, Encoding.Unicode);

            try {
                command.ExecuteNonQuery();
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error accesing database.", e);
            } finally {
                connectionSource.Close(connection);
            }
        }

        /// <summary>
        /// The statement deletes only the row with this id; what happens to rows that name it as
        /// their parent depends on the table's constraints.
        /// </summary>
        public void RemoveConfiguration(Guid id) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(deleteConfiguration, connection);
            command.Parameters.Add("@Id", SqlDbType.UniqueIdentifier);

            command.Parameters["@Id"].Value = id;

            try {
                command.ExecuteNonQuery();
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error accesing database.", e);
            }finally {
                connectionSource.Close(connection);
            }
        }
        public void RemoveConfiguration(ConfigurationData data) {
            RemoveConfiguration(data.Id);
        }

        /// <summary>
        /// Collects the ids of rows whose Parent equals parentId; an unknown id or a leaf gives an
        /// empty list, not an exception.
        /// </summary>
        public List<Guid> ConfigurationChildrenIds(Guid parentId) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(listConfigurationChildren, connection);

            command.Parameters.Add("@ParentId", SqlDbType.UniqueIdentifier);
            command.Parameters["@ParentId"].Value = parentId;

            SqlDataReader resultSet;
            try {
                resultSet = command.ExecuteReader();
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error quering database.", e);
            }

            List<Guid> children = new List<Guid>();

            try {
                while (resultSet.Read()) {
                    children.Add(resultSet.GetGuid(0));
                }
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error accesing database.", e);
            } finally {
                resultSet.Close();
                connectionSource.Close(connection);
            }

            return children;
        }

        public List<Guid> ConfigurationChildrenIds(ConfigurationData data) {
            return ConfigurationChildrenIds(data.Id);
        }

        /// <summary>
        /// Deserializes the entry's XML from column 0, then sets ParentId from column 1 and Id from
        /// the argument, so both values come from the row and its key rather than from the
        /// serialized XML.
        /// </summary>
        public ConfigurationData GetConfiguration(Guid id) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectConfiguration, connection);
            command.Parameters.Add("@Id", SqlDbType.UniqueIdentifier);
            command.Parameters["@Id"].Value = id;

            SqlDataReader resultSet = command.ExecuteReader();

            try {
                if (resultSet.Read()) {
                    ConfigurationData data = Util.Serialization.DeserializeFromString<ConfigurationData>(resultSet.GetSqlXml(0).Value);
                    // A root row has a NULL Parent and GetGuid would throw on it, so IsDBNull is
                    // checked first.
                    if (resultSet.IsDBNull(1)) {
                        data.ParentId = null;
                    } else {
                        data.ParentId = resultSet.GetGuid(1);
                    }
                    data.Id = id;
                    return data;
                }
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error accesing database.", e);
            } finally {
                resultSet.Close();
                connectionSource.Close(connection);
            }

            throw new ConfigurationSourceException(String.Format("Can't find a configuration matching the id '{0}'", id));
        }

        /// <summary>
        /// Loads the context's root entry. ParentId is forced to null because the query matches
        /// only NULL-parent rows; Id is not assigned here, so it keeps whatever deserialization
        /// produced.
        /// </summary>
        public ConfigurationData GetRootConfiguration(string contextname) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectRootConfiguration, connection);
            command.Parameters.Add("@ContextName", SqlDbType.VarChar);
            command.Parameters["@ContextName"].Value = contextname;

            SqlDataReader resultSet = command.ExecuteReader();

            try {
                if (resultSet.Read()) {
                    ConfigurationData data =  Util.Serialization.DeserializeFromString<ConfigurationData>(resultSet.GetSqlXml(0).Value);
                    data.ParentId = null;
                    return data;
                }
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error accesing database.", e);
            } finally {
                resultSet.Close();
                connectionSource.Close(connection);
            }

            throw new ConfigurationSourceException(String.Format("Can't find a root configuration matching with the context name '{0}'", contextname));
        }

        /// <summary>
        /// Reads only the Parent column and returns null for a NULL parent. A missing row throws
        /// inside the try, so that not-found exception reaches the caller as the inner exception of
        /// the generic 'Error accesing database.' one.
        /// </summary>
        public Guid? GetConfigurationParentId(Guid configurationId) {
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();
            SqlCommand command = new SqlCommand(selectConfigurationParent, connection);
            
            command.Parameters.Add("@Id", SqlDbType.UniqueIdentifier);
            command.Parameters["@Id"].Value = configurationId;

            SqlDataReader resultSet = command.ExecuteReader();

            try {
                if (!resultSet.Read()) {
                    throw new ConfigurationSourceException(String.Format("Can't find a configuration matching the id '{0}'", configurationId));
                }
                if (resultSet.IsDBNull(0)) {
                    return null;
                }
                return resultSet.GetGuid(0);
            } catch (Exception e) {
                throw new ConfigurationSourceException("Error accesing database.", e);
            } finally {
                resultSet.Close();
                connectionSource.Close(connection);
            }
        }

        public IConnectionSource ConnectionSource {
            get {
                return connectionSource;
            }
            set {
                connectionSource = value;
            }
        }
    }
}
