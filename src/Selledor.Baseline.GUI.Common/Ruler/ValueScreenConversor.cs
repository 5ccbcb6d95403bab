/*
 * Linear mapping between value ranges and pixel coordinates of a screen rectangle. Horizontal
 * values grow left to right; vertical values grow bottom to top. The horizontal bounds start at
 * zero and are set only through properties, so FirstHValue and LastHValue must differ before any
 * horizontal conversion gives a usable pixel.
 */
using System;
using System.Drawing;

namespace Selledor.Baseline.GUI.Common.Ruler
{
    public class ValueScreenConversor
    {
        private Rectangle _screen;
        private double _firstHValue;
        private double _firstVValue;
        private double _lastHValue;
        private double _lastVValue;

        public ValueScreenConversor(Rectangle screen)
        {
            _screen = screen;
        }

        public ValueScreenConversor(Rectangle screen, double firstVValue, double lastVValue)
            : this(screen)
        {
            _firstVValue = firstVValue;
            _lastVValue = lastVValue;
        }

        public Rectangle Screen
        {
            get { return _screen; }
            set { _screen = value; }
        }

        public double LastVValue
        {
            get { return _lastVValue; }
            set { _lastVValue = value; }
        }

        public double LastHValue
        {
            get { return _lastHValue; }
            set { _lastHValue = value; }
        }

        public double FirstVValue
        {
            get { return _firstVValue; }
            set { _firstVValue = value; }
        }

        public double FirstHValue
        {
            get { return _firstHValue; }
            set { _firstHValue = value; }
        }

        public int ValueToScreenCoordsH(double value)
        {
            // Example: range 0..100, Left 10, Width 200. Value 25 gives 25/100*200 = 50, plus 10,
            // so 60. Values outside the range map outside the rectangle.
            return (int)Math.Round((value - _firstHValue) / (_lastHValue - _firstHValue) * _screen.Width) + _screen.Left;
        }

        public int ValueToScreenCoordsV(double value)
        {
            // The axis is inverted: FirstVValue maps to Bottom and LastVValue to Bottom - Height,
            // the top edge.
            return _screen.Bottom - (int)Math.Round((value - _firstVValue) / (_lastVValue - _firstVValue) * _screen.Height);
        }

        public double ScreenToValueH(int pos)
        {
            // Inverse of ValueToScreenCoordsH without rounding: in the example above, pixel 60
            // returns 25.
            return ((double)(pos - _screen.Left)) / _screen.Width * (_lastHValue - _firstHValue) + _firstHValue;
        }

        public double ScreenToValueY(int pos)
        {
            return (double)(_screen.Bottom - pos) / _screen.Height * (_lastVValue - _firstVValue) + _firstVValue;
        }
    }
}
