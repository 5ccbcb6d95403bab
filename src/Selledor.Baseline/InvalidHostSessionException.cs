/*
 * Defines an exception that derives from BaselineSessionException and adds no members. It can be
 * thrown with or without a message or inner exception, and it can be rebuilt from serialized data.
 */
using System;

namespace Selledor.Baseline
{
    [Serializable]
    public class InvalidHostSessionException : BaselineSessionException
    {
        public InvalidHostSessionException()
        {
        }

        public InvalidHostSessionException(string message)
            : base(message)
        {
        }

        public InvalidHostSessionException(string message, Exception e)
            : base(message, e)
        {
        }

        /// <summary>
        /// This constructor restores the exception during deserialization and works with the
        /// Serializable attribute.
        /// </summary>
        public InvalidHostSessionException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

}
