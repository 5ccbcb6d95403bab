/*
 * Exception that records the anchor container a mute request concerns and exposes it as Container.
 */
using System;

namespace Selledor.Baseline.ProjectModel
{
    public class TaskCantBeMuted : ProjectException
    {
        IAnchorContainer container;

        public TaskCantBeMuted(IAnchorContainer container)           
        {
            this.container = container;
        }

        /// <summary>
        /// The flag argument is not stored, so this behaves like the one-argument constructor.
        /// </summary>
        public TaskCantBeMuted(IAnchorContainer container, bool bBecauseIsMuted)
        {
            this.container = container;
        }

        /// <summary>
        /// Only the message constructors hand text to ProjectException.
        /// </summary>
        public TaskCantBeMuted(IAnchorContainer container, String message)
            : base(message)
        {
            this.container = container;
        }

        public TaskCantBeMuted(IAnchorContainer container, String message, Exception innerException)
        : base(message, innerException)
        {
            this.container = container;
        }

        public IAnchorContainer Container { get { return container; } }
    }
}
