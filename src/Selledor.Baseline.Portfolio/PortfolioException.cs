/*
 * Declares an exception hierarchy: one base type derived from Exception and three types derived
 * from that base. Each type has the parameterless, message, and message-plus-inner-exception
 * constructors, and all of them pass straight to the base.
 */
using System;


namespace Selledor.Baseline.Portfolio
{
    /// <summary>
    /// Catching this type also catches the three types below, since they all derive from it.
    /// </summary>
    public class PortfolioException : Exception
    {
        // Constructors
        public PortfolioException() : base() { }
        public PortfolioException ( string message ) : base ( message ) { }
        /// <summary>
        /// Keeps the wrapped exception as InnerException, so its stack trace stays available.
        /// </summary>
        public PortfolioException ( string message, Exception innerException ) : base ( message, innerException ) { }
    }

    public class RelationshipCreatesCycleException : PortfolioException
    {
        // Constructors
        public RelationshipCreatesCycleException() : base() { }
        public RelationshipCreatesCycleException ( string message ) : base ( message ) { }
        public RelationshipCreatesCycleException ( string message, Exception innerException ) : base ( message, innerException ) { }
    }

    public class ContainersAlreadyRelatedException : PortfolioException
    {
        // Constructors
        public ContainersAlreadyRelatedException() : base() { }
        public ContainersAlreadyRelatedException ( string message ) : base ( message ) { }
        public ContainersAlreadyRelatedException ( string message, Exception innerException ) : base ( message, innerException ) { }
    }

    /// <summary>
    /// Like its two siblings, this type adds no members, so a handler can tell it apart only by a
    /// typed catch.
    /// </summary>
    public class ProjectsStartFinishDatesException : PortfolioException
    {
        // Constructors
        public ProjectsStartFinishDatesException() : base() { }
        public ProjectsStartFinishDatesException ( string message ) : base ( message ) { }
        public ProjectsStartFinishDatesException ( string message, Exception innerException ) : base ( message, innerException ) { }
    }
}
