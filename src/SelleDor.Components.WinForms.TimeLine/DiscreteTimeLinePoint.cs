/*
 * Groups the time-line points that share one pixel position, or covers an interval, and keeps the
 * leftmost and rightmost of them. Each instance owns a representation. The first three
 * constructors give it a non-visible one, while the fourth builds a visible
 * DiscreteTimeLinePointRepresentation with a painter and widths. An interval-based instance has no
 * point list: adding points does nothing, TimeLinePoints is empty and Contains tests the interval.
 */
using System;
using System.Collections.Generic;

namespace SelleDor.Components.WinForms.TimeLine
{
	public class DiscreteTimeLinePoint
	{
		private int iPosition;
		private TimeLineInterval interval;
		private List<ITimeLinePoint> points;
		private ITimeLinePoint leftMostPoint;
		private ITimeLinePoint rightMostPoint;
		private AbstractDiscreteTimeLinePointRepresentation representation;

		public DiscreteTimeLinePoint(ITimeLinePoint point, int iPosition)
		{
			this.leftMostPoint = point;
			this.rightMostPoint = point;
			this.points = new List<ITimeLinePoint>();
			this.points.Add(point);
			this.iPosition = iPosition;
			this.representation = new NonVisibleDiscreteTimeLinePointRepresentation(this);
		}

		public DiscreteTimeLinePoint(IList<ITimeLinePoint> points, int iPosition)
		{
			// Requires at least one point, since the first element seeds both extremes.
			this.leftMostPoint = points[0];
			this.rightMostPoint = points[0];
			// Ties keep the earlier point, because only strict comparisons replace an extreme.
			foreach (ITimeLinePoint point in points)
			{
				if (point.SmallerThan(this.leftMostPoint))
					leftMostPoint = point;
				if (point.GreaterThan(this.rightMostPoint))
					rightMostPoint = point;
			}
			this.points = new List<ITimeLinePoint>();
			this.points.AddRange(points);
			this.iPosition = iPosition;
			this.representation = new NonVisibleDiscreteTimeLinePointRepresentation(this);
		}

		public DiscreteTimeLinePoint(TimeLineInterval interval, int iPosition)
		{
			this.leftMostPoint = interval.LeftLimit;
			this.rightMostPoint = interval.RightLimit;
			this.interval = interval;
			this.iPosition = iPosition;
			this.representation = new NonVisibleDiscreteTimeLinePointRepresentation(this);
		}

        public DiscreteTimeLinePoint(ITimeLinePoint point, int iPosition, TimeLine timeLine, ITimeLinePointPainter painter, int iWidth, int iSelectableWidth)
        {
            this.leftMostPoint = point;
            this.rightMostPoint = point;
            this.points = new List<ITimeLinePoint>();
            this.points.Add(point);
            this.iPosition = iPosition;
            this.representation = new DiscreteTimeLinePointRepresentation(timeLine ,this, painter, iWidth, iSelectableWidth);
        }

		/// <summary>
		/// Does nothing for interval-based instances. The leftmost and rightmost points are not
		/// updated here and stay as the constructor set them.
		/// </summary>
		public void AddTimeLinePoint(ITimeLinePoint point)
		{
            if (this.points != null)
			    this.points.Add(point);
		}

		public int TimeLinePosition
		{
			get { return iPosition; }
		}

		public ITimeLinePoint LeftMostTimeLinePoint
		{
			get { return leftMostPoint; }
		}

		public ITimeLinePoint RightMostTimeLinePoint
		{
			get { return rightMostPoint; }
		}

		public IList<ITimeLinePoint> TimeLinePoints
		{
			get 
			{
                // Callers get a read-only view of the live list, or a new empty list when the
                // instance wraps an interval.
                return this.points != null ? this.points.AsReadOnly() : new List<ITimeLinePoint>();
			}
		}

		public AbstractDiscreteTimeLinePointRepresentation Representation
		{
			get { return representation; }
			set { representation = value; }
		}

		public bool Contains(ITimeLinePoint point)
		{
			// Point lists match through Equals, so DateTimePoints match by value and infinite
			// points never match.
			if (interval != null) return interval.Contains(point, true, false);
			else return this.points.Contains(point);
		}
	}
}
