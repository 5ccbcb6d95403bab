using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelleDor.Components.WinForms.TimeLine
{
    /// <summary>
    /// The test launcher's window: hosts the date time line the way its COM host does (bounds, a
    /// start, a finish and a few revisions) and takes the date or interval the user picks from the
    /// control's events: a picked date gets a user marker, and the title shows the pick.
    /// </summary>
    public class Form1 : Form
    {
        private readonly DateTimeLine.DateTimeLine dateTimeLine = new DateTimeLine.DateTimeLine();

        public Form1()
        {
            Text = "TimeLine";
            ClientSize = new Size(900, 180);
            dateTimeLine.Dock = DockStyle.Fill;
            Controls.Add(dateTimeLine);

            DateTime start = DateTime.Today.AddDays(-20), finish = DateTime.Today.AddDays(40);
            dateTimeLine.SetBounds(start.AddDays(-7), finish.AddDays(7), false, false);
            dateTimeLine.AddStart(start);
            dateTimeLine.AddFinish(finish);
            dateTimeLine.AddRevisions(new[] { start.AddDays(5), start.AddDays(18), DateTime.Today });
            dateTimeLine.AddProjectRevision(start.AddDays(30));

            dateTimeLine.DateTimeClick += dateTimeLine_DateTimeClick;
            dateTimeLine.IntervalChanged += dateTimeLine_IntervalChanged;
        }

        private void dateTimeLine_DateTimeClick(object sender, DateTimeLine.DateTimeAttributeEventArgs e)
        {
            DateTime date = e.TimeLinePoints[0];
            dateTimeLine.ClearUserMarkers();
            dateTimeLine.SetUserMarker(date);
            dateTimeLine.SelectUserMarkerAt(date, true);
            Text = "TimeLine - " + date.ToShortDateString();
        }

        private void dateTimeLine_IntervalChanged(object sender, DateTimeLine.DateTimeLineIntervalChangedEventArgs e)
        {
            Text = e.None ? "TimeLine" : "TimeLine - " +
                (e.InfiniteLeft ? "..." : e.Left.ToShortDateString()) + " to " +
                (e.InfiniteRight ? "..." : e.Right.ToShortDateString());
        }
    }
}
