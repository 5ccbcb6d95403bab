/*
 * Defines a BaselineSessionException subtype with no state of its own. Its constructors cover no
 * arguments, a message, a message with an inner exception, and serialized data, and each passes
 * straight to the base class.
 */
using System;

namespace Selledor.Baseline
{
    [Serializable]
    public class MethodNotSupportedSessionException : BaselineSessionException
    {
        public MethodNotSupportedSessionException()
        {
        }

        public MethodNotSupportedSessionException(string message)
            : base(message)
        {
        }

        public MethodNotSupportedSessionException(string message, Exception e)
            : base(message, e)
        {
        }

        /// <summary>
        /// This constructor rebuilds the exception from serialized data, which the Serializable
        /// attribute requires.
        /// </summary>
        public MethodNotSupportedSessionException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

}
