/*
 * Exception that records the source and target anchor containers of a relationship that cannot be
 * modified, and exposes them through Source and Target.
 */
using System;

namespace Selledor.Baseline.ProjectModel
{
    public class RelationshipCannotBeModifiedException : ProjectException
    {
        IAnchorContainer source;
        IAnchorContainer target; 

        public RelationshipCannotBeModifiedException(IAnchorContainer source, IAnchorContainer target)
        {
            this.source = source;
            this.target = target; 
        }

        /// <summary>
        /// The message and inner-exception constructors pass those values to ProjectException,
        /// while the two-argument constructor calls the base with no arguments.
        /// </summary>
        public RelationshipCannotBeModifiedException(IAnchorContainer  source, IAnchorContainer target, String message)
            :base(message)
        {
            this.source = source;
            this.target = target;
        }

        public RelationshipCannotBeModifiedException(IAnchorContainer source, IAnchorContainer target, String message, Exception innerException)
        : base(message, innerException)
        {
            this.source = source;
            this.target = target;
        }

        public IAnchorContainer Source { get { return source; } }
        public IAnchorContainer Target { get { return target; } }
    }
}
