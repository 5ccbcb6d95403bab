/*
 * Declares an empty class that has only a public parameterless constructor.
 */
namespace Selledor.Util.AOP
{
    /// <summary>
    /// Summary description for CaoProxyFactoryObject.
    /// </summary>
    public class CaoProxyFactoryObject
    {
        public CaoProxyFactoryObject() {}
    }
}
