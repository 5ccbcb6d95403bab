/*
 * Computes tick labels and pixel positions for a date axis whose values are day counts from a base
 * date, turned into calendar dates by the working calendar. GetValuesPositions calls GetValues,
 * which sets _maxPositions from the drawing size and the widest label. It then picks a step from a
 * fixed ladder, aligns the first tick to a calendar boundary and walks past the last date. Each
 * tick is placed in proportion to its whole-day distance from the first date. Graphics, Font and
 * BeginningPosition must be set beforehand, because the label width and the positions depend on
 * them.
 */
#region AUTO USING

using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Selledor.Baseline.GUI.Common.Ruler;
using Selledor.Baseline.GUI.Common.ValueHandlers;
using Selledor.Utils.Time;
using Selledor.Utils;

#endregion

namespace Selledor.Baseline.GUI.Common.Separators
{
    internal class DateSeparator : GenericSeparatorCalculator
    {
        /// <summary>
        /// Each member's value is its approximate length in days. InternalStep divides by it, and
        /// GetSeparation passes it to the value handler.
        /// </summary>
        internal enum DateSeparation
        {
            Daily = 1,
            Weekly = 7,
            TwoWeeks = 14,
            Monthly = 30,
            Quad = 90,
            HalfYear = 180,
            Year = 365
        }

        private WorkingCalendar _dataWC;
        private DateTime _BaseDate;
        /// <summary>
        /// Starts at 20 but is recomputed on every GetValues call.
        /// </summary>
        private int _maxPositions = 20;

        public DateSeparator(ValueScreenConversor conversor, bool isVertical, WorkingCalendar dataWC, DateTime aBaseDate, TimeMode timeMode)
            : base(conversor, isVertical)
        {
            _dataWC = dataWC;
            _BaseDate = aBaseDate;
            DateValueHandler dvh = new DateValueHandler(dataWC);
            dvh.Mode = timeMode;
            dvh.BaseDate = aBaseDate;
            _valueHandler = dvh;
        }

        private DateTime MyFirstValue
        {
            // The axis value is rounded to a whole day before the calendar converts it, so 4.6 is
            // treated as day 5.
            get { return _dataWC.AbsoluteDate(_BaseDate, (int)Math.Round(FirstValue)); }
        }


        private DateTime MyLastValue
        {
            get { return _dataWC.AbsoluteDate(_BaseDate, (int)Math.Round(LastValue)); }
        }

        /// <summary>
        /// Returns the smallest step that yields fewer than _maxPositions ticks. Example: dif 200
        /// and _maxPositions 10 give 200, 28.6 and 14.3 for the first three steps, then 6.7 &lt;
        /// 10, so Monthly. If none fits, Year is returned whatever the count.
        /// </summary>
        private DateSeparation InternalStep(double dif)
        {
            if (dif / ((int)DateSeparation.Daily) < _maxPositions)
            {
                return DateSeparation.Daily;
            }
            else if (dif / ((int)DateSeparation.Weekly) < _maxPositions)
            {
                return DateSeparation.Weekly;
            }
            else if (dif / ((int)DateSeparation.TwoWeeks) < _maxPositions)
            {
                return DateSeparation.TwoWeeks;
            }
            else if (dif / ((int)DateSeparation.Monthly) < _maxPositions)
            {
                return DateSeparation.Monthly;
            }
            else if (dif / ((int)DateSeparation.Quad) < _maxPositions)
            {
                return DateSeparation.Quad;
            }
            else if (dif / ((int)DateSeparation.HalfYear) < _maxPositions)
            {
                return DateSeparation.HalfYear;
            }
            else
            {
                return DateSeparation.Year;
            }
        }

