using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine
{
	/// <summary>
	///  Base class for the visual representation of a time line point
	///  
	/// </summary>
	public abstract class AbstractDiscreteTimeLinePointRepresentation
	{
		DiscreteTimeLinePoint discreteTimeLinePoint;

		#region ALL ABSTRACT METHODS!

			//all representations must implement this methods
		public abstract int Width{get;}

		public abstract int SelectableWidth{get;}
	
		public abstract Rectangle SelectableBounds(int iTop, int iBottom);

		public abstract Rectangle Bounds(int iTop, int iBottom);

		public abstract bool Hovered  {get;}
	
		public abstract bool HoveredEnd {get;}

		public abstract bool MenuSelected {get;}

		public abstract bool Selected {get;}

		public abstract void Invalidate();

		internal abstract void Internal_SetHoveredValue(bool bValue);

		internal abstract void Internal_SetHoveredEndValue(bool bValue);

		internal abstract void Internal_SetMenuSelectedValue(bool bValue);

		internal abstract void Internal_SetSelectedValue(bool bValue);

		#endregion

		#region ALL COMMON METHODS

		public AbstractDiscreteTimeLinePointRepresentation(DiscreteTimeLinePoint discreteTimeLinePoint)
		{
			this.discreteTimeLinePoint = discreteTimeLinePoint;
		}


		/// <summary>
		/// The painter the time line draws this point with; a point that is not shown has none.
		/// </summary>
		public virtual ITimeLinePointPainter Painter
		{
			get { return null; }
		}

		public DiscreteTimeLinePoint DiscreteTimeLinePoint
		{
			get { return discreteTimeLinePoint;}
		}

		public int Position
		{
			get { return this.DiscreteTimeLinePoint.TimeLinePosition;}
		}
        

		public Rectangle SelectableBoundsDraw(int iTop, int iBottom) //it is inner bottom AND inner top inclusively!!! Thus -1: (they are one px lines)
		{
			Rectangle r = SelectableBounds(iTop, iBottom);
			// Top and bottom are inclusive one-pixel lines, so the width and height are shortened
			// by one for GDI+ outlines.
			return new Rectangle(r.X, r.Y, r.Width -1, r.Height - 1);
		}

		public Rectangle BoundsDraw(int iTop, int iBottom)//it is inner bottom AND inner top inclusively!!! Thus -1: (they are one px lines)
		{
			Rectangle r = Bounds(iTop, iBottom);
			return new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1);
		}

		#endregion
	}
}
