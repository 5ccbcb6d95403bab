/*
 * Lets several DAO calls on one logical thread share a single connection. RegisterTransactionScope
 * opens a connection from the inner source and stores it in a LogicalThreadContext slot; while
 * that slot is filled, NewConnection returns the stored connection and Close does nothing, so DAOs
 * closing in finally leave it open. DeleteTransactionScope closes it and frees the slot, and must
 * follow a register on the same logical thread.
 */
using System;

using LogicalThreadContext = Spring.Threading.LogicalThreadContext;
using System.Data;
using Spring.Threading;
using log4net;

namespace Selledor.Baseline.DAO
{
    public class TransactionalConnectionSource : IConnectionSource, IConnectionUser
    {
        private const string LOCAL_CONNECTION_SLOT = "TransactionalConnectionSource.Connection";

        private IConnectionSource connectionSource;
        public IConnectionSource ConnectionSource
        {
            get { return connectionSource; }
            set { connectionSource = value; }
        }

        public IDbConnection NewConnection()
        {
            if (IsInTransactionScope())
            {
                try
                {
                    return (IDbConnection)LogicalThreadContext.GetData(LOCAL_CONNECTION_SLOT);
                }
                catch (Exception)
                {
                    throw new Exception("No connection registered to this trhead.");
                }
            }
            else
            {
                return connectionSource.NewConnection();
            }
        }

        public void Close(IDbConnection connection)
        {
            if (!IsInTransactionScope())
            {
                connectionSource.Close(connection);
            }
        }

        public void RegisterTransactionScope()
        {
            lock (this)
            {
                LogicalThreadContext.SetData(LOCAL_CONNECTION_SLOT, connectionSource.NewConnection());
            }

        }

        public bool IsInTransactionScope()
        {

            return LogicalThreadContext.GetData(LOCAL_CONNECTION_SLOT) != null;

        }

        /// <summary>
        /// Without a registered connection, conn is null and the Close call throws.
        /// </summary>
        public void DeleteTransactionScope()
        {
            lock (this)
            {
                IDbConnection conn = (IDbConnection)LogicalThreadContext.GetData(LOCAL_CONNECTION_SLOT);
                conn.Close();
                LogicalThreadContext.FreeNamedDataSlot(LOCAL_CONNECTION_SLOT);

            }
        }
    }
}
