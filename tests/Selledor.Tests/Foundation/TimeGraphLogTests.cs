/*
 * Checks three foundation pieces through their public calls: working-day arithmetic on a calendar
 * with one holiday, ordering and cycle checks on small directed graphs, and an in-memory logger
 * filtered by level. Each calendar test starts from a fresh calendar built by Calendar(), so marks
 * added in one test never reach another. The graph and log tests build their own small inputs and
 * assert the order, membership and counts that come back.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.Log;
using Selledor.Utils.Graph;
using Selledor.Utils.Time;
using Xunit;

namespace Selledor.Tests.Foundation
{
    public class CalendarTests
    {
        // Monday 2026-03-02; Friday 2026-03-06 is a holiday.
        private static readonly DateTime Monday = new DateTime(2026, 3, 2);

        /// <summary>
        /// Builds a new calendar from the factory and marks the Friday holiday, so that Tuesday 3
        /// to Thursday 5 and then Monday 9 are the working days after Monday 2 in every test.
        /// </summary>
        private static WorkingCalendar Calendar()
        {
            WorkingCalendar calendar = new StandardIntervalBasedWorkingCalendarFactory().NewCalendar();
            calendar.AddAsNonWorkingDay(new DateTime(2026, 3, 6));
            return calendar;
        }

        [Fact]
        public void WorkingDayArithmeticSkipsWeekendsAndHolidays()
        {
            WorkingCalendar calendar = Calendar();

            // Six working days from Monday are Tue 3, Wed 4 and Thu 5, then the Friday holiday and
            // the weekend are skipped, then Mon 9, Tue 10 and Wed 11. Distance gives the nine
            // calendar days that span covers, and -6 walks the same days back.
            Assert.Equal(new DateTime(2026, 3, 11), calendar.AbsoluteDate(Monday, 6));
            Assert.Equal(9, calendar.Distance(Monday, 6));
            Assert.Equal(Monday, calendar.AbsoluteDate(new DateTime(2026, 3, 11), -6));
            // Both the day-by-day count and the weekly formula of longer ranges.
            Assert.Equal(6, calendar.WorkingDaysCount(Monday, new DateTime(2026, 3, 11)));
            // Mar 2 to Mar 30 holds 20 working days with both ends counted, and the count is 19,
            // just as 7 became 6 above. The 9 non-working days are the eight weekend days plus the
            // holiday, and 19 + 9 gives the 28 days between the dates.
            Assert.Equal(19, calendar.WorkingDaysCount(Monday, new DateTime(2026, 3, 30)));
            Assert.Equal(9, calendar.NonWorkingDaysCount(Monday, new DateTime(2026, 3, 30)));
            // A time of day keeps the date on the day its marks are stored under.
            Assert.False(calendar.IsWorkingDay(new DateTime(2026, 3, 6, 10, 0, 0)));
            // The 10:00 time of day is carried through to the result unchanged.
            Assert.Equal(new DateTime(2026, 3, 11, 10, 0, 0), calendar.AbsoluteDate(Monday.AddHours(10), 6));
        }

        [Fact]
        public void MarkingAnIntervalWorkingCutsTheHolidaysItCrosses()
        {
            WorkingCalendar calendar = Calendar();
            // Monday 16 to Friday 20 becomes one non-working range.
            calendar.AddAsNonWorkingDay(new Interval<DateTime>(new DateTime(2026, 3, 16), new DateTime(2026, 3, 20)));

            // Marking Wednesday 18 working splits the range into 16-17 and 19-20. Together with
            // the Friday 6 holiday, that gives the three intervals counted below.
            calendar.AddAsWorkingDay(new Interval<DateTime>(new DateTime(2026, 3, 18), new DateTime(2026, 3, 18)));

            Assert.True(calendar.IsWorkingDay(new DateTime(2026, 3, 18)));
            Assert.False(calendar.IsWorkingDay(new DateTime(2026, 3, 17)));
            Assert.False(calendar.IsWorkingDay(new DateTime(2026, 3, 19)));
            Assert.Equal(3, calendar.DefinedNonWorkingDaysAsIntervals().Count);
        }

        [Fact]
        public void TimePointsMoveInWorkingDaysFromTheirBase()
        {
            WorkingCalendar calendar = Calendar();
            // A static point on Monday. Four working days on lands on Monday 9, because Thursday 5
            // is only the third day and the holiday and weekend are skipped.
            var start = new StaticTimePoint(Monday, calendar);
            TimePoint finish = start.NewTimePoint(4);

            Assert.Equal(new DateTime(2026, 3, 9), finish.GetRealDate());
            // In Ending mode the base day itself counts as the first of the four, so the span ends
            // on Thursday 5.
            Assert.Equal(new DateTime(2026, 3, 5), start.GetRealDateAdding(4, TimePoint.Mode.Ending));
            Assert.Equal(4, start.DistanceInWorkingDays(new DateTime(2026, 3, 9)));
            // Moving the finish to Wednesday 11 sets its day number to 6, the same working-day
            // count as in the arithmetic test.
            finish.SetDate(new DateTime(2026, 3, 11));
            Assert.Equal(6, ((DynamicTimePoint)finish).ProjectDayNumber);
            // The two sentinel points bound a real point on both sides of the comparison
            // operators.
            Assert.True(TimePoint.MinValue < start && start < TimePoint.MaxValue);
        }
        [Fact]
        public void MarkingSingleDaysOverridesWeekendAndRanges()
        {
            WorkingCalendar calendar = Calendar();
            DateTime saturday = new DateTime(2026, 3, 7);
            // Saturday 7 is first marked non-working as a one-day range and then working as a
            // single day, and the single-day mark wins.
            calendar.AddAsNonWorkingDay(new Interval<DateTime>(saturday, saturday));
            calendar.AddAsWorkingDay(saturday);
            Assert.True(calendar.IsWorkingDay(saturday));
            // The reverse order also lets the single day win: the range 13-15 is working, yet
            // Friday 13 marked on its own is non-working.
            calendar.AddAsWorkingDay(new Interval<DateTime>(new DateTime(2026, 3, 13), new DateTime(2026, 3, 15)));
            calendar.AddAsNonWorkingDay(new DateTime(2026, 3, 13));
            Assert.False(calendar.IsWorkingDay(new DateTime(2026, 3, 13)));
        }

        [Fact]
        public void GoingBackKeepsAWorkingSaturdayReachedAtATimeOfDay()
        {
            WorkingCalendar calendar = Calendar();
            // Going back three working days from Thursday 19: Wed 18 is one, Tue 17 is now a
            // holiday, Mon 16 is two, Sunday is skipped and the working Saturday 14 is three. The
            // 10:00 time stays on the result.
            calendar.AddAsWorkingDay(new DateTime(2026, 3, 14));
            calendar.AddAsNonWorkingDay(new DateTime(2026, 3, 17));
            Assert.Equal(new DateTime(2026, 3, 14, 10, 0, 0), calendar.AbsoluteDate(new DateTime(2026, 3, 19, 10, 0, 0), -3));
        }
    }

    public class GraphTests
    {
        [Fact]
        public void TopologicalOrderPutsEverySourceBeforeItsTargets()
        {
            var graph = new Graph<string>();
            graph.AddNodes(new[] { "a", "b", "c", "d" });
            graph.AddEdgeBetween("a", "b");
            graph.AddEdgeBetween("a", "c");
            graph.AddEdgeBetween("b", "d");
            graph.AddEdgeBetween("c", "d");

            // A diamond where a leads to b and c, and both lead to d. A valid order puts a before
            // its targets and both b and c before d, and the first level holds only a.
            List<string> order = GraphTools.CreateTopologicalOrder(graph);

            Assert.Equal(4, order.Count);
            Assert.True(order.IndexOf("a") < order.IndexOf("b"));
            Assert.True(order.IndexOf("c") < order.IndexOf("d"));
            Assert.Equal(new[] { "a" }, GraphTools.CreateLevelOrder(graph)[0]);
        }

        [Fact]
        public void CyclesAreFoundBeforeAndAfterTheyAreClosed()
        {
            var graph = new Graph<int>();
            graph.AddNodes(new[] { 1, 2, 3 });
            graph.AddEdgeBetween(1, 2);
            graph.AddEdgeBetween(2, 3);

            // With 1 to 2 to 3, an edge from 3 to 1 would close a loop, while 1 to 3 only adds a
            // shortcut. Neither call adds the edge, so the graph still has no cycle.
            Assert.True(graph.CreatesCycle(3, 1));
            Assert.False(graph.CreatesCycle(1, 3));
            Assert.False(GraphTools.HasACycle(graph));

            // Now the closing edge is really added, and both the graph's own check and GraphTools
            // report the cycle.
            graph.AddEdgeBetween(3, 1);
            Assert.True(graph.HasCycle());
            Assert.True(GraphTools.HasACycle(graph));
        }
        [Fact]
        public void TopologicalOrderWithTwoSourcesAndALoneNode()
        {
            Graph<string> graph = new Graph<string>();
            graph.AddNodes(new[] { "a", "b", "c", "d", "e" });
            graph.AddEdgeBetween("a", "c");
            graph.AddEdgeBetween("b", "c");
            graph.AddEdgeBetween("c", "d");
            // Node e has no edges yet still appears in the order, so the count is 5.
            List<string> order = GraphTools.CreateTopologicalOrder(graph);
            Assert.Equal(5, order.Count);
            Assert.True(order.IndexOf("a") < order.IndexOf("c") && order.IndexOf("b") < order.IndexOf("c") && order.IndexOf("c") < order.IndexOf("d"));
        }
        [Fact]
        public void AddingANodeAgainKeepsItsLinks()
        {
            Graph<string> graph = new Graph<string>();
            graph.AddNodes(new[] { "a", "b" });
            graph.AddEdgeBetween("a", "b");
            // Adding a and b again, singly and as a list, must not reset their edge lists.
            graph.AddNode("a");
            graph.AddNodes(new[] { "b" });

            Assert.Equal(new[] { "b" }, graph.Successors("a"));
            Assert.Equal(new[] { "a" }, graph.Predecessors("b"));
        }
    }

    public class LogTests
    {
        [Fact]
        public void MemoryLoggerEntriesAreFilteredByLevel()
        {
            var logger = new MemoryLogger();
            logger.Info("info");
            // WarnFormat fills the placeholder, so the entry's message becomes "warn 1".
            logger.WarnFormat("warn {0}", 1);
            logger.Error("error", new InvalidOperationException());
            logger.Debug("debug");
            logger.Warn("warn 2");

            // With only warnings and errors shown, the filter drops the info and debug entries and
            // keeps the rest in the order they were logged.
            var filter = new MultiLevelLogEntriesFilter { ShowWarning = true, ShowError = true };
            IList<LogEntry> shown = logger.FilterLogEntries(filter);

            Assert.Equal(new[] { "warn 1", "error", "warn 2" }, new List<LogEntry>(shown).ConvertAll(e => e.Message));
            Assert.Equal(2, logger.WarningLogEntries.Count);
            // Error keeps the exception object with its entry.
            Assert.IsType<InvalidOperationException>(logger.ErrorLogEntries[0].Exception);
            // DummyLogger takes the call without throwing, and nothing else about it is checked.
            new DummyLogger().Fatal("dropped");
        }
    }
}
