/*
 * Wraps each intercepted method call in a System.Transactions TransactionScope and commits only if
 * the call returns normally. When the TransactionalConnectionSource already reports an active
 * scope, the call joins that scope instead of nesting a new one. Otherwise a new scope is opened
 * and registered with the connection source for the duration of the call, then removed afterwards.
 * SQL errors are logged and translated into BaselineTransactionException or BaselineDbException.
 */
using AopAlliance.Intercept;
using log4net;
using System;
using System.Data.SqlClient;
using System.Transactions;

namespace Selledor.Baseline.DAO
{
    internal class TransactionAdvice : IMethodInterceptor
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(TransactionAdvice));

        /// <summary>
        /// May stay null; every use below is guarded, and when it is null both nesting detection
        /// and scope registration are skipped.
        /// </summary>
        private TransactionalConnectionSource connectionSource;
        public TransactionalConnectionSource ConnectionSource
        {
            get { return connectionSource; }
            set { connectionSource = value; }
        }

        public object Invoke(IMethodInvocation invocation)
        {
            logger.Debug("Intercepting method " + invocation.Method.Name);

            if (connectionSource != null && connectionSource.IsInTransactionScope())
            {
                logger.Debug("There already exist a transaction scope. Targen will be invoked in that scope.");
                return invocation.Proceed(); //Hay una transacción activa, no hay necesidad de anidar mas transacciones
            }

            object retVal;

            // Disposing the scope without calling Complete rolls back, and that is what happens on
            // every path below that throws.
            using (var tScope = new TransactionScope())
            {
                if(connectionSource != null)
                    connectionSource.RegisterTransactionScope();

                try
                {
                    // retVal is assigned only here, so reaching the return means Proceed completed
                    // without throwing.
                    retVal = invocation.Proceed();
                }
                catch (TransactionAbortedException ex)
                {
                    var errorMsg = String.Format("Transacton aborted while invoking the method {0}", invocation.Method.Name);
                    logger.Warn(errorMsg, ex);
                    throw new BaselineTransactionException(errorMsg, ex);
                }
                catch (SqlException ex)
                {
                    // Deadlocks are reported as BaselineTransactionException, the same as aborted
                    // transactions, while every other SQL error becomes BaselineDbException.
                    if (ex.Number == 1205)
                    {
                        //SQL Transaction deadlock
                        var errorMsg = String.Format("Transacton aborted while invoking the method {0} because " +
                            "a database resources deadlock has been detected.", invocation.Method.Name);
                        logger.Warn(errorMsg, ex);
                        throw new BaselineTransactionException(errorMsg, ex);
                    }
                    else
                    {
                        var errorMsg = String.Format("Unhandler database exception while invoking the method {0}.\n" +
                            "Desctiption: {1}\n" +
                            "SqlExceptionErrorCode: {2}", invocation.Method.Name, ex.Message, ex.ErrorCode);
                        logger.Warn(errorMsg, ex);
                        throw new BaselineDbException(errorMsg, ex);
                    }
                }
                catch (Exception ex)
                {
                    logger.Warn("The invocation to the method " + invocation.Method.Name + " threw an exception: " +
                        ex.Message + ". Aborting transaction.", ex);
                    // Any other exception is rethrown unchanged with its stack trace, and the
                    // scope is then disposed without a commit.
                    throw;
                }
                finally
                {
                    // Unregisters the scope before Complete on both success and failure, so the
                    // connection source stops reporting an active scope once the call is over.
                    if (connectionSource != null)
                        connectionSource.DeleteTransactionScope();
                }

                logger.Debug("Invoaction perfomed successfully. Commiting transaction.");

                try
                {
                    // Reached only after Proceed returned; the commit itself takes place when the
                    // using block disposes the scope.
                    tScope.Complete();
                }
                catch (Exception ex)
                {
                    logger.Error("Exception throwed when committing transaction: " + ex.Message, ex);
                    throw new BaselineTransactionException(ex.Message, ex);
                }
            }
            return retVal;
        }
    }
}
