/*
 * Declares a BaselineSessionException subtype with no members of its own. Its four constructors
 * pass a message, an inner exception, or serialized state straight through to the base class.
 */
using System;

namespace Selledor.Baseline
{
    [Serializable]
    public class InvalidSessionComponentException : BaselineSessionException
    {
        public InvalidSessionComponentException()
        {
        }

        public InvalidSessionComponentException(string message)
            : base(message)
        {
        }

        public InvalidSessionComponentException(string message, Exception e)
            : base(message, e)
        {
        }

        /// <summary>
        /// Deserialization relies on this constructor together with the Serializable attribute, so
        /// the type can be rebuilt from stored data.
        /// </summary>
        public InvalidSessionComponentException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

    }

}
