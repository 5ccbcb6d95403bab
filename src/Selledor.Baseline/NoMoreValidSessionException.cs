/*
 * Provides a BaselineSessionException subtype with no added members. Each of its four constructors
 * forwards a message, an inner cause, or serialization state directly to the base constructor.
 */
using System;

namespace Selledor.Baseline
{
    [Serializable]
    public class NoMoreValidSessionException : BaselineSessionException
    {
        public NoMoreValidSessionException()
        {
        }

        public NoMoreValidSessionException(string message)
            : base(message)
        {
        }

        public NoMoreValidSessionException(string message, Exception e)
            : base(message, e)
        {
        }

        /// <summary>
        /// The Serializable attribute needs this constructor so the exception can be restored from
        /// serialized data.
        /// </summary>
        public NoMoreValidSessionException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }


    }

}
