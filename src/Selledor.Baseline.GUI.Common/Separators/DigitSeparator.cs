/*
 * Computes numeric axis ticks. GetValues picks a step of 1, 5, 10, 25 or 50 times a power of ten,
 * moves the first tick to the next multiple of that step and lists enough ticks to pass the end of
 * the range. It also sets the handler's precision from the step's trailing zeros.
 * GetValuesPositions converts each tick through the conversor. A zero-width range instead yields
 * one label centred in the drawing area.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.GUI.Common.Ruler;
using Selledor.Baseline.GUI.Common.ValueHandlers;
using Selledor.Utils;

namespace Selledor.Baseline.GUI.Common.Separators
{
    internal class DigitSeparator : GenericSeparatorCalculator
    {
        private int _maxPositions = 20;

        public DigitSeparator(ValueScreenConversor conversor, bool isVertical)
            :base(conversor, isVertical)
        {
        }

        /// <summary>
        /// Tries the multipliers for each power of ten until one leaves fewer than _maxPositions
        /// ticks. Example: dif 730 and _maxPositions 10: factor 1 gives 730, 146, 73, 29.2 and
        /// 14.6, all too many; factor 10 gives 73, 14.6, then 7.3 &lt; 10, so the step is 100. A
        /// dif of 0 returns 1.
        /// </summary>
        private long InternalStep(double dif)
        {
            int factor = 1;
            int internalStep = 0;
            while(true)
            {
                if (dif/factor < _maxPositions)
                {
                    internalStep = factor;
                    break;
                }
                else if (dif/(factor*5) < _maxPositions)
                {
                    internalStep = factor * 5;
                    break;
                }
                else if (dif/(factor*10) < _maxPositions)
                {
                    internalStep = factor * 10;
                    break;
                }
                else if (dif/(factor*25) < _maxPositions)
                {
                    internalStep = factor * 25;
                    break;
                }
                else if (dif/(factor*50) < _maxPositions)
                {
                    internalStep = factor * 50;
                    break;
                }
                factor *= 10;
            }
            return internalStep;
        }

        /// <summary>
        /// Returns the smallest multiple of the step at or above the value. For negatives, integer
        /// division truncates toward zero, which also rounds up. With step 25: 37 gives 50, -37
        /// gives -25, and 50 stays 50.
        /// </summary>
        private long GetFirstValueToShow(long firstValue, long internalStep)
        {
            long firstValueToShow = 0;
            if (firstValue % internalStep != 0)
            {
                if (firstValue < 0)
                {
                    firstValueToShow = (firstValue / internalStep) * internalStep;
                }
                else
                {
                    firstValueToShow = (firstValue / internalStep + 1) * internalStep;
                }
            }
            else
            {
                firstValueToShow = firstValue;
            }
            return firstValueToShow;
        }

        private List<object> GetValues()
        {
            List<object> list = new List<object>();
            double dif = Math.Abs(LastValue - FirstValue);
            _maxPositions = (int) (DrawingSize/_valueHandler.GetLargestValueSize(_graphics, _font));
            // Without this clamp, a zero would make every dif/step < 0 test fail, and
            // InternalStep's loop would never break.
            if (_maxPositions == 0)
                _maxPositions = 1;
            long internalStep = InternalStep(dif);
            // FirstValue is truncated toward zero before alignment, so 3.9 aligns as 3.
            long firstValueToShow = GetFirstValueToShow((long)FirstValue, internalStep);
            // Produces floor(dif/step) + 2 ticks. Example: dif 730, step 100 and first tick 0 give
            // nine ticks from 0 to 800, the last lying past the range.
            for (long i = 0; i <= ((long)(dif/internalStep)) + 1; i++)
            {
                list.Add(firstValueToShow + i*internalStep);
            }
            int precision = 0;
            long auxInternalStep = internalStep;
            // Counts the step's trailing zeros: 100 gives 2, 50 gives 1, and 25 gives 0. The step
            // is at least 1, so the loop ends.
            while (Math.Abs(auxInternalStep) % 10 == 0)
            {
                auxInternalStep /= 10;
                precision++;
            }
            _valueHandler.Precision = ValueHandlerPrecision.Ruler;
            _valueHandler.PrecisionCustom = precision;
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
                        Convert((long)valuesList[i]));
                    returnValue.Add(item);
                }
            }
            else
            {
                // The single label is built from FirstValue cast to int, not long.
                _valueHandler.LoadValue((int) FirstValue);
                Pair<string, int> item = new Pair<string, int>(
                        _valueHandler.ConvertToString(),
                        BeginningPosition + DrawingSize / 2);
                returnValue.Add(item);
            }
            return returnValue;
        }
        private long GetSeparation()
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
