/*
 * Declares two serializable exception types. BaselineSessionException may be created with no
 * message. BaselineException always needs a message. In both, the protected constructor that takes
 * SerializationInfo lets the runtime rebuild the exception when it is deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Selledor.Baseline
{
    /// <summary>
    /// Base of the errors about a client's session with the server.
    /// </summary>
    [Serializable]
    public class BaselineSessionException : Exception
    {
        public BaselineSessionException()
        {
        }

        public BaselineSessionException(string message)
            : base(message)
        {
        }

        public BaselineSessionException(string message, Exception e)
            : base(message, e)
        {
        }

        protected BaselineSessionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class BaselineException : Exception
    {
        public BaselineException(string message)
            : base(message)
        {
        }

        public BaselineException(string message, Exception e)
            : base(message, e)
        {
        }

        protected BaselineException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
