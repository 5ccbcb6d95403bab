/*
 * Base for axis tick calculators. It holds the conversor and orientation, plus the drawing context
 * (Graphics, Font, value handler and beginning position) set through internal properties.
 * _isVertical chooses between the horizontal and vertical forms of drawing size, range bounds and
 * value-to-pixel conversion. Subclasses implement GetValuesPositions, which returns label and
 * pixel pairs, and the first and last labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Selledor.Baseline.GUI.Common.Ruler;
using Selledor.Baseline.GUI.Common.ValueHandlers;
using Selledor.Utils;

namespace Selledor.Baseline.GUI.Common.Separators
{
    internal abstract class GenericSeparatorCalculator
    {
        protected int _beginningPosition;
        protected Graphics _graphics;
        protected Font _font;
        protected IValueHandler _valueHandler;
        protected ValueScreenConversor _conversor;
        protected bool _isVertical;

        public GenericSeparatorCalculator(ValueScreenConversor conversor, bool isVertical)
        {
            _conversor = conversor;
            _isVertical = isVertical;
        }

        /// <summary>
        /// Leaves _conversor null, and no property sets it, so a subclass using this constructor
        /// must assign _conversor itself before any size, range or conversion member is read.
        /// </summary>
        public GenericSeparatorCalculator()
        { }

        /// <summary>
        /// The pixel length available for ticks: the width for a horizontal axis, the height for a
        /// vertical one.
        /// </summary>
        protected int DrawingSize
        {
            get
            {
                if (!_isVertical)
                    return _conversor.Screen.Width;
                else
                    return _conversor.Screen.Height;
            }
        }

        internal Graphics Graphics
        {
            get { return _graphics; }
            set { _graphics = value; }
        }

        internal Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        internal int BeginningPosition
        {
            get { return _beginningPosition; }
            set { _beginningPosition = value; }
        }
        internal IValueHandler ValueHandler
        {
            get { return _valueHandler; }
            set { _valueHandler = value; }
        }
        internal Brush GetStringBrush(string value)
        {
            return _valueHandler.GetStringBrush(value);
        }

        protected double FirstValue
        {
            get
            {
                if (!_isVertical)
                    return _conversor.FirstHValue;
                else
                    return _conversor.FirstVValue;
            }
        }

        protected double LastValue
        {
            get
            {
                if (!_isVertical)
                    return _conversor.LastHValue;
                else
                    return _conversor.LastVValue;
            }
        }

        public abstract List<Pair<string, int>> GetValuesPositions();

        /// <summary>
        /// Vertical conversion is inverted, so larger values get smaller Y coordinates.
        /// </summary>
        protected int Convert(double value)
        {
            if (!_isVertical)
                return _conversor.ValueToScreenCoordsH(value);
            else
                return _conversor.ValueToScreenCoordsV(value);
        }

        public abstract string GetFirstValue();

        public abstract string GetLastValue();
    }
}
