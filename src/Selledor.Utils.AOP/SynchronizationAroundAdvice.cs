/*
 * Lets only one call at a time run through a given advice instance, and logs each intercepted
 * method name at debug level.
 */
using log4net;
using AopAlliance.Intercept;

namespace Selledor.Utils.AOP
{
    class SynchronizationAroundAdvice : IMethodInterceptor
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(SynchronizationAroundAdvice));

        #region IMethodInterceptor Members

        public object Invoke(IMethodInvocation invocation)
        {
            object returnedValue;

            // The lock is held for the whole of Proceed, so a slow call blocks every other call
            // sharing this instance. Calls through separate instances do not wait for each other.
            lock (this)
            {
                logger.Debug("Intercepting method " + invocation.Method.Name);
                returnedValue = invocation.Proceed();
            }                            

            return returnedValue;
        }

        #endregion
    }
}
