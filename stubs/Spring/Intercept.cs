// Stand-in for the AopAlliance interception interfaces that Spring.NET ships in Spring.Aop: an
// around advice and the method call it wraps.
using System.Reflection;

namespace AopAlliance.Intercept
{
    public interface IMethodInvocation
    {
        MethodInfo Method { get; }

        /// <summary>Goes on to the next interceptor or the target and returns its result.</summary>
        object Proceed();
    }

    public interface IMethodInterceptor
    {
        object Invoke(IMethodInvocation invocation);
    }
}
