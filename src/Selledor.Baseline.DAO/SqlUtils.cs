/*
 * Turns an SqlCommand's result set into a list. CommandResultSetToList attaches a connection from
 * the IConnectionSource and executes the reader. ResultSetToList then applies a ResultSetRowReader
 * to each row and closes the reader.
 */
using System.Data.SqlClient;
using System.Collections.Generic;

namespace Selledor.Baseline.DAO
{
    public delegate T ResultSetRowReader<T>(SqlDataReader resultSet);

	public class  SqlUtils
	{
		public static IList<T> CommandResultSetToList<T>(IConnectionSource connectionSource, SqlCommand command)
		{
			// Defaults to reading column 0 of each row and casting it to T.
			return CommandResultSetToList<T>(connectionSource, command, TypeRowReader<T>.ReadDelegate(0));
		}

        public static IList<T> CommandResultSetToList<T>(IConnectionSource connectionSource, SqlCommand command, ResultSetRowReader<T> resultSetReader)
		{
            SqlConnection connection = (SqlConnection)connectionSource.NewConnection();

			command.Connection = connection;

			IList<T> list = new List<T>();

			try
			{
				SqlDataReader reader = command.ExecuteReader();

				list = ResultSetToList<T>(reader, resultSetReader);
			}
			finally
			{
                // Runs even when execution or reading throws, so the connection always goes back
                // to its source.
                connectionSource.Close(connection);
			}

			return list;
		}

		public static IList<T> ResultSetToList<T>(SqlDataReader resultSet, ResultSetRowReader<T> resultSetReader)
		{
			List<T> list = new List<T>();

			try
			{
				while (resultSet.Read())
                {
					list.Add(resultSetReader(resultSet));
				}
			}
			finally
			{
				// The reader is closed here, before the caller's finally releases the connection.
				resultSet.Close();
			}

			return list;
		}
	}
}
