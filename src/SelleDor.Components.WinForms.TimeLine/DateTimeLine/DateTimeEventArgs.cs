/*
 * Event-argument types that carry DateTime values for time-line events. The mouse variants copy
 * the button, click count, coordinates and wheel delta from an existing MouseEventArgs and add the
 * time points. The list-based types copy the given points into their own list. The selection and
 * interval types derive from CancelEventArgs, so a handler can set Cancel, and their parameterless
 * constructors mark the "None" case.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
    public class DateTimeAttributeMouseEventArgs : MouseEventArgs
    {
        protected List<DateTime> points;

        public DateTimeAttributeMouseEventArgs(IList<DateTime> points, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            // The points are copied, so later changes to the caller's list do not show up here.
            // TimeLinePoints hands out this internal list itself, so edits made through it do
            // change the event data.
            this.points = new List<DateTime>();
            this.points.AddRange(points);
        }

        public IList<DateTime> TimeLinePoints
        {
            get { return points; }
        }
    }

	public class DateTimeAttributeEventArgs
	{
		protected List<DateTime> points;

		/// <summary>
		/// Wraps a single point as a list with one element, so handlers read both cases through
		/// TimeLinePoints.
		/// </summary>
		public DateTimeAttributeEventArgs(DateTime points)
		{
			this.points = new List<DateTime>();
			this.points.Add(points);
		}

		public DateTimeAttributeEventArgs(IList<DateTime> points)
		{
			this.points = new List<DateTime>();
			this.points.AddRange(points);
		}

		public IList<DateTime> TimeLinePoints
		{
			get { return points; }
		}
	}

    public class DateTimeLineMouseEventArgs : MouseEventArgs
    {
        protected DateTime point;

        public DateTimeLineMouseEventArgs(DateTime point, MouseEventArgs me)
            : base(me.Button, me.Clicks, me.X, me.Y, me.Delta)
        {
            this.point = point;
        }

        public DateTime TimeLinePoint
        {
            get { return point; }
        }
    }

    public class DateTimeLineSelectionChangedEventArgs : System.ComponentModel.CancelEventArgs
    {
        protected DateTime point;
        protected bool bNone;

        public DateTimeLineSelectionChangedEventArgs(DateTime point)
        {
            this.point = point;
            this.bNone = false;
        }

        /// <summary>
        /// None case: the point is set to DateTime.Now only so the field holds a value; check None
        /// before reading SelectedTimeLinePoint.
        /// </summary>
        public DateTimeLineSelectionChangedEventArgs()
        {
            this.point = DateTime.Now;
            this.bNone = true;
        }

        public DateTime SelectedTimeLinePoint
        {
            get { return point; }
        }

        public bool None
        {
            get { return bNone; }
        }
    }

    public class DateTimeLineIntervalChangedEventArgs : System.ComponentModel.CancelEventArgs
    {
        protected DateTime left;
        protected DateTime right;
        /// <summary>
        /// Only the four-argument constructor sets the two infinite flags; they are read back
        /// through InfiniteLeft and InfiniteRight.
        /// </summary>
        protected bool bInifniteLeft;
        protected bool bInifiniteRight;
        protected bool bNone;

        public DateTimeLineIntervalChangedEventArgs(DateTime left, DateTime right, bool bInifniteLeft, bool bInifiniteRight)
        {
            this.left = left;
            this.right = right;
            this.bInifniteLeft = bInifniteLeft;
            this.bInifiniteRight = bInifiniteRight;
            this.bNone = false;
        }

        /// <summary>
        /// None case: Left and Right stay default(DateTime) and both infinite flags stay false.
        /// </summary>
        public DateTimeLineIntervalChangedEventArgs()
        {
            this.bNone = true;
        }

        public bool InfiniteLeft
        {
            get { return bInifniteLeft; }
        }

        public bool InfiniteRight
        {
            get { return bInifiniteRight; }
        }

        public DateTime Left
        {
            get { return left; }
        }

        public DateTime Right
        {
            get { return right; }
        }

        public bool None
        {
            get { return bNone; }
        }
    }
}
