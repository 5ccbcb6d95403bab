/*
 * Tick calculation for a date axis whose values stay plain day numbers. It uses the same day
 * ladder as the date separator (1, 7, 14, 30, 90, 180, 365), but its ticks are integers counted
 * from the rounded first value rather than aligned to calendar boundaries. Each tick is placed
 * with the conversor through Convert. A zero-width range yields one label centred in the drawing
 * area.
 */
#region AUTO USING

using System;
using System.Collections.Generic;
using Selledor.Baseline.GUI.Common.Ruler;
using Selledor.Baseline.GUI.Common.ValueHandlers;
using Selledor.Utils;

#endregion

namespace Selledor.Baseline.GUI.Common.Separators
{
    internal class NumericDateSeparator: GenericSeparatorCalculator
    {
        private int _maxPositions = 20;
        public NumericDateSeparator(ValueScreenConversor conversor, bool isVertical)
            : base(conversor, isVertical)
        {

        }
        /// <summary>
        /// Returns the first step leaving fewer than _maxPositions ticks. Example: dif 100 and
        /// _maxPositions 5 give 100, 14.3, 7.1, then 3.3 &lt; 5, so 30. 365 is the fallback
        /// whatever the count.
        /// </summary>
        private int InternalStep(double dif)
        {
            if (dif / 1 < _maxPositions)
            {
                return 1;
            }
            else if (dif / 7 < _maxPositions)
            {
                return 7;
            }
            else if (dif / 14 < _maxPositions)
            {
                return 14;
            }
            else if (dif / 30 < _maxPositions)
            {
                return (30);
            }
            else if (dif / 90 < _maxPositions)
            {
                return 90;
            }
            else if (dif / 180 < _maxPositions)
            {
                return 180;
            }
            else
            {
                return (365);
            }
        }

        /// <summary>
        /// The step does not affect the result: ticks start at FirstValue rounded to the nearest
        /// integer, which can lie up to half a unit before the range start.
        /// </summary>
        private int GetFirstValueToShow(int internalStep)
        {
            return (int)Math.Round(FirstValue);
        }
        private List<object> GetValues()
        {
            List<object> list = new List<object>();
            double dif = Math.Abs(LastValue - FirstValue);
            _maxPositions = (int)(DrawingSize / _valueHandler.GetLargestValueSize(_graphics, _font));
            // With 0, every dif/step < 0 test would fail and InternalStep would always fall back
            // to 365.
            if (_maxPositions == 0)
                _maxPositions = 1;
            int internalStep = InternalStep(dif);
            int firstValueToShow = GetFirstValueToShow(internalStep);
            // Produces floor(dif/step) + 2 ticks. Example: dif 100, step 30 and first tick 3 give
            // 3, 33, 63, 93 and 123, the last past the range.
            for (int i = 0; i <= ((int)(dif / internalStep)) + 1; i++)
            {
                list.Add(firstValueToShow + i * internalStep);
            }
            return list;
        }

        public override List<Pair<string, int>> GetValuesPositions()
        {
            List<object> valuesList = GetValues();
            List<Pair<string, int>> returnValue = new List<Pair<string, int>>();
            double dif = Math.Abs(LastValue - FirstValue);
            if (dif != 0)
            {
                for (int i = 0; i < valuesList.Count; i++)
                {
                    _valueHandler.LoadValue(valuesList[i]);
                    Pair<string, int> item = new Pair<string, int>(
                        _valueHandler.ConvertToString(),
                        Convert((int)valuesList[i]));
                    returnValue.Add(item);
                }
            }
            else
            {
                _valueHandler.LoadValue((int)FirstValue);
                Pair<string, int> item = new Pair<string, int>(
                        _valueHandler.ConvertToString(),
                        BeginningPosition + DrawingSize / 2);
                returnValue.Add(item);
            }
            return returnValue;
        }
        private int GetSeparation()
        {
            double dif = Math.Abs(LastValue - FirstValue);
            return InternalStep(dif);
        }

        public override string GetFirstValue()
        {
            _valueHandler.LoadValue(FirstValue);
            return _valueHandler.ConvertToLargestString();
        }

        public override string GetLastValue()
        {
            _valueHandler.LoadValue(LastValue);
            return _valueHandler.ConvertToLargestString();
        }
    }
}
