/*
 * Gathers the abstract model behind the timeline: the point, distance, attribute and painter
 * interfaces, an interval built from two points, and the event arguments and handler delegates the
 * control raises. TimeLineInterval compares points only through the points' own methods, so it
 * works with any ITimeLinePoint implementation, including infinite points. Event arguments that
 * take a list copy it into a new list at construction. The selection and interval-change arguments
 * derive from CancelEventArgs, so a handler can set Cancel. Zoom decisions go to an
 * ITimeLineLayouterManager, which returns a TimeLineLayouter from an interval and the current
 * layouter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace SelleDor.Components.WinForms.TimeLine {

	#region Delegates

	public delegate void AttributeIconEventHandler(object sender, AttributeIconEventArgs e);

	public delegate void AttributeIconMouseEventHandler(object sender, AttributeIconMouseEventArgs e);

	public delegate void TimeLineIntervalChangedEventHandler(object sender, TimeLineIntervalChangedEventArgs e);

	public delegate void TimeLinePointsEventHandler(object sender, TimeLinePointsEventArgs e);

	public delegate void TimeLineSelectionChangedEventHandler(object sender, TimeLineSelectionChangedEventArgs e);

	#endregion Delegates

	#region BackgroundSpan

	/// <summary>
	/// Left and Right are plain ints with no ordering check; Color and Color2 give the span its two
	/// colours.
	/// </summary>
	public struct BackgroundSpan {
		public int Left;
		public int Right;
		public Color Color;
		public Color Color2;
	}

	#endregion BackgroundSpan

	#region AttributeIconEventArgs

	public class AttributeIconEventArgs {
		protected ITimeLinePointAttributeType attributeType;
		protected List<ITimeLinePoint> timeLinePoints;

		/// <summary>
		/// The points are copied into a fresh list, so later changes to the caller's list do not
		/// show up in the event; a null list makes AddRange throw.
		/// </summary>
		public AttributeIconEventArgs(ITimeLinePointAttributeType attributeType, IList<ITimeLinePoint> timeLinePoints) {
			this.attributeType = attributeType;
			this.timeLinePoints = new List<ITimeLinePoint>();
			this.timeLinePoints.AddRange(timeLinePoints);
		}
	
		public ITimeLinePointAttributeType AttributeType { 
			get { return this.attributeType; }
		}

		public List<ITimeLinePoint> TimeLinePoints { 
			get { return this.timeLinePoints; }
		}

	}

	#endregion AttributeIconEventArgs

	#region AttributeIconMouseEventArgs

	public class AttributeIconMouseEventArgs : MouseEventArgs {
		protected ITimeLinePointAttributeType attributeType;
		protected List<ITimeLinePoint> timeLinePoints;

		/// <summary>
		/// The mouse details are copied from me into the base MouseEventArgs, so one object carries
		/// the attribute data together with the button, click count, position and wheel delta.
		/// </summary>
		public AttributeIconMouseEventArgs(ITimeLinePointAttributeType attributeType, IList<ITimeLinePoint> timeLinePoints, MouseEventArgs me) : base(me.Button, me.Clicks, me.X, me.Y, me.Delta) {
			this.attributeType = attributeType;
			this.timeLinePoints = new List<ITimeLinePoint>();
			this.timeLinePoints.AddRange(timeLinePoints);
		}
	
		public ITimeLinePointAttributeType AttributeType { 
			get { return this.attributeType; }
		}

		public List<ITimeLinePoint> TimeLinePoints { 
			get { return this.timeLinePoints; }
		}

	}
	#endregion AttributeIconMouseEventArgs


	#region TimeLinePointsEventArgs
	public class TimeLinePointsEventArgs {
		protected IList<ITimeLinePoint> timeLinePoints;

		/// <summary>
		/// A single point is wrapped in a one-element list, so handlers always read TimeLinePoints
		/// the same way.
		/// </summary>
		public TimeLinePointsEventArgs(ITimeLinePoint timeLinePoint) {
			this.timeLinePoints = new List<ITimeLinePoint>();
			timeLinePoints.Add(timeLinePoint);
		}

		/// <summary>
		/// The field is declared as IList but always holds a List here, which is why the cast
		/// before AddRange succeeds; the caller's list is copied, not kept.
		/// </summary>
		public TimeLinePointsEventArgs(IList<ITimeLinePoint> timeLinePoints) {
			this.timeLinePoints = new List<ITimeLinePoint>();
			((List<ITimeLinePoint>)this.timeLinePoints).AddRange(timeLinePoints);
		}

		public IList<ITimeLinePoint> TimeLinePoints {
			get { return this.timeLinePoints; }
		}
	}
	#endregion TimeLinePointsEventArgs

	#region TimeLineSelectionChangedEventArgs

	/// <summary>
	/// Deriving from CancelEventArgs gives handlers a Cancel flag.
	/// </summary>
	public class TimeLineSelectionChangedEventArgs :CancelEventArgs {
		protected ITimeLinePoint timeLinePointSelected;

		public TimeLineSelectionChangedEventArgs(ITimeLinePoint timeLinePointSelected) {
			this.timeLinePointSelected = timeLinePointSelected;
		}

		public ITimeLinePoint SelectedTimeLinePoint {
			get { return this.timeLinePointSelected; }
		}
	}

	#endregion TimeLineSelectionChangedEventArgs

	#region TimeLineIntervalChangedEventArgs

	public class TimeLineIntervalChangedEventArgs : CancelEventArgs {
		protected ITimeLinePoint timeLinePointLeft;
		protected ITimeLinePoint timeLinePointRight;
		protected bool bNone;

		public TimeLineIntervalChangedEventArgs(ITimeLinePoint timeLinePointLeft, ITimeLinePoint timeLinePointRight) {
			this.timeLinePointLeft = timeLinePointLeft;
			this.timeLinePointRight = timeLinePointRight;
			bNone = false;
		}

		/// <summary>
		/// This form marks that no interval remains: None becomes true, and Left and Right stay
		/// null.
		/// </summary>
		public TimeLineIntervalChangedEventArgs() {
			bNone = true;
		}

		public ITimeLinePoint Left {
			get { return this.timeLinePointLeft; }
		}

		public ITimeLinePoint Right {
			get { return this.timeLinePointRight; }
		}

		public bool None {
			get { return bNone; }
		}
	}

	#endregion TimeLineIntervalChangedEventArgs

	#region TimeLineInterval

	/// <summary>
	/// Holds an interval between two points, either of which may be infinite, together with a
	/// reference point.
	/// </summary>
	public class TimeLineInterval {
		
		private ITimeLinePoint leftLimit;
		private ITimeLinePoint rightLimit;
		private ITimeLinePoint referencePoint;

		/// <summary>
		/// Both limits are dereferenced, so neither may be null. With both limits infinite there is
		/// no finite point to take as reference, hence the exception. Otherwise the reference is
		/// the left limit unless that limit is infinite; for example, (-inf, B] takes B.
		/// </summary>
		public TimeLineInterval(ITimeLinePoint leftLimit, ITimeLinePoint rightLimit) {
			if(leftLimit.IsInfinite && rightLimit.IsInfinite)
				throw new ArgumentException("An interval without any bound must be created with a reference point");

			this.leftLimit = leftLimit;
			this.rightLimit = rightLimit;

			if(leftLimit.IsInfinite)
				referencePoint = rightLimit;
			else
				referencePoint = leftLimit;
		}

		/// <summary>
		/// This form runs no checks. It is the one to use when both sides are infinite, with the
		/// caller supplying the reference point directly.
		/// </summary>
		public TimeLineInterval(ITimeLinePoint leftLimit, ITimeLinePoint rightLimit, ITimeLinePoint referencePoint) {
			this.leftLimit = leftLimit;
			this.rightLimit = rightLimit;
			this.referencePoint = referencePoint;
		}
		
		public ITimeLinePoint LeftLimit {
			get { return leftLimit;}
		}

		public ITimeLinePoint RightLimit {
			get { return rightLimit;}
		}

		public ITimeLinePoint ReferencePoint {
			get { return referencePoint;}
		}

		/// <summary>
		/// Both sides must be finite; a half-open interval such as [A, +inf) is left-bounded only.
		/// </summary>
		public bool IsBounded {
			get { return this.IsLeftBounded && this.IsRightBounded; }
		}

		public bool IsLeftBounded {
			get { return !this.LeftLimit.IsInfinite; }
		}

		public bool IsRightBounded {
			get { return !this.RightLimit.IsInfinite; }
		}

		public bool IsBelowIntervalRightLimit(ITimeLinePoint point) {
			return point.SmallerThan(this.RightLimit);
		}

		public bool IsAboveIntervalLeftLimit(ITimeLinePoint point) {
			return point.GreaterThan(this.LeftLimit);
		}

		/// <summary>
		/// Limit matching uses Equals rather than the interface's EqualsTo, so it depends on how
		/// the point type overrides Equals.
		/// </summary>
		public bool IsRightLimit(ITimeLinePoint point) {
			return point.Equals(this.RightLimit);
		}

		public bool IsLeftLimit(ITimeLinePoint point) {
			return point.Equals(this.LeftLimit);
		}

		/// <summary>
		/// One flag covers both ends: Contains(p, true) is the same as Contains(p, true, true), a
		/// closed interval.
		/// </summary>
		public bool Contains(ITimeLinePoint point, bool bIncludeBounds) {
			return Contains(point, bIncludeBounds, bIncludeBounds);
		}

		/// <summary>
		/// A point between the limits counts regardless of the flags. A point equal to a limit
		/// counts only when that side's flag is set. Given strict GreaterThan and SmallerThan on
		/// [A, B], Contains(A, true, false) is true and Contains(B, true, false) is false.
		/// </summary>
		public bool Contains(ITimeLinePoint point, bool bIncludeLeftBound, bool bIncludeRightBound) {
			if(this.IsAboveIntervalLeftLimit(point) &&  this.IsBelowIntervalRightLimit(point)) return true;
			if(bIncludeLeftBound && this.IsLeftLimit(point)) return true;
			if(bIncludeRightBound && this.IsRightLimit(point)) return true;
			return false;
		}
	}

	#endregion TimeLineInterval

	#region TimeLineSelection

	/// <summary>
	/// Pairs a discrete timeline point with the particular ITimeLinePoint chosen within it, keeping
	/// both exactly as given.
	/// </summary>
	internal class TimeLineSelection {

		private DiscreteTimeLinePoint dtp;
		private ITimeLinePoint pointInDtp;

		public TimeLineSelection(DiscreteTimeLinePoint dtp, ITimeLinePoint pointInDtp) {
			this.dtp = dtp;
			this.pointInDtp = pointInDtp;
		}

		public ITimeLinePoint TimeLinePoint {
			get { return this.pointInDtp; }
		}

		public DiscreteTimeLinePoint DiscreteTimeLinePoint {
			get { return this.dtp; }
		}
	}

	#endregion TimeLineSelection

	#region ITimeLinePoint

	[ComVisibleAttribute(false)]
	public interface ITimeLinePoint {
		bool GreaterThan(ITimeLinePoint point);

		bool SmallerThan(ITimeLinePoint point);

		bool GreaterOrEqualsThan(ITimeLinePoint point);

		bool SmallerOrEqualsThan(ITimeLinePoint point);

		bool EqualsTo(ITimeLinePoint point);

		/// <summary>
		/// Minus produces a distance and Plus consumes one; points and distances both expose
		/// infinity flags.
		/// </summary>
		ITimeLineDistance Minus(ITimeLinePoint point);

		ITimeLinePoint Plus(ITimeLineDistance distance);

		bool IsPositiveInfinite { get; }

		bool IsNegativeInfinite { get; }

		bool IsInfinite { get; }
	
	}

	#endregion ITimeLinePoint

	#region ITimeLineDistance

	[ComVisibleAttribute(false)]
	public interface ITimeLineDistance {

		bool IsPositiveInfinite { get; }

		bool IsNegativeInfinite { get; }
	}

	#endregion ITimeLineDistance

	#region ITimeLinePointAttributeType

	/// <summary>
	/// An attribute type names itself and builds its attribute instances; each attribute refers
	/// back to its type and can be switched on or off through Enabled.
	/// </summary>
	[ComVisibleAttribute(false)]
	public interface ITimeLinePointAttributeType {

		string Name { get; }
		ITimeLinePointAttribute CreateAttribute();
	}

	#endregion ITimeLinePointAttributeType	
	
	#region ITimeLinePointAttribute

	[ComVisibleAttribute(false)]
	public interface ITimeLinePointAttribute {

		ITimeLinePointAttributeType Type {
			get;
		}

		bool Enabled {
			get; set;
		}

	}

	#endregion ITimeLinePointAttribute

	#region ITimeLinePointPainter

	/// <summary>
	/// A painter receives an outer extent (iTop, iBottom) and an inner extent (iInnerTop,
	/// iInnerBottom) and chooses which one to draw within; the painters here choose differently.
	/// </summary>
	[ComVisibleAttribute(false)]
	public interface ITimeLinePointPainter {
		void PaintTimeLinePoint(Graphics grfx, int iTop, int iBottom, int iInnerTop, int iInnerBottom, AbstractDiscreteTimeLinePointRepresentation timeLinePoint);
	}
	#endregion ITimeLinePointPainter

	#region ITimeLineLayouterManager

	public interface ITimeLineLayouterManager {
		bool CanZoomIn(TimeLineInterval interval, TimeLineLayouter currentLayouter);

		bool CanZoomOut(TimeLineInterval interval, TimeLineLayouter currentLayouter);

		TimeLineLayouter ZoomIn(TimeLineInterval interval, TimeLineLayouter currentLayouter);

		TimeLineLayouter ZoomOut(TimeLineInterval interval, TimeLineLayouter currentLayouter);

		/// <summary>
		/// Unlike zooming in and out, fitting also takes the available width and the target range
		/// given by from and to.
		/// </summary>
		TimeLineLayouter FitZoomTo(TimeLineInterval interval, TimeLineLayouter currentLayouter, int iWidth, ITimeLinePoint from, ITimeLinePoint to);
	}

	#endregion ITimeLineLayouterManager
}
