/*
 * Declares a serializable exception whose constructors pass an optional message and inner
 * exception straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Selledor.Baseline.DAO
{
    [Serializable]
    public class NotSuchProjectException : Exception
    {

        public NotSuchProjectException()
            : base()
        {
        }

        public NotSuchProjectException(string message)
            : base(message)
        {
        }

        public NotSuchProjectException(string message, Exception e)
            : base(message, e)
        {
        }


        /// <summary>
        /// Rebuilds the exception during deserialization; the class adds no fields, so only base
        /// Exception state is restored.
        /// </summary>
        public NotSuchProjectException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
