/*
 * Gives task nodes a blue to light-blue gradient fill when unselected, a hatched fill in the same
 * two colors when selected, a white hatch as the selection brush, and branching information
 * aligned to the bottom-right.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using SelleDor.Components.WinForms.HierarchicalComponent;

namespace Selledor.Baseline.GUI.PathManager
{
    class PathViewTaskLookAndFeel : PathViewNodeLookAndFeel
    {
        public PathViewTaskLookAndFeel()
        {
            this.ColorGradientStart = Color.Blue;
            this.ColorGradientEnd = Color.LightBlue;
            this.ColorSelectedGradientStart = Color.LightGray;
            this.ColorSelectedGradientEnd = Color.White;
        }
        protected override Brush CreateFillBrush(HierarchicalNode aNode, bool bSelected)
        {
            if (!bSelected)
            {
                // The gradient spans the node's rectangle on the view; an angle of 270 runs it
                // upward, so ColorGradientStart is at the bottom edge.
                return new LinearGradientBrush(
                    aNode.Owner.NodeClientRectangleOnView(aNode),
                    this.ColorGradientStart, this.ColorGradientEnd,
                    270f);
            }
            // HatchBrush takes the hatch color first, so the lines use the end color over a
            // start-color background.
            return new HatchBrush(HatchStyle.DarkUpwardDiagonal, this.ColorGradientEnd, this.ColorGradientStart);
        }
        protected override System.Drawing.Brush CreateSelectionBrush(HierarchicalNode aNode)
        {
            return new HatchBrush(HatchStyle.DarkUpwardDiagonal, Color.White);
        }
        
        public override StringFormat BranchingInfoLocation()
        {
          // Far on both axes places the text in the bottom-right corner of its layout rectangle.
          return new StringFormat{ Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far};
        
        }
    }
}
