/*
 * Drives the date time line hosted on Form1 by raising mouse handlers on its inner TimeLine
 * control at set pixels on the strip, then reads back picked dates, dragged intervals, zoom
 * effects and the form's title. Each form test shows the form and pumps pending messages before
 * finding its single DateTimeLine and the TimeLine inside it. A last test checks, on a bare
 * TimeLine, the offset used when an interval is centred around a reference point.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SelleDor.Components.WinForms.TimeLine;
using SelleDor.Components.WinForms.TimeLine.DateTimeLine;
using Xunit;

namespace Selledor.Tests.Gui
{
    public class TimeLineTests
    {
        // The middle of the time line strip, in the control's coordinates.
        private const int StripY = 36;

        /// <summary>
        /// Builds a single left-button press at x on the strip's middle row.
        /// </summary>
        private static MouseEventArgs At(int x)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, StripY, 0);
        }

        /// <summary>
        /// Raises press, click and release in the order a real click produces them.
        /// </summary>
        private static void Click(Control timeLine, int x)
        {
            ChartTestData.Raise(timeLine, "OnMouseDown", At(x));
            ChartTestData.Raise(timeLine, "OnClick", EventArgs.Empty);
            ChartTestData.Raise(timeLine, "OnMouseUp", At(x));
        }

        [Fact]
        public void TheFormTakesAPickedDateAndADraggedInterval()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                Application.DoEvents();
                DateTimeLine dateTimeLine = form.Controls.OfType<DateTimeLine>().Single();
                Control timeLine = dateTimeLine.Controls.OfType<TimeLine>().Single();

                DateTime? clicked = null;
                dateTimeLine.DateTimeClick += (s, e) => clicked = e.TimeLinePoints.Single();
                // A click at pixel 150 picks one date strictly inside the visible bounds, and the
                // form writes that date into its title.
                Click(timeLine, 150);
                Assert.NotNull(clicked);
                DateTime from = clicked.Value;
                Assert.True(from > dateTimeLine.LeftBound && from < dateTimeLine.RightBound);
                Assert.Equal("TimeLine - " + from.ToShortDateString(), form.Text);

                DateTimeLineIntervalChangedEventArgs changed = null;
                dateTimeLine.IntervalChanged += (s, e) => changed = e;
                // Pressing at the same pixel 150 and releasing at 600 drags an interval whose left
                // end is the date clicked before, and the title then shows both ends.
                ChartTestData.Raise(timeLine, "OnMouseDown", At(150));
                ChartTestData.Raise(timeLine, "OnMouseMove", At(160));
                ChartTestData.Raise(timeLine, "OnMouseMove", At(600));
                ChartTestData.Raise(timeLine, "OnMouseUp", At(600));

                Assert.NotNull(changed);
                Assert.False(changed.None);
                Assert.Equal(from, changed.Left);
                Assert.True(changed.Right > from.AddDays(5));
                Assert.True(dateTimeLine.HasSelectedInterval);
                Assert.Equal(changed.Right, dateTimeLine.SelectedIntervalRight);
                Assert.Equal("TimeLine - " + from.ToShortDateString() + " to " + changed.Right.ToShortDateString(), form.Text);
            }
        }

        [Fact]
        public void ZoomingInNarrowsTheDatesUnderTheSameStretchOfScreen()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                Application.DoEvents();
                DateTimeLine dateTimeLine = form.Controls.OfType<DateTimeLine>().Single();
                Control timeLine = dateTimeLine.Controls.OfType<TimeLine>().Single();
                DateTime picked = DateTime.MinValue;
                dateTimeLine.DateTimeClick += (s, e) => picked = e.TimeLinePoints.Single();
                // Measures how much time the 450 px between pixels 150 and 600 cover, by clicking
                // at each end and subtracting the picked dates.
                Func<TimeSpan> span = () =>
                {
                    Click(timeLine, 150);
                    DateTime left = picked;
                    Click(timeLine, 600);
                    return picked - left;
                };

                TimeSpan before = span();
                // One zoom in followed by two zoom outs must leave the same pixels covering more
                // time than at first.
                dateTimeLine.ZoomIn(dateTimeLine.MiddlePoint);
                TimeSpan zoomedIn = span();
                dateTimeLine.ZoomOut(dateTimeLine.MiddlePoint);
                dateTimeLine.ZoomOut(dateTimeLine.MiddlePoint);

                Assert.True(zoomedIn < before && zoomedIn > TimeSpan.Zero);
                Assert.True(span() > before);
            }
        }
        [Fact]
        public void OneUniformDateOrRevisionIsGivenWithoutDividingByZero()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                Application.DoEvents();
                DateTimeLine dateTimeLine = form.Controls.OfType<DateTimeLine>().Single();
                DateTime from = dateTimeLine.LeftBound, to = dateTimeLine.RightBound;
                // With the whole visible range selected, asking for one date gives only the left
                // end, asking for none gives an empty result, and one revision gives exactly one.
                dateTimeLine.SelectInterval(from, to);
                Assert.Equal(new[] { from }, dateTimeLine.GetUniformDistributionOfDatesInInterval(1));
                Assert.Empty(dateTimeLine.GetUniformDistributionOfDatesInInterval(0));
                Assert.Single(dateTimeLine.GetRevisionsInSelectedInterval(1));
            }
        }

        [Fact]
        public void AFittingIntervalIsCentredWhateverItsReferencePoint()
        {
            // At one hour per 60 px, 8:00..12:00 is 240 px and the reference 10:00 puts the left
            // bound at pixel -120; centring must show it at x (Width - 240) / 2.
            TimeLine timeLine = new TimeLine();
            DateTime day = new DateTime(2026, 3, 2);
            timeLine.SetTimeLineBoundsWithReferencePoint(new DateTimePoint(day.AddHours(8)), new DateTimePoint(day.AddHours(12)), new DateTimePoint(day.AddHours(10)));
            // The offset is counted from the reference point, so the left bound is drawn at offset
            // − 120; with a width of 500 that is 250 − 120 = 130, leaving 130 px on each side of
            // the 240 px interval.
            Assert.Equal((timeLine.Width - 240) / 2 + 120, timeLine.TimeLineOffset);
        }
    }
}
