/*
 * Runs single SQL statements over connections taken from ConnSrc. One method executes without
 * reading results, one returns a single int, and one hands the first row to a TestDataReader
 * callback. Each method closes its connection through the same source. ConnSrc must be set before
 * any of them runs.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Selledor.Baseline.DAO
{
	public class DbTest
	{
		private IConnectionSource connSrc;

		public IConnectionSource ConnSrc
		{
			get { return connSrc; }
			set { connSrc = value; }
		}

		private void ExecuteNonQuery(string query)
		{
			IDbConnection conn = connSrc.NewConnection();

			SqlCommand command = new SqlCommand(query, (SqlConnection) conn);

			command.ExecuteNonQuery();

			connSrc.Close(conn);
		}

		private int ExecuteGetInt(string query)
		{
			IDbConnection conn = connSrc.NewConnection();

			SqlCommand command = new SqlCommand(query, (SqlConnection) conn);

			try
			{
				SqlDataReader rs = command.ExecuteReader();

				// The result of Read is not checked, so the query must return at least one row;
				// only column 0 of that first row is returned.
				rs.Read();

				try
				{
					return rs.GetInt32(0);
				}
				finally
				{
					rs.Close();
				}
			}
			finally
			{
				connSrc.Close(conn);
			}
		}

		private void ExecuteAndTest(string query, TestDataReader test)
		{
			IDbConnection conn = connSrc.NewConnection();

			SqlCommand command = new SqlCommand(query, (SqlConnection) conn);

			try
			{
				SqlDataReader rs = command.ExecuteReader();

				rs.Read();

				try
				{
					test(rs);
				}
				finally
				{
					rs.Close();
				}
			}
			finally
			{
				connSrc.Close(conn);
			}			
		}

		private DateTime CreateTimestamp(DateTime now)
		{
			// Drops fractions of a second and relabels the value as UTC without converting it, so
			// a local 10:15:30.789 becomes 10:15:30 with Kind Utc.
			return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Utc);
		}
	}
}
