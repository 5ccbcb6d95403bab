// Stand-in for Spring.NET's Spring.Threading.LogicalThreadContext (Spring.Core): data slots of the
// current logical thread, handed on to .NET's call context.
using System.Runtime.Remoting.Messaging;

namespace Spring.Threading
{
    public static class LogicalThreadContext
    {
        public static object GetData(string name)
        {
            return CallContext.GetData(name);
        }

        public static void SetData(string name, object value)
        {
            CallContext.SetData(name, value);
        }

        public static void FreeNamedDataSlot(string name)
        {
            CallContext.FreeNamedDataSlot(name);
        }
    }
}
