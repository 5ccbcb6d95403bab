/*
 * Exception that carries the anchor container that could not be modified, plus a flag telling
 * whether the refusal happened because the container is muted.
 */
using System;

namespace Selledor.Baseline.ProjectModel
{
    public class ContainerCannotBeModifiedException : ProjectException
    {
        IAnchorContainer container;
        bool bBecauseIsMuted;

        public ContainerCannotBeModifiedException(IAnchorContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Only this constructor sets the muted flag; with the others BecauseIsMuted stays false.
        /// </summary>
        public ContainerCannotBeModifiedException(IAnchorContainer container, bool bBecauseIsMuted)
        {
            this.container = container;
            this.bBecauseIsMuted = bBecauseIsMuted; 
        }
        
        /// <summary>
        /// The message constructors forward their text and inner exception to ProjectException,
        /// while the first two call the base without arguments.
        /// </summary>
        public ContainerCannotBeModifiedException(IAnchorContainer container, String message)
            : base(message)
        {
            this.container = container;
        }

        public ContainerCannotBeModifiedException(IAnchorContainer container, String message, Exception innerException)
        : base(message, innerException)
        {
            this.container = container;
        }

        public IAnchorContainer Container { get { return container; } }
        public bool BecauseIsMuted { get { return bBecauseIsMuted; } }
    }
}
