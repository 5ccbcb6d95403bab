/*
 * Both properties have public setters, so a handler can change the value or direction after
 * construction. This class is separate from RulerComponent.ValueChangedEventArgs, the old and new
 * value pair that the ruler's own events use.
 */
using System;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Generic EventArgs with a value attach and if it's increasing.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        private double _value;
        private bool _increasing;

        public bool Increasing
        {
            get { return _increasing; }
            set { _increasing = value; }
        }

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public ValueChangedEventArgs(double value, bool increasing)
        {
            _value = value;
            _increasing = increasing;
        }
    }
}
