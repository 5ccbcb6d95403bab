/*
 * Marks a call as local by setting the log4net thread property IsLocalInvocation to true while the
 * intercepted method runs. Afterwards it puts back the value that was there before, so a nested
 * call does not clear the marker set by an outer call.
 */
using AopAlliance.Intercept;
using log4net;

namespace Selledor.Utils.AOP
{
    public class LocalInvocationMarkerAroundAdvice : IMethodInterceptor
    {
        public static readonly string IS_LOCAL_INVOCATION = "IsLocalInvocation";

        public object Invoke(IMethodInvocation invocation)
        {
            object previous = ThreadContext.Properties[IS_LOCAL_INVOCATION];
            ThreadContext.Properties[IS_LOCAL_INVOCATION] = true;
            try
            {
                return invocation.Proceed();
            }
            finally
            {
                // When no earlier value exists, the property is set to false instead of removed.
                // After the first call the key is always present on this thread.
                ThreadContext.Properties[IS_LOCAL_INVOCATION] = previous ?? false;
            }
        }
    }
}
