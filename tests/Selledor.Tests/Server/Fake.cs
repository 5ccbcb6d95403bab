/*
 * Builds an implementation of an interface at run time from a RealProxy: every call on the
 * transparent proxy reaches Invoke, which records the method name and answers with whatever the
 * handler returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Selledor.Tests.Server
{
    /// <summary>
    /// An implementation of interface T whose calls go to a handler (method name, arguments) and are
    /// recorded by name.
    /// </summary>
    public class Fake<T> : RealProxy where T : class
    {
        private readonly Func<string, object[], object> handler;
        public readonly List<string> Calls = new List<string>();

        public Fake(Func<string, object[], object> handler) : base(typeof(T))
        {
            this.handler = handler;
        }

        public T Object
        {
            get { return (T)GetTransparentProxy(); }
        }

        public int CountOf(string method)
        {
            return Calls.FindAll(m => m == method).Count;
        }

        /// <summary>
        /// The name is recorded before the handler runs, so failing calls count too; an exception
        /// from the handler goes back in a ReturnMessage and is thrown at the caller.
        /// </summary>
        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            Calls.Add(call.MethodName);
            try
            {
                return new ReturnMessage(handler(call.MethodName, call.Args), null, 0, call.LogicalCallContext, call);
            }
            catch (Exception e)
            {
                return new ReturnMessage(e, call);
            }
        }
    }
}
