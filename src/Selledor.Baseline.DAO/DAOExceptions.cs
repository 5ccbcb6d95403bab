using System;
using System.Runtime.Serialization;

namespace Selledor.Baseline.DAO
{
    /// <summary>
    /// No row matches the key that was asked for.
    /// </summary>
    [Serializable]
    public class RecordNotFoundException : Exception
    {
        public RecordNotFoundException()
        {
        }

        public RecordNotFoundException(string message)
            : base(message)
        {
        }

        protected RecordNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// A row with the same key exists already.
    /// </summary>
    [Serializable]
    public class DuplicateKeyException : Exception
    {
        public DuplicateKeyException(string message)
            : base(message)
        {
        }

        public DuplicateKeyException(string message, Exception e)
            : base(message, e)
        {
        }

        protected DuplicateKeyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The database failed in a way the caller cannot act on.
    /// </summary>
    [Serializable]
    public class UnexpectedErrorException : Exception
    {
        public UnexpectedErrorException(string message, Exception e)
            : base(message, e)
        {
        }

        protected UnexpectedErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The entity named has no access records.
    /// </summary>
    [Serializable]
    public class UnknownEntityException : Exception
    {
        public UnknownEntityException(string message)
            : base(message)
        {
        }

        protected UnknownEntityException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The element asked for is not stored.
    /// </summary>
    [Serializable]
    public class ElementDoesntExistException : Exception
    {
        public ElementDoesntExistException()
        {
        }

        protected ElementDoesntExistException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// A query that must return a row returned none.
    /// </summary>
    [Serializable]
    public class NotRecordsFoundException : Exception
    {
        public NotRecordsFoundException()
        {
        }

        protected NotRecordsFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// No project row has the id asked for.
    /// </summary>
    [Serializable]
    public class ProjectNotFoundException : Exception
    {
        public ProjectNotFoundException(string message)
            : base(message)
        {
        }

        protected ProjectNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// A transaction was aborted, for instance as a deadlock victim, or could not commit.
    /// </summary>
    [Serializable]
    public class BaselineTransactionException : Exception
    {
        public BaselineTransactionException(string message, Exception e)
            : base(message, e)
        {
        }

        protected BaselineTransactionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// A database error inside a transaction other than a deadlock.
    /// </summary>
    [Serializable]
    public class BaselineDbException : Exception
    {
        public BaselineDbException(string message, Exception e)
            : base(message, e)
        {
        }

        protected BaselineDbException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

namespace Selledor.Baseline
{
    /// <summary>
    /// A configuration schema or data tree could not be read or written; the configuration sources throw it too.
    /// </summary>
    [Serializable]
    public class ConfigurationSourceException : Exception
    {
        public ConfigurationSourceException(string message)
            : base(message)
        {
        }

        public ConfigurationSourceException(string message, Exception e)
            : base(message, e)
        {
        }

        protected ConfigurationSourceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
