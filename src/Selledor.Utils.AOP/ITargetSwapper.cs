/*
 * Declares hooks that get an intercepted invocation and a target object before the call, after the
 * call, and when the call throws. The exception hook also returns a bool.
 */
using System;
using AopAlliance.Intercept;
namespace Selledor.Util.AOP
{
	/// <summary>
	/// Summary description for ITargetSwapper.
	/// </summary>
	public interface ITargetSwapper
	{
        void SwapBeforeInvocation(IMethodInvocation invocation, object targer);

        void SwapAfterInvocation(IMethodInvocation invocation, object targer);

        bool SwapOnException(IMethodInvocation invocation, object target, Exception exception);
	}
}
