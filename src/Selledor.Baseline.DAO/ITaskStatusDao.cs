/*
 * Declares reads of task status entries for a user SID, either for one task in one project or for
 * all entries matching a TaskStatusFilter, plus the list of trackable projects.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.DAO
{
	public interface ITaskStatusDao
	{
		TaskStatusDaoEntry ReadTaskStatus(Guid taskId, Guid projectId, SecurityIdentifier userSid);

        List<TaskStatusDaoEntry> ReadTaskStatus(TaskStatusFilter filter, SecurityIdentifier userSid);

        ProjectInfo[] GetTrackeableProjects();
	}
}
