using System;
using SelleDor.Baseline.Security.Common;
using System.Collections.Generic;

namespace Selledor.Baseline.Tracking.Common
{
    /// <summary>
    /// Define an interface for reading tracking events directed to a user.
    /// </summary>
    public interface IEventReader {

        /// <summary>
        /// Read the current list of events.
        /// </summary>
        /// <returns>a list with the active events.</returns>
        List<TrackingEvent> ReadActiveEvents();

        /// <summary>
        /// Determine if new tracking event are avilable in the event source.
        /// </summary>
        /// <returns><c>true</c> if there are new events in the source, <c>false</c>otherwise.</returns>
        bool NewEventsAvailable();

        /// <summary>
        /// Determine if any kind of events are avialalbe in the source
        /// </summary>
        /// <returns><c>true</c> if event are avialable, <c>false</c>otherwise.</returns>
        bool EventsAvailable();

        /// <summary>
        /// Remove those events for the specified task.
        /// </summary>
        /// <param name="taskId">Task identifier.</param>
        void DeleteEventsForTask(Guid taskId);
    }
}
