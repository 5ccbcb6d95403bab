/*
 * Declares first and last values on both axes and conversions between them, each taking an untyped
 * extra argument whose meaning is left to the implementation.
 */
using System;

namespace Selledor.Baseline.GUI.Common.Indicators
{
    public interface IIndicatorProvider
    {
        double GetFirstVerticalValue(Object param);
        double GetLastVerticalValue(Object param);
        double GetFirstHorizontalValue(Object param);
        double GetLastHorizontalValue(Object param);
        double GetXFromY(double value, Object param);
        double GetYFromX(double value, Object param);
    }
}
