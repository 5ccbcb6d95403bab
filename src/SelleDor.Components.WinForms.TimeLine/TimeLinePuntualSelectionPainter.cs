/*
 * Paints a point as a filled, black-outlined box over its selectable area between the outer top
 * and bottom, choosing the fill colour from the point's state. The constructors differ only in
 * which of the three colours the caller sets; unset colours default to spring green for selected,
 * yellow for hover and red otherwise.
 */
using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine {

	public class TimeLinePuntualSelectionPainter : ITimeLinePointPainter {
		private Color colorSelect;
		private Color colorHover;
		private Color colorDefault;
		
		public TimeLinePuntualSelectionPainter() {
			this.colorSelect = Color.SpringGreen;
			this.colorHover = Color.Yellow;
			this.colorDefault = Color.Red;
		}

		public TimeLinePuntualSelectionPainter(Color colorDefault) {
			this.colorSelect = Color.SpringGreen;
			this.colorHover = Color.Yellow;
			this.colorDefault = colorDefault;
		}

		public TimeLinePuntualSelectionPainter(Color colorSelect, Color colorHover, Color colorDefault) {
			this.colorSelect = colorSelect;
			this.colorHover = colorHover;
			this.colorDefault = colorDefault;
		}

		public void PaintTimeLinePoint(Graphics grfx, int iTop, int iBottom, int iInnerTop, int iInnerBottom, AbstractDiscreteTimeLinePointRepresentation timeLinePoint) {
			Brush brushDefault;

			// Hover, hovered end and menu selection take precedence, so a selected point under the
			// mouse shows the hover colour rather than the selection colour.
			if(timeLinePoint.Hovered || timeLinePoint.HoveredEnd || timeLinePoint.MenuSelected)
				brushDefault = new SolidBrush(colorHover);
			else if(timeLinePoint.Selected)
					brushDefault = new SolidBrush(colorSelect);
				else
					brushDefault = new SolidBrush(colorDefault);

			Rectangle selectableBoundTwo = timeLinePoint.SelectableBoundsDraw(iTop, iBottom);		

			grfx.FillRectangle(brushDefault, selectableBoundTwo);
			grfx.DrawRectangle(Pens.Black, selectableBoundTwo);

			brushDefault.Dispose();
		}
	}
}
