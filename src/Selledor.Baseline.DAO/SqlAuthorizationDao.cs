/*
 * Stores and queries per-object privileges for Windows security identifiers in a Privileges table,
 * using parameterized SqlCommands. Each public method takes a connection from the injected
 * IConnectionSource and builds its command through a private Create...Command helper. It then runs
 * the command, turns a SqlException into UnexpectedErrorException, and hands the connection back
 * to the source in a finally block. An entity exists only while it has at least one row. AddEntity
 * creates one by inserting its owner with FullControl, and RemoveEntity deletes all of its rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Security.Principal;

using log4net;

using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.DAO
{
    public class SqlAuthorizationDao : IAuthorizationDao, IConnectionUser
    {
        /// <summary>
        /// One logger is shared by all instances; debug and warning text is built only when that
        /// level is enabled.
        /// </summary>
        protected static readonly ILog _logger = LogManager.GetLogger(
            typeof(SqlAuthorizationDao));
        public SqlAuthorizationDao()
        {
        }


        //section: parameter names

        private const string EntityIdParameterName = "@ObjectId";

        /// <summary>
        /// These names must match the @ placeholders in the command texts below; the helpers add
        /// parameters and look them up by these names.
        /// </summary>
        private const string UserParameterName = "@UserId";

        private const string PrivilegeParameterName = "@Privilege";


        //section: private commands

        private readonly string SELECT_ENTITIES =
            "SELECT DISTINCT ObjectId FROM Privileges";

        /// <summary>
        /// Deleting every row of an ObjectId is what removes the entity, because existence is
        /// defined only by the presence of rows.
        /// </summary>
        private readonly string DELETE_ENTITY =
            "DELETE FROM Privileges WHERE ObjectId = @ObjectId";

        /// <summary>
        /// Used only by the public EntityExists.
        /// </summary>
        private readonly string SELECT_ENTITY_COUNT =
            "SELECT COUNT(*) FROM Privileges WHERE ObjectId = @ObjectId";

        private readonly string DELETE_PRIVILEGE =
            "DELETE FROM Privileges WHERE ObjectId = @ObjectId AND UserId = @UserId";

        /// <summary>
        /// The VALUES list is positional, so it relies on the table's column order being ObjectId,
        /// UserId, Privilege.
        /// </summary>
        private readonly string INSERT_PRIVILEGE =
            "INSERT INTO Privileges VALUES (@ObjectId, @UserId, @Privilege)";

        /// <summary>
        /// Yields no row when the pair is unknown; GetPrivilege turns that case into
        /// RecordNotFoundException.
        /// </summary>
        private readonly string SELECT_PRIVILEGE =
            "SELECT Privilege FROM Privileges WHERE ObjectId = @ObjectId AND UserId = @UserId";

        /// <summary>
        /// Shared by GetEntityUsers, GetEntityPrivileges and the private EntityExists; column 1 is
        /// the SID string and column 2 the privilege number.
        /// </summary>
        private readonly string SELECT_PRIVILEGES =
            "SELECT ObjectId, UserId, Privilege FROM Privileges WHERE ObjectId = @ObjectId";

        private readonly string UPDATE_PRIVILEGE =
            "UPDATE Privileges SET Privilege = @Privilege WHERE ObjectId = @ObjectId AND UserId = @UserId";

        private readonly string SELECT_USER_PRIVILEGES =
            "SELECT ObjectId, Privilege FROM Privileges WHERE UserId = @UserId";


        #region IConnectionUser Members

        /// <summary>
        /// This stays null until the property is set, and every public method dereferences it, so
        /// it must be assigned before the first call.
        /// </summary>
        private IConnectionSource _connectionSource;

        public IConnectionSource ConnectionSource
        {
            get { return _connectionSource; }
            set { _connectionSource = value; }
        }

        #endregion

        #region IAuthorizationDao Members

        /// <seealso cref="IAuthorizationDao.EntityExists"/>
        public bool EntityExists(Guid id)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("EntityExists(" + id + ")");
            }

            SqlConnection connection =
                (SqlConnection)_connectionSource.NewConnection();
            // COUNT(*) comes back as a boxed int. For example, 3 matching rows returns true and 0
            // returns false.
            SqlCommand command = CreateSelectEntityCountCommand(id);
            command.Connection = connection;

            try
            {
                if (0 != (int)command.ExecuteScalar())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (SqlException e)
            {
                _logger.Error(e.Message);
                throw new UnexpectedErrorException("Error accessing database",
                    e);
            }
            finally
            {
                // The command is detached before the connection goes back to the source; most
                // public methods end the same way.
                command.Connection = null;
                _connectionSource.Close(connection);
            }
        }

        /// <seealso cref="IAuthorizationDao.AddEntity"/>
        public void AddEntity(Guid id, SecurityIdentifier owner)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("AddEntity(" + id + ", " + owner + ")");
            }

            SqlConnection connection =
                (SqlConnection)_connectionSource.NewConnection();
            SqlCommand command = CreateInsertPrivilegeCommand(id, owner,
                Privilege.FullControl);
            command.Connection = connection;

            // The check runs on the same connection before the try block. On a duplicate, the
            // command is detached and the connection closed here, because the finally below does
            // not cover this path.
            if (EntityExists(id, connection))
            {
                if (_logger.IsWarnEnabled)
                {
                    _logger.Warn("AddEntity: Duplicate entity. (" + id.ToString() + ")");
                }

                command.Connection = null;
                _connectionSource.Close(connection);

                throw new DuplicateKeyException("Entity already exists.");
            }

            try
            {
                command.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                _logger.Error(e.Message);
                throw new UnexpectedErrorException("Error accessing database.",
                    e);
            }
            finally
            {
                command.Connection = null;
                _connectionSource.Close(connection);
            }
        }

        /// <seealso cref="IAuthorizationDao.RemoveEntity"/>
        public void RemoveEntity(Guid id)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("RemoveEntity(" + id + ")");
            }

            int recordsAffected = 0;
            SqlDataReader resultSet = null;

            SqlConnection connection =
                (SqlConnection)_connectionSource.NewConnection();
            SqlCommand command = CreateDeleteEntityCommand(id);
            command.Connection = connection;

            try
            {
                // A DELETE returns no rows, so Read only moves the reader past the statement.
                // RecordsAffected then gives the deleted count, e.g. 3 for an entity with three
                // users and 0 for an unknown id.
                resultSet = command.ExecuteReader();

                //evaluate for SqlCommand::ExecuteReader exceptions

                try
                {
                    resultSet.Read();  //array based delete summary
                    recordsAffected = resultSet.RecordsAffected;
                }
                finally  //make sure to close the DataReader
                {
                    resultSet.Close();
                }

                // RecordNotFoundException is not a SqlException, so it passes the catch unchanged,
                // while the finally still closes the connection.
                if (0 == recordsAffected)
                {
                    if (_logger.IsWarnEnabled)
                    {
                        _logger.Warn("RemoveEntity: Unknown entity. (" + id + ")");
                    }

                    throw new RecordNotFoundException("Unknown entity.");
                }
            }
            catch (SqlException e)
            {
                _logger.Error(e.Message);
                throw new UnexpectedErrorException("Error accessing database.",
                    e);
            }
            finally
            {
                command.Connection = null;
                _connectionSource.Close(connection);
            }
        }

        /// <seealso cref="IAuthorizationDao.AddPrivilege"/>
        public void AddPrivilege(Guid id, SecurityIdentifier user, 
            Privilege privilege)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("AddPrivilege(" + id + ", " + user + ", " +
                    privilege + ")");
            }

            SqlConnection connection = (SqlConnection)_connectionSource.NewConnection();

            // Privileges can only be added to an entity that already has a row. On failure, the
            // connection is closed before throwing, since no command or try block exists yet.
            if (!EntityExists(id, connection))
            {
                _connectionSource.Close(connection);

                throw new UnknownEntityException("AddPrivilege(" + id +
                    ") not found");
            }

            SqlCommand command = CreateInsertPrivilegeCommand(id, user,
                privilege);
            command.Connection = connection;

            try
            {
                command.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                // 2627 is SQL Server's error for a primary key or unique constraint violation;
                // here it means the same ObjectId and UserId pair already has a row.
                if (2627 == e.Number)  // duplicate key
                {
                    if (_logger.IsWarnEnabled)
                    {
                        _logger.Warn("AddPrivilege: Duplicate primary key. (" + id + ", " + user + ")");
                    }

                    throw new DuplicateKeyException("AddPrivilege", e);
                }
                else
                {
                    _logger.Error(e.Message);
                    throw new UnexpectedErrorException(
                     "Error accessing database.", e);
                }
            }
            finally
            {
                command.Connection = null;
                _connectionSource.Close(connection);
            }
        }

        /// <seealso cref="IAuthorizationDao.RemovePrivilege"/>
        public void RemovePrivilege(Guid id, SecurityIdentifier user)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("RemovePrivilege(" + id + ", " + user + ")");
            }

            int recordsAffected = 0;
            SqlDataReader resultSet = null;

            SqlConnection connection =
                (SqlConnection)_connectionSource.NewConnection();
            SqlCommand command = CreateDeletePrivilegeCommand(id, user);
            command.Connection = connection;

            try
            {
                resultSet = command.ExecuteReader();

                try
                {
                    resultSet.Read();  //array based delete summary
                    recordsAffected = resultSet.RecordsAffected;
                }
                finally  //make sure to close the DataReader
                {
                    resultSet.Close();
                }

                // Zero deleted rows means either the entity or the user is unknown; the query
                // cannot tell which.
                if (0 == recordsAffected)
                {
                    if (_logger.IsWarnEnabled)
                    {
                        _logger.Warn("RemovePrivilege: Unknown entity or user. (" + id + ", " + user + ")");
                    }

                    throw new RecordNotFoundException("Unknown entity or user.");
                }
            }
            catch (SqlException e)
            {
                _logger.Error(e.Message);
                throw new UnexpectedErrorException("Error accessing database.",
                    e);
            }
            finally
            {
                _connectionSource.Close(connection);
            }
        }

        /// <seealso cref="IAuthorizationDao.GetPrivilege"/>
        public Privilege GetPrivilege(Guid id, SecurityIdentifier user)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("GetPrivilege(" + id + ", " + user + ")");
            }

            Privilege privilege = Privilege.None;

            SqlConnection connection =
                (SqlConnection)_connectionSource.NewConnection();
            SqlCommand command = CreateSelectPrivilegeCommand(id, user);
            command.Connection = connection;

            try
            {
                // With no matching row, ExecuteScalar returns null, and unboxing null into the
                // enum throws NullReferenceException. The second catch maps that to
                // RecordNotFoundException.
                privilege = (Privilege)command.ExecuteScalar();
            }
            catch (SqlException e)
            {
                _logger.Error(e.Message);
                throw new UnexpectedErrorException("Error accessing database.",
                    e);
            }
            catch (NullReferenceException)
            {
                throw new RecordNotFoundException("Unknown entity or user.");
            }
            finally
            {
                command.Connection = null;
                _connectionSource.Close(connection);
            }

            return privilege;
        }

        /// <seealso cref="IAuthorizationDao.SetPrivilege"/>
        public void SetPrivilege(Guid id, SecurityIdentifier user,
            Privilege privilege)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("SetPrivilege(" + id + ", " + user + ", " + privilege + ")");
            }

            int recordsAffected = 0;
            SqlDataReader resultSet = null;

            SqlConnection connection =
                (SqlConnection)_connectionSource.NewConnection();
            SqlCommand command = CreateUpdatePrivilegeCommand(id, user,
                privilege);
            command.Connection = connection;

            try
            {
                // Uses the same ExecuteReader and RecordsAffected pattern as the deletes. An
                // UPDATE never creates a missing pair; adding one is AddPrivilege's job.
                resultSet = command.ExecuteReader();

                try
                {
                    resultSet.Read();  //array based update summary
                    recordsAffected = resultSet.RecordsAffected;
                }
                finally  //make sure to close the DataReader
                {
                    resultSet.Close();
                }

                if (0 == recordsAffected)
                {
                    if (_logger.IsWarnEnabled)
                    {
                        _logger.Warn("SetPrivilege: Unknown entity or user. (" + id + ", " + user + ")");
                    }

                    throw new RecordNotFoundException("Unknown entity or user.");
                }
            }
            catch (SqlException e)
            {
                _logger.Error(e.Message);
                throw new UnexpectedErrorException("Error accessing database.",
                    e);
            }
            finally
            {
                command.Connection = null;
                _connectionSource.Close(connection);
            }
        }

        /// <seealso cref="IAuthorizationDao.GetEntities"/>
        public IList<Guid> GetEntities()
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("GetEntities()");
            }

            SqlDataReader resultSet = null;
            List<Guid> entities = new List<Guid>();

            SqlConnection connection =
                (SqlConnection)_connectionSource.NewConnection();
            SqlCommand command = CreateSelectEntitiesCommand();
            command.Connection = connection;

            try
            {
                resultSet = command.ExecuteReader();

                try
                {
                    while (resultSet.Read())
                    {
                        // DISTINCT yields each ObjectId once, and an empty table gives an empty
                        // list. The cast requires the column to hold uniqueidentifier values.
                        entities.Add((Guid)resultSet.GetValue(0));
                    }
                }
                finally
                {
                    resultSet.Close();
                }
            }
            catch (SqlException e)
            {
                _logger.Error(e.Message);
                throw new UnexpectedErrorException("Error accessing database.",
                    e);
            }
            finally
            {
                command.Connection = null;
                _connectionSource.Close(connection);
            }

            return entities;
        }

        /// <seealso cref="IAuthorizationDao.GetEntityUsers"/>
        public IList<SecurityIdentifier> GetEntityUsers(Guid id)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("GetEntityUsers(" + id + ")");
            }

            SqlDataReader resultSet = null;
            List<SecurityIdentifier> users = new List<SecurityIdentifier>();

            SqlConnection connection =
                (SqlConnection)_connectionSource.NewConnection();
            SqlCommand command = CreateSelectPrivilegesCommand(id);
            command.Connection = connection;

            try
            {
                resultSet = command.ExecuteReader();

                try
                {
                    while (resultSet.Read())
                    {
                        // UserId holds the SID's string form, which the SecurityIdentifier
                        // constructor parses back. An unknown id simply yields an empty list
                        // rather than an exception.
                        users.Add(new SecurityIdentifier(resultSet.GetString(1)));
                    }
                }
                finally
                {
                    resultSet.Close();
                }
            }
            catch (SqlException e)
            {
                _logger.Error(e.Message);
                throw new UnexpectedErrorException("Error accessing database.",
                    e);
            }
            finally
            {
                command.Connection = null;
                _connectionSource.Close(connection);
            }

            return users;
        }

        /// <seealso cref="IAuthorizationDao.GetEntityPrivileges"/>
        public IDictionary<SecurityIdentifier, Privilege> GetEntityPrivileges(
            Guid id)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("GetEntityPrivileges(" + id + ")");
            }

            SqlDataReader resultSet = null;
            Dictionary<SecurityIdentifier, Privilege> users = new
                Dictionary<SecurityIdentifier, Privilege>();

            SqlConnection connection =
                (SqlConnection)_connectionSource.NewConnection();
            SqlCommand command = CreateSelectPrivilegesCommand(id);
            command.Connection = connection;

            try
            {
                resultSet = command.ExecuteReader();

                try
                {
                    while (resultSet.Read())
                    {
                        // Column 2 is the stored int cast back to Privilege. Dictionary.Add throws
                        // ArgumentException if the same SID appears in two rows of one entity.
                        users.Add(new SecurityIdentifier(resultSet.GetString(1)),
                            (Privilege)resultSet.GetValue(2));
                    }
                }
                finally
                {
                    resultSet.Close();
                }
            }
            catch (SqlException e)
            {
                _logger.Error(e.Message);
                throw new UnexpectedErrorException("Error accessing database.",
                    e);
            }
            finally
            {
                command.Connection = null;
                _connectionSource.Close(connection);
            }

            return users;
        }

        /// <seealso cref="IAuthorizationDao.GetUserPrivileges"/>
        public IDictionary<Guid, Privilege> GetUserPrivileges(SecurityIdentifier user)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("GetUserPrivileges(" + user + ")");
            }

            SqlDataReader resultSet = null;
            Dictionary<Guid, Privilege> entities = new
                Dictionary<Guid,Privilege>();

            SqlConnection connection =
                (SqlConnection)_connectionSource.NewConnection();
            SqlCommand command = CreateSelectUserPrivilegesCommand(user);
            command.Connection = connection;

            try
            {
                resultSet = command.ExecuteReader();

                try
                {
                    while (resultSet.Read())
                    {
                        // Keyed by ObjectId, so the result lists every entity the user has a row
                        // for, together with that row's privilege.
                        entities.Add(resultSet.GetGuid(0),
                            (Privilege)resultSet.GetValue(1));
                    }
                }
                finally
                {
                    resultSet.Close();
                }
            }
            catch (SqlException e)
            {
                _logger.Error(e.Message);
                throw new UnexpectedErrorException("Error accessing database.",
                    e);
            }
            finally
            {
                command.Connection = null;
                _connectionSource.Close(connection);
            }

            return entities;
        }

        #endregion

        //section: helper functions

        private bool EntityExists(Guid id, SqlConnection connection)
        {
            // Existence means at least one privilege row. The caller owns the connection, so this
            // method only detaches its command and never closes the connection.
            SqlCommand command = CreateSelectPrivilegesCommand(
                id);
            command.Connection = connection;

            SqlDataReader resultSet = null;

            try
            {
                resultSet = command.ExecuteReader();

                try
                {
                    // The inner finally closes the reader before the true or false result leaves
                    // the method.
                    return resultSet.Read();
                }
                finally  //make sure to close the DataReader
                {
                    resultSet.Close();
                }
            }
            finally  //make sure to remove the connection from the Command
            {
                command.Connection = null;
            }
        }

        /// <summary>
        /// Helpers build commands without a connection, and each caller attaches one. The SID is
        /// sent as its string form and the privilege as its int value.
        /// </summary>
        private SqlCommand CreateInsertPrivilegeCommand(Guid id,
            SecurityIdentifier user, Privilege privilege)
        {
            SqlCommand command = new SqlCommand(INSERT_PRIVILEGE);
            command.Parameters.Add(EntityIdParameterName,
                SqlDbType.UniqueIdentifier);
            command.Parameters.Add(UserParameterName, SqlDbType.VarChar);
            command.Parameters.Add(PrivilegeParameterName, SqlDbType.Int);

            command.Parameters[EntityIdParameterName].Value = id;
            command.Parameters[UserParameterName].Value = user.ToString();
            command.Parameters[PrivilegeParameterName].Value = (int)privilege;

            return command;
        }

        private SqlCommand CreateDeleteEntityCommand(Guid id)
        {
            SqlCommand command = new SqlCommand(DELETE_ENTITY);
            command.Parameters.Add(EntityIdParameterName,
                SqlDbType.UniqueIdentifier);
            command.Parameters[EntityIdParameterName].Value = id;

            return command;
        }

        /// <summary>
        /// Takes no parameters, because it lists all entities.
        /// </summary>
        private SqlCommand CreateSelectEntitiesCommand()
        {
            SqlCommand command = new SqlCommand(SELECT_ENTITIES);

            return command;
        }

        private SqlCommand CreateDeletePrivilegeCommand(Guid id,
            SecurityIdentifier user)
        {
            SqlCommand command = new SqlCommand(DELETE_PRIVILEGE);
            command.Parameters.Add(EntityIdParameterName,
                SqlDbType.UniqueIdentifier);
            command.Parameters.Add(UserParameterName, SqlDbType.VarChar);

            command.Parameters[EntityIdParameterName].Value = id;
            command.Parameters[UserParameterName].Value = user.ToString();

            return command;
        }

        private SqlCommand CreateSelectPrivilegeCommand(Guid id,
            SecurityIdentifier user)
        {
            SqlCommand command = new SqlCommand(SELECT_PRIVILEGE);
            command.Parameters.Add(EntityIdParameterName,
                SqlDbType.UniqueIdentifier);
            command.Parameters.Add(UserParameterName, SqlDbType.VarChar);

            command.Parameters[EntityIdParameterName].Value = id;
            command.Parameters[UserParameterName].Value = user.ToString();

            return command;
        }

        private SqlCommand CreateUpdatePrivilegeCommand(Guid id,
            SecurityIdentifier user, Privilege privilege)
        {
            SqlCommand command = new SqlCommand(UPDATE_PRIVILEGE);
            command.Parameters.Add(EntityIdParameterName,
                SqlDbType.UniqueIdentifier);
            command.Parameters.Add(UserParameterName, SqlDbType.VarChar);
            command.Parameters.Add(PrivilegeParameterName, SqlDbType.Int);

            command.Parameters[EntityIdParameterName].Value = id;
            command.Parameters[UserParameterName].Value = user.ToString();
            command.Parameters[PrivilegeParameterName].Value = (int)privilege;

            return command;
        }

        /// <summary>
        /// Also serves as the existence probe in the private EntityExists, where one returned row
        /// is enough.
        /// </summary>
        private SqlCommand CreateSelectPrivilegesCommand(Guid id)
        {
            SqlCommand command = new SqlCommand(SELECT_PRIVILEGES);
            command.Parameters.Add(EntityIdParameterName,
                SqlDbType.UniqueIdentifier);

            command.Parameters[EntityIdParameterName].Value = id;

            return command;
        }

        /// <summary>
        /// Filters by the SID's string form, the same text that the insert helper writes into
        /// UserId.
        /// </summary>
        private SqlCommand CreateSelectUserPrivilegesCommand(
            SecurityIdentifier user)
        {
            SqlCommand command = new SqlCommand(SELECT_USER_PRIVILEGES);
            command.Parameters.Add(UserParameterName, SqlDbType.VarChar);

            command.Parameters[UserParameterName].Value = user.ToString();

            return command;
        }

        private SqlCommand CreateSelectEntityCountCommand(Guid id)
        {
            SqlCommand command = new SqlCommand(SELECT_ENTITY_COUNT);
            command.Parameters.Add(EntityIdParameterName,
                SqlDbType.UniqueIdentifier);
            command.Parameters[EntityIdParameterName].Value = id;

            return command;
        }
    }
}
