// Stand-in for Spring.NET's Spring.Remoting.SaoFactoryObject (Spring.Services): a proxy to a
// server-activated .NET remoting object, handed on to Activator.GetObject.
using System;
using Spring.Objects.Factory;

namespace Spring.Remoting
{
    public class SaoFactoryObject : IFactoryObject
    {
        public Type ServiceInterface { get; set; }

        public string ServiceUrl { get; set; }

        public void AfterPropertiesSet()
        {
            if (ServiceInterface == null || string.IsNullOrEmpty(ServiceUrl))
                throw new ArgumentException("ServiceInterface and ServiceUrl must be set.");
        }

        public object GetObject()
        {
            return Activator.GetObject(ServiceInterface, ServiceUrl);
        }

        public bool IsSingleton
        {
            get { return false; }
        }

        public Type ObjectType
        {
            get { return ServiceInterface; }
        }
    }
}
