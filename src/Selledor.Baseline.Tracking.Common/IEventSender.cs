using System;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.Tracking.Common
{
	/// <summary>
	/// This interface provides the methods for sending invents to an agent.
	/// </summary>
	public interface IEventSender
	{
		/// <summary>
		/// Sends the indicate event to the agent.
		/// </summary>
		/// <param name="e">the event.</param>
		/// <param name="dest">the receiver.</param>
		void Send (TrackingEvent e, User dest);

		/// <summary>
		/// Remove the specified event. 
		/// </summary>
		/// <param name="e">E.</param>
		void Remove (TrackingEvent e);

		/// <summary>
		/// Removes the event with the indicated id.
		/// </summary>
		/// <param name="eventId">Event identifier.</param>
		void Remove (Guid eventId);

		/// <summary>
		/// Removes all events associated with the indicated task sent to the indicated user.
		/// </summary>
		/// <param name="taskId">Task identifier.</param>
		/// <param name="dest">User destination.</param>
		void RemoveForTask (Guid taskId,User dest);

		/// <summary>
		/// Removes all events associated 
		/// with tasks in the indicateed project.
		/// </summary>
		/// <param name="projectId">Project identifier.</param>
		void RemoveForProject (Guid projectId);

		/// <summary>
		/// Removes all events associted with the indicated task.
		/// </summary>
		/// <param name="task">Task identifier</param>
		void RemoveForTask (Guid task);
	}
}
