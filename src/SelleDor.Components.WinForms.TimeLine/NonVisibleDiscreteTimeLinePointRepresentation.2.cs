/*
 * Represents a discrete point with no visual presence: it has zero widths, empty bounds and states
 * that are always false, so it has no drawing or hit area. Its setters and Invalidate do nothing,
 * which lets callers treat it like the visible representation without special cases.
 */
using System.Drawing;

namespace SelleDor.Components.WinForms.TimeLine
{
    public class NonVisibleDiscreteTimeLinePointRepresentation : AbstractDiscreteTimeLinePointRepresentation
    {
        public NonVisibleDiscreteTimeLinePointRepresentation(DiscreteTimeLinePoint discreteTimeLinePoint) :base(discreteTimeLinePoint)
        {
        }

        public override int Width
        {
            get         { return 0; }
        }

        public override int SelectableWidth
        {
            get         { return 0; }
        }

        /// <summary>
        /// Both bounds are empty whatever iTop and iBottom are, so neither rectangle contains any
        /// point.
        /// </summary>
        public override Rectangle SelectableBounds(int iTop, int iBottom)
        {
            return Rectangle.Empty;
        }

        public override Rectangle Bounds(int iTop, int iBottom)
        {
            return Rectangle.Empty;
        }

        public override bool Hovered
        {
            get         { return false; }
        }

        public override bool HoveredEnd
        {
            get         { return false; }
        }

        public override bool MenuSelected
        {
            get         { return false; }
        }

        public override bool Selected
        {
            get         { return false; }
        }

        public override void Invalidate()
        {
        }

        /// <summary>
        /// Setter calls are discarded, so the getters above keep reporting false after any of them.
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
