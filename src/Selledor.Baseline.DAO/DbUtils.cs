/*
 * Builds ResultSetRowReader delegates that read one fixed column of the current row. Each factory
 * stores the column index in a private instance and returns that instance's read method bound as
 * the delegate, which SqlUtils.ResultSetToList then calls once per row.
 */
using System;
using System.Data.SqlClient;

namespace Selledor.Baseline.DAO
{
	public class TypeRowReader<T>
	{
		private int iFieldNumber;

		private TypeRowReader(int iFieldNumber)
		{
			this.iFieldNumber = iFieldNumber;
		}

		private T ReadRow(SqlDataReader resultSet)
		{
            // GetValue returns the boxed column value, and unboxing needs the exact type, so an
            // int column read through TypeRowReader<long> throws InvalidCastException.
            return (T)resultSet.GetValue(iFieldNumber);
		}

		public static ResultSetRowReader<T> ReadDelegate(int iFieldNumber)
		{
			TypeRowReader<T> reader = new TypeRowReader<T>(iFieldNumber);

			return new ResultSetRowReader<T>(reader.ReadRow);
		}
	}

	public class TypeRowReader
	{
		private int iFieldNumber;

		private TypeRowReader(int iFieldNumber)
		{
			this.iFieldNumber = iFieldNumber;
		}

		private string ReadStringRow(SqlDataReader resultSet)
		{
			return resultSet.GetString(iFieldNumber);
		}

		private DateTime ReadDateTimeRow(SqlDataReader resultSet)
		{
			return resultSet.GetDateTime(iFieldNumber);
		}

		public static ResultSetRowReader<String> ReadString(int iFieldNumber)
		{
			TypeRowReader reader = new TypeRowReader(iFieldNumber);

			return new ResultSetRowReader<String>(reader.ReadStringRow);		
		}

		public static ResultSetRowReader<DateTime> ReadDateTime(int iFieldNumber)
		{
			TypeRowReader reader = new TypeRowReader(iFieldNumber);

			return new ResultSetRowReader<DateTime>(reader.ReadDateTimeRow);		
		}
	}

	/// <summary>
	/// DbTest.ExecuteAndTest calls it with the reader already advanced by one Read.
	/// </summary>
	public delegate void TestDataReader(System.Data.IDataReader rs);
}
