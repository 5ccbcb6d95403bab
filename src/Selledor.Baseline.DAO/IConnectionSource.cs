/*
 * Abstracts how connections are opened and released; callers hand each connection from
 * NewConnection back to Close.
 */
using System.Data;

namespace Selledor.Baseline.DAO
{
	public interface IConnectionSource
	{
		IDbConnection NewConnection();

		void Close(IDbConnection connection);
	}

	public interface IConnectionUser
	{
		IConnectionSource ConnectionSource { get; set; }
	}
}
