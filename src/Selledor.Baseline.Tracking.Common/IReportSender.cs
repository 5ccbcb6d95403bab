/*
 * Sends progress reports; pending task ids come back as a set without duplicates.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.Tracking.Common
{
	public interface IReportSender
	{
		void Send (TaskProgressReport report);

		ISet<Guid> PendingReportsTasks ();
	}
}
