/*
 * A zero-width representation with no state. Its bounds are zero-width rectangles at the point's
 * pixel position spanning iTop to iBottom. Every state flag reads false, and the setters and
 * Invalidate do nothing. It keeps the base class's null Painter.
 */
using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine
{
	class NonVisibleDiscreteTimeLinePointRepresentation : AbstractDiscreteTimeLinePointRepresentation
	{
		public NonVisibleDiscreteTimeLinePointRepresentation(DiscreteTimeLinePoint discreteTimeLinePoint)
			:base (discreteTimeLinePoint)
		{}

		public override int Width{get{return 0;}}

		public override int SelectableWidth{	get{	return 0;	}	}

		public override Rectangle SelectableBounds(int iTop, int iBottom)
		{
			return new Rectangle(this.DiscreteTimeLinePoint.TimeLinePosition, iTop, this.SelectableWidth, iBottom - iTop);
		}

		public override Rectangle Bounds(int iTop, int iBottom)
		{
			return new Rectangle(this.DiscreteTimeLinePoint.TimeLinePosition, iTop, this.Width, iBottom - iTop);

		}

		public override bool Hovered {get{ return false;}
		}

		public override bool HoveredEnd
		{
			get{ return false;
	}
}

		public override bool MenuSelected
		{
			get{ return false;
	}
}

		public override bool Selected
		{
			get {return false;}
		}

		public override void Invalidate(){	}

		/// <summary>
		/// The value is discarded, so Hovered keeps returning false; the other setters below behave
		/// the same way.
		/// </summary>
		internal override void Internal_SetHoveredValue(bool bValue)
		{	
		}
		
		internal override void Internal_SetHoveredEndValue(bool bValue)
		{	
		}

		internal override void Internal_SetMenuSelectedValue(bool bValue)
		{
			
		}

		internal override void Internal_SetSelectedValue(bool bValue)
		{
		}
	}
}
