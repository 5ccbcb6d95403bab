/*
 * Holds the settings a Spring factory object needs to build a swapping proxy: the target object,
 * the interfaces the proxy should expose, the swapper that replaces the target around calls, and a
 * singleton flag. The container reads IsSingleton and ObjectType, and ObjectType is taken from the
 * runtime type of the configured target.
 */
using System;

using Spring.Objects.Factory;
using Selledor.Util.AOP;

namespace Selledor.Util.AOP
{
	/// <summary>
	/// Summary description for AutoSwapProxyFactoryObject.
	/// </summary>
	public class AutoSwapProxyFactoryObject : IFactoryObject
	{

        private object _target;
        /// <summary>
        /// Defaults to false, so the container treats the product as non-singleton unless
        /// configuration sets this flag.
        /// </summary>
        private bool _singleton = false;
        private Type[] _proxyInterfaces;
        private ITargetSwapper _targetSwapper;

        public object Target 
        {
            get 
            {
                return _target;
            }

            set 
            {
                _target = value;
            }
        }

        public Type[] ProxyInterfaces 
        {
            get 
            {
                return _proxyInterfaces;
            }

            set 
            {
                _proxyInterfaces = value;
            }
        }

        public ITargetSwapper TargetSwapper 
        {
            get 
            {
                return _targetSwapper;
            }

            set 
            {
                _targetSwapper = value;
            }
        }

        #region IFactoryObject Members

        public object GetObject()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsSingleton
        {
            get
            {
                return _singleton;
            }

            set
            {
                _singleton = value;
            }
        }

        public Type ObjectType
        {
            // Target must be set before this is read, because calling GetType on a null target
            // throws NullReferenceException.
            get
            {
                return _target.GetType();
            }
        }

        #endregion
    }
}
