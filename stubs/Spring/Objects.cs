// Stand-in for Spring.NET's Spring.Objects.Factory.IFactoryObject (Spring.Core): an object that
// makes the object a container hands out under its name.
using System;

namespace Spring.Objects.Factory
{
    public interface IFactoryObject
    {
        object GetObject();

        bool IsSingleton { get; }

        Type ObjectType { get; }
    }
}
