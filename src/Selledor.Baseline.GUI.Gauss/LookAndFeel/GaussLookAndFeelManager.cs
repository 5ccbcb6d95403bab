/*
 * Sets the Gauss chart's look from a gaussDiagram. Curve colour and width go to the chart surface;
 * axis, background, grid, grid lines and font go to the ruler; and, on request, the diagram's
 * percentiles go to the indicators. The constructor snapshots the curve settings and the ruler
 * look before anything is applied, and RestoreSchema writes that snapshot back and repaints.
 */
using System.Collections.Generic;
using System.Drawing;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.LookAndFeel;
using Selledor.Baseline.GUI.Gauss.GenericControl;
using Selledor.Baseline.Gui.Gauss.Xml;

namespace Selledor.Baseline.GUI.Gauss.LookAndFeel
{
    /// <summary>
    /// Applies a gaussDiagram to the Gauss surface, its ruler and its percentile indicators, and
    /// puts back the look the chart had when the manager was made.
    /// </summary>
    internal class GaussLookAndFeelManager : GenericLookAndFeelManager<GenericGauss>
    {
        private readonly RulerComponent _ruler;
        private readonly RulerLook _originalRulerLook;
        private readonly List<Indicator> _indicators;

        private Color _curveColor;
        private int _curveWidth;

        public GaussLookAndFeelManager(GenericGauss control, RulerComponent ruler, List<Indicator> indicators)
            : base(control)
        {
            _ruler = ruler;
            _indicators = indicators;
            _curveColor = _control.CurveColor;
            _curveWidth = _control.CurveWidth;
            _originalRulerLook = new RulerLook(_ruler);
        }

        /// <summary>
        /// A null diagram changes nothing; a part the diagram leaves out keeps its current look.
        /// With overridePercentiles, the indicators move, in order, to the diagram's percentiles.
        /// </summary>
        public void SetSchema(gaussDiagram diagram, bool overridePercentiles)
        {
            if (diagram == null)
                return;
            if (diagram.curveColor != null)
                _control.CurveColor = GetColor(diagram.curveColor);
            if (diagram.curveWidth > 0)
                _control.CurveWidth = (int)ConvertToPixels(diagram.curveWidth);
            if (diagram.axisColor != null)
                _ruler.AxisColor = GetColor(diagram.axisColor);
            if (diagram.bkColor != null)
                _ruler.BackColor = GetColor(diagram.bkColor);
            if (diagram.gridColor != null)
                _ruler.GridColor = GetColor(diagram.gridColor);
            // Unlike the colours, the grid-line switch is written on every call. One value drives
            // both horizontal and vertical lines, so a diagram with gridLines false turns both
            // off.
            _ruler.DrawHorizontalBackgroundLines = diagram.gridLines;
            _ruler.DrawVerticalBackgroundLines = diagram.gridLines;
            // A font is applied only when it has a positive size; a missing or zero-sized font
            // keeps the current one.
            if (diagram.font != null && diagram.font.size > 0)
                _ruler.TextFont = new Font(diagram.font.name, diagram.font.size);
            if (overridePercentiles && diagram.quantiles != null && diagram.quantiles.quantile != null)
            {
                for (int i = 0; i < _indicators.Count && i < diagram.quantiles.quantile.Length; i++)
                    _indicators[i].LeftIndicatorValue = diagram.quantiles.quantile[i].percentile / 100.0;
            }
            _control.ForceInvalidate();
        }

        public override void RestoreSchema()
        {
            _control.CurveColor = _curveColor;
            _control.CurveWidth = _curveWidth;
            _originalRulerLook.ApplyTo(_ruler);
            _control.ForceInvalidate();
        }

        private static Color GetColor(gaussDiagramColor color)
        {
            // The colour is opaque; each channel must lie between 0 and 255, or Color.FromArgb
            // throws.
            return Color.FromArgb(color.red, color.green, color.blue);
        }
    }
}
