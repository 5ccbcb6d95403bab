// Stand-in for Spring.NET's Spring.Context.IApplicationContext (Spring.Core): the object container
// a control panel hands to its plug-ins. The code only passes it along, so it has no members here.
namespace Spring.Context
{
    public interface IApplicationContext
    {
    }
}
