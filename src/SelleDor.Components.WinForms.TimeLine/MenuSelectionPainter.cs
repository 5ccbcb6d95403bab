/*
 * Paints a timeline point used as a menu marker. The selectable area between the inner top and
 * inner bottom is filled yellow while the point is hovered, hovered at its end or menu-selected,
 * and red otherwise. A vertical line in the constructor's colour is then drawn at the point's
 * position.
 */
using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine {
	public class MenuSelectionPainter : ITimeLinePointPainter {
		private Color colorSelection;

		public MenuSelectionPainter(Color colorSelection) {
			this.colorSelection = colorSelection;
		}

		public void PaintTimeLinePoint(Graphics grfx, int iTop, int iBottom, int iInnerTop, int iInnerBottom, AbstractDiscreteTimeLinePointRepresentation timeLinePoint) {
			Brush brushDefault = new SolidBrush(timeLinePoint.Hovered || timeLinePoint.HoveredEnd || timeLinePoint.MenuSelected ? Color.Yellow : Color.Red);
			Pen pen = new Pen(colorSelection);

			Rectangle selectableBoundTwo = timeLinePoint.SelectableBounds(iInnerTop, iInnerBottom);

			grfx.FillRectangle(brushDefault, selectableBoundTwo);
			// The line stops one pixel short of each inner edge, so the fill stays visible above
			// and below it.
			grfx.DrawLine(pen, timeLinePoint.Position, iInnerTop + 1, timeLinePoint.Position, iInnerBottom - 1);

			// The brush and pen are created on every call, so both are disposed here to release
			// their GDI handles.
			brushDefault.Dispose();
			pen.Dispose();
		}
	}
}
