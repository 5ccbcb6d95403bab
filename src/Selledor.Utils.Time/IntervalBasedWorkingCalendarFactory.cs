/*
 * Creates a new interval-based calendar with no days off and nothing defined.
 */
namespace Selledor.Utils.Time
{
  public class IntervalBasedWorkingCalendarFactory: WorkingCalendarFactory
  {
    public WorkingCalendar NewCalendar()
    {
      return new IntervalBasedWorkingCalendar();
    }
  }
}
