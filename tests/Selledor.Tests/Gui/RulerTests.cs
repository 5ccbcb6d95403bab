/*
 * Checks the baseline result ruler: how ValueScreenConversor maps values to pixels and back, where
 * LittleTriangle handles land on the axes, how RulerComponent labels time results and picks its
 * time mode as calendar, input type and risk change, and how a negative duration is written and
 * coloured. The component tests set menu, control, calendar and input type before CurrentMode, and
 * expect later changes to update the time mode and menu in place.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.Indicators;
using Selledor.Baseline.GUI.Common.Ruler;
using Selledor.Utils.Time;
using Xunit;
using Risk = Selledor.Baseline.GUI.Common.GenericBaselineResultControl.TypeOfRisk;
using Input = Selledor.Baseline.GUI.Common.GenericBaselineResultControl.TimeInputType;
using Selledor.Baseline.GUI.Common.ValueHandlers;

namespace Selledor.Tests.Gui
{
    public class RulerTests
    {
        [Fact]
        public void ValuesMapToTheScreenAndBackWithTheVerticalAxisGrowingUp()
        {
            // The box spans x 10 to 210 and y 20 to 120, and vertical values run from 0 at its
            // bottom edge to 50 at its top.
            var conversor = new ValueScreenConversor(new Rectangle(10, 20, 200, 100), 0, 50);
            conversor.FirstHValue = 100;
            conversor.LastHValue = 300;

            // 200 units over 200 px is one pixel per unit, so 250 lands at 10 + 150 = 160, and 160
            // maps back to 250.
            Assert.Equal(10, conversor.ValueToScreenCoordsH(100));
            Assert.Equal(160, conversor.ValueToScreenCoordsH(250));
            Assert.Equal(250, conversor.ScreenToValueH(160));
            Assert.Equal(120, conversor.ValueToScreenCoordsV(0));
            Assert.Equal(20, conversor.ValueToScreenCoordsV(50));
            // Vertical values take two pixels per unit counted up from y 120, so y 100 is 20 px
            // up, which is value 10.
            Assert.Equal(10, conversor.ScreenToValueY(100));

            // An indicator's handles sit on the axes at their values, tips pointing into the box.
            var bottom = new LittleTriangle(TypeOfTriangle.Horizontal, conversor);
            var left = new LittleTriangle(TypeOfTriangle.Vertical, conversor);
            bottom.GlobalRectangle = left.GlobalRectangle = new Rectangle(0, 10, 220, 130);
            bottom.Value = 250;
            left.Value = 25;
            // The bottom handle takes its y from the outer box's bottom, 10 + 130 = 140, and the
            // left one its x, 0; the conversor gives the other coordinate, so 25 becomes y 120 −
            // 50 = 70.
            Assert.Equal(new Point(160, 140), bottom.GetTrianglePoint());
            Assert.Equal(new Point(0, 70), left.GetTrianglePoint());
        }

        [Fact]
        public void TimeResultsAreLabelledInWorkingDaysFromTheBaseDate()
        {
            WorkingCalendar calendar = new StandardIntervalBasedWorkingCalendarFactory().NewCalendar();
            var menu = new ContextMenuStrip();
            var ruler = new RulerComponent();
            ruler.ContextualMenuControl = menu;
            ruler.Control = new GenericBaselineGraphicControl();
            ruler.WorkingCalendar = calendar;
            ruler.TimeInputMode = Input.Date;
            ruler.BaseDate = new DateTime(2026, 3, 2);

            ruler.CurrentMode = Risk.Time;

            // With a calendar, time opens on completion dates: the count and the date it falls on.
            Assert.Equal(TimeMode.Finalization, ruler.CurrentTimeMode);
            ruler.ValueHandler.LoadValue(5);
            // Five working days from the base date fall seven calendar days later on this
            // calendar.
            Assert.Equal("5\n(" + new DateTime(2026, 3, 9).ToShortDateString() + ")", ruler.ValueHandler.ConvertToString());
            Assert.Equal(3, menu.Items.OfType<ToolStripMenuItem>().Count());

            ruler.CurrentTimeMode = TimeMode.WorkingDays;
            ruler.ValueHandler.LoadValue(5.4);
            // In working-day mode the label is the bare count, without its fraction and without a
            // date.
            Assert.Equal("5", ruler.ValueHandler.ConvertToString());

            // Duration input has no working-day axis: the ruler moves to completion dates.
            ruler.TimeInputMode = Input.Duration;
            Assert.Equal(TimeMode.Finalization, ruler.CurrentTimeMode);
            Assert.Equal(2, menu.Items.OfType<ToolStripMenuItem>().Count());
        }

        [Fact]
        public void TimeReopensOnCompletionDatesWhenItWasLeftOnWorkingDaysAndInputBecameDuration()
        {
            var ruler = new RulerComponent();
            ruler.ContextualMenuControl = new ContextMenuStrip();
            ruler.Control = new GenericBaselineGraphicControl();
            ruler.WorkingCalendar = new StandardIntervalBasedWorkingCalendarFactory().NewCalendar();
            ruler.TimeInputMode = Input.Date;
            ruler.CurrentMode = Risk.Time;
            ruler.CurrentTimeMode = TimeMode.WorkingDays;
            ruler.CurrentMode = Risk.Cost;
            ruler.TimeInputMode = Input.Duration;
            ruler.CurrentMode = Risk.Time;
            // The input type changed while cost was shown, so returning to time must still leave
            // the working-day mode it was left in.
            Assert.Equal(TimeMode.Finalization, ruler.CurrentTimeMode);
        }

        [Fact]
        public void ANegativeDurationKeepsItsSign()
        {
            var handler = new NumberedDateValueHandler();
            handler.LoadValue(-400.0);
            // The minus sign leads the whole year, month and day text, and that same text is drawn
            // in red.
            Assert.Equal("-1y1m5d", handler.ConvertToString());
            Assert.Same(Brushes.Red, handler.GetStringBrush(handler.ConvertToString()));
        }
    }
}
