/*
 * Sets the histogram's look from a histogramDiagram. The bar border and the two fill colours go to
 * the chart surface; axis, background, grid, grid lines and font go to the ruler. The constructor
 * snapshots the three bar colours and the ruler look before any diagram is applied, and
 * RestoreSchema writes them back and repaints.
 */
using System.Drawing;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.LookAndFeel;
using Selledor.Baseline.GUI.Histogram.GenericControl;
using Selledor.Baseline.Parsers;

namespace Selledor.Baseline.GUI.Histogram.LookAndFeel
{
    /// <summary>
    /// Applies a histogramDiagram to the histogram surface and its ruler, and puts back the look
    /// the chart had when the manager was made.
    /// </summary>
    internal class HistogramLookAndFeelManager : GenericLookAndFeelManager<GenericHistogramControl>
    {
        private readonly RulerComponent _ruler;
        private readonly RulerLook _originalRulerLook;

        private Color _barBorderColor;
        private Color _barFillColor1;
        private Color _barFillColor2;

        public HistogramLookAndFeelManager(GenericHistogramControl control, RulerComponent ruler)
            : base(control)
        {
            _ruler = ruler;
            _barBorderColor = _control.BarBorderColor;
            _barFillColor1 = _control.BarFillColor1;
            _barFillColor2 = _control.BarFillColor2;
            _originalRulerLook = new RulerLook(_ruler);
        }

        /// <summary>
        /// A null diagram changes nothing; a part the diagram leaves out keeps its current look.
        /// </summary>
        public void SetSchema(histogramDiagram diagram)
        {
            if (diagram == null)
                return;
            if (diagram.barBorderColor != null)
                _control.BarBorderColor = GetColor(diagram.barBorderColor);
            if (diagram.barFillColor1 != null)
                _control.BarFillColor1 = GetColor(diagram.barFillColor1);
            if (diagram.barFillColor2 != null)
                _control.BarFillColor2 = GetColor(diagram.barFillColor2);
            if (diagram.axisColor != null)
                _ruler.AxisColor = GetColor(diagram.axisColor);
            if (diagram.bkColor != null)
                _ruler.BackColor = GetColor(diagram.bkColor);
            if (diagram.gridColor != null)
                _ruler.GridColor = GetColor(diagram.gridColor);
            // The grid-line switch is written on every call, even when the diagram leaves out
            // every colour, and it sets horizontal and vertical lines together.
            _ruler.DrawHorizontalBackgroundLines = diagram.gridLines;
            _ruler.DrawVerticalBackgroundLines = diagram.gridLines;
            // Only a font with a positive size replaces the current one.
            if (diagram.font != null && diagram.font.size > 0)
                _ruler.TextFont = new Font(diagram.font.name, diagram.font.size);
            // Repainting once at the end shows all the changes together.
            _control.ForceInvalidate();
        }

        public override void RestoreSchema()
        {
            _control.BarBorderColor = _barBorderColor;
            _control.BarFillColor1 = _barFillColor1;
            _control.BarFillColor2 = _barFillColor2;
            _originalRulerLook.ApplyTo(_ruler);
            _control.ForceInvalidate();
        }

        private static Color GetColor(histogramDiagramColor color)
        {
            // Builds an opaque colour; a channel outside 0 to 255 makes Color.FromArgb throw.
            return Color.FromArgb(color.red, color.green, color.blue);
        }
    }
}