        /// <summary>
        /// Daily and the week steps start at the first date itself. Monthly always moves to day 1
        /// of the following month, even when the first date is already a day 1; December rolls into
        /// January of the next year. Quad and HalfYear step from January 1 until reaching or
        /// passing the first date. Year keeps January 1 only on an exact match, time included, and
        /// otherwise takes the next January 1.
        /// </summary>
        private DateTime GetFirstValueToShow(DateSeparation internalStep)
        {
            DateTime firstValueToShow = DateTime.MinValue;
            switch (internalStep)
            {
                case DateSeparation.Daily:
                    firstValueToShow = MyFirstValue;
                    break;
                case DateSeparation.Weekly:
                    firstValueToShow = MyFirstValue;
                    break;
                case DateSeparation.TwoWeeks:
                    firstValueToShow = MyFirstValue;
                    break;
                case DateSeparation.Monthly:
                    firstValueToShow = new DateTime(MyFirstValue.Year + (MyFirstValue.Month == 12 ? 1 : 0), (MyFirstValue.Month == 12) ? 1 : (MyFirstValue.Month + 1), 1);
                    break;
                case DateSeparation.Quad:
                    firstValueToShow = new DateTime(MyFirstValue.Year, 1, 1);
                    while (firstValueToShow < MyFirstValue)
                    {
                        firstValueToShow = firstValueToShow.AddMonths(3);
                    }
                    break;
                case DateSeparation.HalfYear:
                    firstValueToShow = new DateTime(MyFirstValue.Year, 1, 1);
                    while (firstValueToShow < MyFirstValue)
                    {
                        firstValueToShow = firstValueToShow.AddMonths(6);
                    }
                    break;
                case DateSeparation.Year:
                    if (MyFirstValue == new DateTime(MyFirstValue.Year, 1, 1))
                    {
                        firstValueToShow = new DateTime(MyFirstValue.Year, 1, 1);
                    }
                    else
                    {
                        firstValueToShow = new DateTime(MyFirstValue.Year + 1, 1, 1);
                    }
                    break;
                default:
                    break;
            }
            return firstValueToShow;
        }
        private DateTime GetNextDate(DateTime aDate, DateSeparation aSeparation)
        {
            switch (aSeparation)
            {
                case DateSeparation.Daily:
                    return aDate.AddDays((int)DateSeparation.Daily);
                case DateSeparation.Weekly:
                    return aDate.AddDays((int)DateSeparation.Weekly);
                case DateSeparation.TwoWeeks:
                    return aDate.AddDays((int)DateSeparation.TwoWeeks);
                case DateSeparation.Monthly:
                    return aDate.AddMonths(1);
                case DateSeparation.Quad:
                    return aDate.AddMonths(3);
                case DateSeparation.HalfYear:
                    return aDate.AddMonths(6);
                case DateSeparation.Year:
                    return aDate.AddYears(1);
                default:
                    throw (new Exception("Type of Date not recognized"));
            }
        }
        private List<object> GetValues()
        {
            List<object> list = new List<object>();
            TimeSpan dif = MyLastValue - MyFirstValue;
            // If the widest label is wider than the drawing area, this becomes 0, no dif/step
            // comparison can succeed, and InternalStep chooses Year.
            _maxPositions = (int)(DrawingSize / _valueHandler.GetLargestValueSize(_graphics, _font));
            DateSeparation internalStep = InternalStep(dif.Days);
            DateTime firstValueToShow = GetFirstValueToShow(internalStep);
            // Every tick up to the last date is added, then the loop exits with one tick beyond
            // it, which is also appended. The list therefore ends one step past the visible range
            // and is never empty.
            while (firstValueToShow <= MyLastValue)
            {
                list.Add(firstValueToShow);
                firstValueToShow = GetNextDate(firstValueToShow, internalStep);
            }
            list.Add(firstValueToShow);
            return list;
        }

        public override List<Pair<string, int>> GetValuesPositions()
        {
            List<object> valuesList = GetValues();
            List<Pair<string, int>> returnValue = new List<Pair<string, int>>();
            TimeSpan dif = MyLastValue - MyFirstValue;
            // If first and last fall within the same day, or last is earlier, no labels are
            // returned.
            if (dif.Days > 0)
            {
                for (int i = 0; i < valuesList.Count; i++)
                {
                    // Time of day is ignored because only whole days count. Example: DrawingSize
                    // 300, a 30-day range, a tick 10 days in and BeginningPosition 5 give
                    // 10*300/30 + 5 = 105.
                    TimeSpan currentDif = ((DateTime)valuesList[i]) - MyFirstValue;
                    // divide the days by the total amount of days and calculate the position
                    double d = ((double)currentDif.Days) * DrawingSize  / dif.Days + BeginningPosition;
                    // The handler receives the step's day count before each value is loaded, so
                    // its formatting can depend on the step size.
                    _valueHandler.SetSeparation(GetSeparation());
                    _valueHandler.LoadValue(valuesList[i]);
                    Pair<string, int> item = new Pair<string, int>(
                            _valueHandler.ConvertToString(),
                            (int)System.Math.Round(d));
                    returnValue.Add(item);
                }
            }
            return returnValue;
        }
        private int GetSeparation()
        {
            TimeSpan dif = MyLastValue - MyFirstValue;
            return (int)InternalStep(dif.Days);
        }

        /// <summary>
        /// The first and last labels use the handler's largest format, unlike the tick labels.
        /// </summary>
        public override string GetFirstValue()
        {
            _valueHandler.LoadValue(MyFirstValue);
            return _valueHandler.ConvertToLargestString();
        }

        public override string GetLastValue()
        {
            _valueHandler.LoadValue(MyLastValue);
            return _valueHandler.ConvertToLargestString();
        }
    }
}
