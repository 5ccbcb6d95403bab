/*
 * Gives access to task progress reports, directly or through an iterator.
 */
namespace Selledor.Baseline.Tracking.Common
{
	public interface IReportReader
	{
		bool MoreReportsAvailable ();
		TaskProgressReport GetReport ();
		void Remove ();

		IReportIterator GetIterator ();
	}
}
