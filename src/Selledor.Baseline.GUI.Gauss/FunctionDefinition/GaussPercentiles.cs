using System;
using Selledor.Baseline.GUI.Common.FunctionDefinition;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.GUI.Gauss
{
    /// <summary>
    /// The distribution of a result drawn through its percentiles: the i-th value (from 1) is the
    /// value at cumulative probability i/100, and between two percentiles the curve is a straight
    /// line. It spans the probabilities 0.01 to 0.99, as the Gauss chart does.
    /// </summary>
    public class GaussPercentiles : IFunctionDefinition
    {
        private readonly double[] _values;

        public GaussPercentiles(RiskResultPercentile[] percentiles)
        {
            _values = Array.ConvertAll(percentiles, p => p.value);
        }

        public double GetFirstX()
        {
            return _values[0];
        }

        public double GetLastX()
        {
            return _values[_values.Length - 1];
        }

        public double GetFirstY()
        {
            return 0.01;
        }

        public double GetLastY()
        {
            return _values.Length / 100.0;
        }

        public double GetXFromY(double y)
        {
            double position = Math.Max(0, Math.Min(_values.Length - 1, y * 100.0 - 1));
            int i = (int)Math.Floor(position);
            if (i >= _values.Length - 1)
                return _values[_values.Length - 1];
            return _values[i] + (position - i) * (_values[i + 1] - _values[i]);
        }

        public double GetYFromX(double x)
        {
            if (x <= _values[0])
                return GetFirstY();
            for (int i = 1; i < _values.Length; i++)
            {
                if (x <= _values[i])
                {
                    double span = _values[i] - _values[i - 1];
                    return (i + (span > 0 ? (x - _values[i - 1]) / span : 1)) / 100.0;
                }
            }
            return GetLastY();
        }

        public bool DrawVertically()
        {
            return true;
        }

        public bool FinishInTopRightCorner()
        {
            return false;
        }

        public bool CanBeDrawn()
        {
            return _values.Length > 0;
        }
    }
}
