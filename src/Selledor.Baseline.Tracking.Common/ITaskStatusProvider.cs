/*
 * Queries task status by ids or by filter, and lists projects.
 */
using System;

namespace Selledor.Baseline.Tracking.Common
{
	public interface ITaskStatusProvider
	{
		TaskStatus GetStatus (Guid taskId,Guid projectId);
		TaskStatus[] GetStatus (TaskStatusFilter filter);

		ProjectInfo[] GetProjects ();
	}
}
