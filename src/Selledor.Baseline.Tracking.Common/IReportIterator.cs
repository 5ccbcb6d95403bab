namespace Selledor.Baseline.Tracking.Common
{
	/// <summary>
	/// Walks progress reports one by one; RemoveCurrent applies to the report GetNext returned
	/// last.
	/// </summary>
	public interface IReportIterator
	{

		/// <summary>
		/// Determines whether more reports remain.
		/// </summary>
		/// <returns><c>true</c>, if more reports remain, <c>false</c> otherwise.</returns>
		bool HasMore ();

		/// <summary>
		/// Gets the next.
		/// </summary>
		/// <returns>The next.</returns>
		TaskProgressReport GetNext ();

		/// <summary>
		/// Removes the current.
		/// </summary>
		void RemoveCurrent ();
	}
}
