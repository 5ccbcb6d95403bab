/*
 * Date-based region marker that turns its from and to dates into fractional day offsets from a
 * base date. Those offsets become the base class's _from and _to, and the labels show short date
 * strings. The constructor subscribes to the ruler's BaseDateChanged and LastValueChanged events
 * to keep the offsets current. Dispose removes both handlers, so it must be called to detach the
 * marker from the ruler.
 */
using System;
using System.Drawing;

namespace Selledor.Baseline.GUI.Common.Ruler
{
    public class TimeRegionMarker : RegionMarker
    {
        private DateTime _toDate;
        private DateTime _fromDate;
        private DateTime _baseDate;

        public TimeRegionMarker(RulerComponent ruler, DateTime from, DateTime to, DateTime baseDate, Color color1, Color color2)
        {
            _ruler = ruler;
            UpdateDate(from, to, baseDate);
            _color1 = color1;
            _color2 = color2;
            _ruler.BaseDateChanged += new EventHandler<RulerComponent.DateChangedEventArgs>(_ruler_BaseDateChanged);
            _ruler.LastValueChanged += new EventHandler<RulerComponent.ValueChangedEventArgs>(_ruler_LastValueChanged);
            _drawTo = true;
        }

        /// <summary>
        /// The end date moves by the same number of days as the ruler's last value. Example: a last
        /// value going from 30 to 37 pushes _toDate one week later, and the offsets are then
        /// recomputed.
        /// </summary>
        private void _ruler_LastValueChanged(object sender, RulerComponent.ValueChangedEventArgs e)
        {
            double diff = e.NewValue - e.OldValue;
            _toDate = _toDate.Add(TimeSpan.FromDays(diff));
            UpdateDate(_fromDate, _toDate, _baseDate);
        }

        /// <summary>
        /// Recomputes both offsets against the new base date while keeping the same absolute from
        /// and to dates.
        /// </summary>
        private void _ruler_BaseDateChanged(object sender, RulerComponent.DateChangedEventArgs e)
        {
            UpdateDate(_fromDate, _toDate, e.NewDate);
        }

        public TimeRegionMarker(RulerComponent ruler, DateTime from, DateTime to, DateTime baseDate)
            : this(ruler, from, to, baseDate, Color.LightYellow, Color.Wheat)
        { }


        public void UpdateDate(DateTime from, DateTime to, DateTime baseDate)
        {
            _from = CalculateDiferenceInTime(from, baseDate);
            _fromDate = from;
            
            double toDouble = CalculateDiferenceInTime(to, baseDate);
            _to = toDouble;
            _toDate = to;
            _baseDate = baseDate;
        }

        /// <summary>
        /// Only days, hours and minutes are used, so seconds are dropped. Example: 1 day 12 h 30
        /// min gives 1 + 12/24 + 30/1440 ≈ 1.5208. Dates before the base date give negative
        /// results.
        /// </summary>
        private double CalculateDiferenceInTime(DateTime time, DateTime baseDate)
        {
            TimeSpan ts = time - baseDate;
            return ts.Days + ((double)ts.Hours) / 24 + ((double)ts.Minutes) / 1440;
        }

        protected override string StringOfFrom
        {
            get { return _fromDate.ToShortDateString(); }
        }
        protected override string StringOfTo
        {
            get { return _toDate.ToShortDateString(); }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Removing a handler through a new delegate instance works because delegate equality
            // compares target and method.
            _ruler.BaseDateChanged -= new EventHandler<RulerComponent.DateChangedEventArgs>(_ruler_BaseDateChanged);
            _ruler.LastValueChanged -= new EventHandler<RulerComponent.ValueChangedEventArgs>(_ruler_LastValueChanged);
        }
    }
}
