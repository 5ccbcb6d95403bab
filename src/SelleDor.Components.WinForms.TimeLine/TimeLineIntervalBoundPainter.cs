/*
 * Draws a bound marker for the interval selection, yellow while the point is hovered or
 * menu-selected and red otherwise, with a black outline. The box covers a band reaching 3 pixels
 * past the outer top and bottom. The parameterless form draws a single box with a white centre
 * line. The two-argument form draws a bracket with 3-pixel arms at the top and bottom, jutting
 * right when bLeft is set and left otherwise.
 */
using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine 
{
	public class TimeLineIntervalBoundPainter : ITimeLinePointPainter 
	{
		private bool bSingle;
		private bool bLeft;
		private bool bIncludes;

		public TimeLineIntervalBoundPainter() 
		{
			this.bLeft = false;
			this.bIncludes = false;
			this.bSingle = true;
		}

		public TimeLineIntervalBoundPainter(bool bLeft, bool bIncludes) 
		{
			this.bLeft = bLeft;
			this.bIncludes = bIncludes;
			this.bSingle = false;
		}

		public void PaintTimeLinePoint(Graphics grfx, int iTop, int iBottom, int iInnerTop, int iInnerBottom, AbstractDiscreteTimeLinePointRepresentation timeLinePoint)
		{
			Brush brushDefault = new SolidBrush(timeLinePoint.Hovered || timeLinePoint.HoveredEnd || timeLinePoint.MenuSelected ? 
				Color.Yellow : Color.Red);
			Rectangle selectableBoundTwo = timeLinePoint.SelectableBoundsDraw(iTop - 3, iBottom + 3);		

			if(!this.bSingle) 
			{
				grfx.FillRectangle(brushDefault, selectableBoundTwo);
				grfx.DrawRectangle(Pens.Black, selectableBoundTwo);
			
				// This is half the difference between the full and selectable widths. For example,
				// a Bounds width of 11 and a selectable width of 5 give 3, so each arm is 8 pixels
				// wide and juts 3 pixels past the box on one side.
				int iWidthExtra = (timeLinePoint.Bounds(iTop, iBottom).Width - selectableBoundTwo.Width)/2;

				// Dibujamos los salientes.
				if(bLeft) 
				{
					Rectangle rectTopNew = new Rectangle(selectableBoundTwo.Location, new Size(selectableBoundTwo.Width + iWidthExtra, 3)); 
					grfx.FillRectangle(brushDefault, rectTopNew);
					grfx.DrawRectangle(Pens.Black, rectTopNew);

					Rectangle rectBottomNew = new Rectangle(selectableBoundTwo.Left, selectableBoundTwo.Bottom - 3, 
						selectableBoundTwo.Width + iWidthExtra, 3); 
					grfx.FillRectangle(brushDefault, rectBottomNew);
					grfx.DrawRectangle(Pens.Black, rectBottomNew);
				} 
				else 
				{
					Rectangle rectTopNew = new Rectangle(selectableBoundTwo.Left - iWidthExtra, selectableBoundTwo.Top, 
						selectableBoundTwo.Width + iWidthExtra, 3); 
					grfx.FillRectangle(brushDefault, rectTopNew);
					grfx.DrawRectangle(Pens.Black, rectTopNew);

					Rectangle rectBottomNew = new Rectangle(selectableBoundTwo.Left - iWidthExtra, 
						selectableBoundTwo.Bottom - 3, selectableBoundTwo.Width + iWidthExtra, 3); 
					grfx.FillRectangle(brushDefault, rectBottomNew); 
					grfx.DrawRectangle(Pens.Black, rectBottomNew);
				}
			
				// Refilling the box inset by one pixel covers the arm outlines that crossed it
				// while keeping its own border. The extra column lets the fill reach the right
				// border line, which DrawRectangle places at Left plus Width.
				selectableBoundTwo.Inflate(-1, -1);
				selectableBoundTwo.Width = selectableBoundTwo.Width + 1;
				grfx.FillRectangle(brushDefault, selectableBoundTwo);

			} else 
			{
				grfx.FillRectangle(brushDefault, selectableBoundTwo);
				grfx.DrawRectangle(Pens.Black, selectableBoundTwo);
				// x is the box's midpoint; for example, Left 10 and Right 16 give 13. The line
				// stops 2 pixels inside the top and bottom.
				grfx.DrawLine(Pens.White, (selectableBoundTwo.Right + selectableBoundTwo.Left)/2, selectableBoundTwo.Top + 2, 
					(selectableBoundTwo.Right + selectableBoundTwo.Left)/2, selectableBoundTwo.Bottom - 2);
			}

			brushDefault.Dispose();
		}
	}
}
