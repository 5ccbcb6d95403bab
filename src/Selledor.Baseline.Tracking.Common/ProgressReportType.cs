namespace Selledor.Baseline.Tracking.Common
{
	/// <summary>
	/// Report type.
	/// </summary>
	public enum ProgressReportType {
		/// <summary>
		/// The task will start.
		/// </summary>
		TaskStarted,

		/// <summary>
		/// The task was fnished.
		/// </summary>
		TaskFinished,

		/// <summary>
		/// The task was delayed.
		/// </summary>
		TaskDelayed,

		/// <summary>
		/// The task was registered as in progress.
		/// </summary>
		TaskUpdated,

		/// <summary>
		/// The task was finished while its branching predecesor is not, so it's rean begun.
		/// </summary>
		TaskReopened,

		/// <summary>
		/// A desition was made for a branch task
		/// </summary>
		BranchDecision
	}

}
