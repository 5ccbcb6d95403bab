/*
 * Declares a method interceptor class, which runs as around advice in the AopAlliance interception
 * chain.
 */
using System;
using AopAlliance.Intercept;
namespace Selledor.Utils.AOP
{
	public class SecurityAroundAdvice : IMethodInterceptor
	{
		#region IMethodInterceptor Members

		public object Invoke(IMethodInvocation invocation)
		{
            throw new Exception("The method or operation is not implemented.");
		}
        #endregion

    }
}
