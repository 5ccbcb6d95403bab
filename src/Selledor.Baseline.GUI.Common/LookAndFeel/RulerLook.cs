/*
 * Captures, when constructed, the six ruler settings a look and feel may change, and ApplyTo
 * writes those same values back to a ruler. Taking the snapshot before a schema is applied is what
 * allows that schema to be undone.
 */
using System.Drawing;

namespace Selledor.Baseline.GUI.Common.LookAndFeel
{
    /// <summary>
    /// What a look and feel changes on a ruler, kept so that a chart's original look can be put
    /// back.
    /// </summary>
    public class RulerLook
    {
        private readonly Color _axisColor;
        private readonly Color _backColor;
        private readonly Color _gridColor;
        private readonly bool _drawHorizontalBackgroundLines;
        private readonly bool _drawVerticalBackgroundLines;
        private readonly Font _textFont;

        /// <summary>
        /// The snapshot reflects the ruler at the moment of this call, so create it before any
        /// schema touches the ruler.
        /// </summary>
        public RulerLook(RulerComponent ruler)
        {
            _axisColor = ruler.AxisColor;
            _backColor = ruler.BackColor;
            _gridColor = ruler.GridColor;
            _drawHorizontalBackgroundLines = ruler.DrawHorizontalBackgroundLines;
            _drawVerticalBackgroundLines = ruler.DrawVerticalBackgroundLines;
            _textFont = ruler.TextFont;
        }

        public void ApplyTo(RulerComponent ruler)
        {
            ruler.AxisColor = _axisColor;
            ruler.BackColor = _backColor;
            ruler.GridColor = _gridColor;
            ruler.DrawHorizontalBackgroundLines = _drawHorizontalBackgroundLines;
            ruler.DrawVerticalBackgroundLines = _drawVerticalBackgroundLines;
            ruler.TextFont = _textFont;
        }
    }
}
