/*
 * Declares a cloneable handler that loads an untyped value, turns it into text at a settable
 * precision, and gives the brush and measured largest width for drawing that text.
 */
using System;
using System.Drawing;

namespace Selledor.Baseline.GUI.Common.ValueHandlers
{
    public interface IValueHandler : ICloneable
    {
        ValueHandlerPrecision Precision
        {
            set;
        }
        void LoadValue(Object value);
        string ConvertToString();
        string ConvertToLargestString();
        Brush GetStringBrush();
        Brush GetStringBrush(string text);
        float GetLargestValueSize(Graphics g, Font aFont);
        void SetSeparation(int separation);
        bool IsZero(string text);
        int PrecisionCustom { get; set; }
    }
}
