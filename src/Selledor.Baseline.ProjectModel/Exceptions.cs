/*
 * Defines the exception types the project model uses, all rooted in ProjectException, so one catch
 * of ProjectException handles every failure declared here. Eight types derive from
 * ProjectException directly. IncorrectEntityTypeException sits one level deeper, under
 * EntityNotInProjectException. Each type only forwards its three constructors to its base, so
 * callers tell failures apart by type and message alone.
 */
using System;

namespace Selledor.Baseline.ProjectModel
{
    /// <summary>
    /// The root of the hierarchy. Catching it separates project-model failures from unrelated
    /// exceptions, which a catch of Exception would also take.
    /// </summary>
    public class ProjectException : Exception
    {
        public ProjectException()
            : base()
        {
        }

        public ProjectException(string message) 
            : base(message)
        {
        }

        /// <summary>
        /// Keeps a lower-level exception in InnerException when it is rethrown as a project error,
        /// so its cause and stack trace stay reachable.
        /// </summary>
        public ProjectException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// A catch for this type also handles IncorrectEntityTypeException, which derives from it.
    /// </summary>
    public class EntityNotInProjectException : ProjectException
    {
        public EntityNotInProjectException()
            : base()
        {
        }

        public EntityNotInProjectException(string message) 
            : base(message)
        {
        }

        public EntityNotInProjectException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Because this type derives from EntityNotInProjectException, a catch for it must come before
    /// any catch for that parent. C# rejects a catch clause that an earlier one already covers.
    /// </summary>
    public class IncorrectEntityTypeException : EntityNotInProjectException
    {
        public IncorrectEntityTypeException()
            : base()
        {
        }

        public IncorrectEntityTypeException(string message) 
            : base(message)
        {
        }

        public IncorrectEntityTypeException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }


    /// <summary>
    /// Derives directly from ProjectException even without the Exception suffix. Only a catch
    /// naming this type or ProjectException handles it.
    /// </summary>
    public class DateOutOfProjectRange : ProjectException
    {
        public DateOutOfProjectRange()
            : base()
        {
        }

        public DateOutOfProjectRange(string message) 
            : base(message)
        {
        }

        public DateOutOfProjectRange(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }

    public class DateIsntAWorkingDay : ProjectException
    {
        public DateIsntAWorkingDay()
            : base()
        {
        }

        public DateIsntAWorkingDay(string message) 
            : base(message)
        {
        }

        public DateIsntAWorkingDay(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Derives from ProjectException, not from EntityNotInProjectException, so a catch of
    /// EntityNotInProjectException does not handle it.
    /// </summary>
    public class ParentEntityNotInProjectException : ProjectException
    {
        public ParentEntityNotInProjectException()
            : base()
        {
        }

        public ParentEntityNotInProjectException(string message) 
            : base(message)
        {
        }

        public ParentEntityNotInProjectException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }

    public class CannotRemoveTaskException : ProjectException
    {
        public CannotRemoveTaskException()
            : base()
        {
        }

        public CannotRemoveTaskException(string message) 
            : base(message)
        {
        }

        public CannotRemoveTaskException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }

    public class RelationshipCreatesCycleException : ProjectException
    {
        public RelationshipCreatesCycleException()
            : base()
        {
        }

        public RelationshipCreatesCycleException(string message) 
            : base(message)
        {
        }

        public RelationshipCreatesCycleException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }

    public class ContainersAlreadyRelatedException : ProjectException
    {
        public ContainersAlreadyRelatedException()
            : base()
        {
        }

        public ContainersAlreadyRelatedException(string message) 
            : base(message)
        {
        }

        public ContainersAlreadyRelatedException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Like its siblings, it adds no members. Its type and the message passed in are the only
    /// details it carries.
    /// </summary>
    public class ExternalRiskConflictException : ProjectException
    {
        public ExternalRiskConflictException()
            : base()
        {
        }

        public ExternalRiskConflictException(string message) 
            : base(message)
        {
        }

        public ExternalRiskConflictException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }
    }
}
