/*
 * Formats a working-day count either alone or with a second line in parentheses. That line holds
 * the calendar distance, written by NumberedDateValueHandler, or the absolute date counted from
 * BaseDate. Unlike DateValueHandler, LoadValue only stores the integer and all calendar lookups
 * happen at conversion. BaseDate and Mode may therefore be set after loading.
 */
using System;
using System.Drawing;
using Selledor.Utils.Time;

namespace Selledor.Baseline.GUI.Common.ValueHandlers {
	public class NumberAndDateValueHandler : IValueHandler {
		private int _value;
		private WorkingCalendar _wc;
		private TimeMode _mode;
		private DateTime _baseDate;

		public DateTime BaseDate {
			get { return _baseDate; }
			set { _baseDate = value; }
		}

		public TimeMode Mode {
			get { return _mode; }
			set { _mode = value; }
		}

		public NumberAndDateValueHandler(WorkingCalendar aWC) {
			_wc = aWC;
		}

		#region IValueHandler Members

		public void LoadValue(object value) {
			if (value is int) {
				// Only the integer is kept; no date is computed here.
				_value = (int)value;
				return;
			}

			if (value is long) {
				_value = (int)(long)value;
				return;
			}

			if (value is double) {
				// Doubles are rounded half to even, so 4.5 becomes 4.
				_value = (int)Math.Round((double)value);
				return;
			}

			// Any other type, including null, throws.
			throw new Exception("The value must be an integer");
		}

		public string ConvertToString() {

			// && binds tighter than ||. Duration and Finalization need a calendar, WorkingDays
			// never does, and every other mode reaches the exception even when a calendar is set.
			if ((_mode == TimeMode.Duration || _mode == TimeMode.Finalization) && _wc != null || _mode == TimeMode.WorkingDays) {
				string text = "";
				switch (_mode) {
					case TimeMode.Duration:
						NumberedDateValueHandler nb = new NumberedDateValueHandler();
						nb.LoadValue(_wc.Distance(_baseDate, _value));
						// If the value is 45 and the calendar distance is 63, the text is "45", a
						// line break and "(2m3d)".
						text = _value.ToString() + "\n(" + nb.ConvertToString() + ")";
						break;
					case TimeMode.Finalization:
						// The date is recomputed from the current BaseDate on every call.
						text = _value.ToString() + "\n(" + _wc.AbsoluteDate(_baseDate, _value).ToShortDateString() + ")";
						break;
					case TimeMode.WorkingDays:
						text = _value.ToString();
						break;
				}
				return text;
			}

			throw new Exception("You need to assign a Working Day Calendar");
		}

		public string ConvertToLargestString() {
			if ((_mode == TimeMode.Duration || _mode == TimeMode.Finalization) && _wc != null || _mode == TimeMode.WorkingDays) {
				switch (_mode) {
					case TimeMode.Duration:
						NumberedDateValueHandler nb = new NumberedDateValueHandler();
						nb.LoadValue(_wc.Distance(_baseDate, _value));
						// Only the distance text is returned, without the count or parentheses.
						return nb.ConvertToString();
					case TimeMode.Finalization:
						return _wc.AbsoluteDate(_baseDate, _value).ToString("d");
					case TimeMode.WorkingDays:
						return _value.ToString();
					default:
						return "";
				}
			}

			throw new Exception("You need to assign a Working Day Calendar to the Histogram");
		}

		public Brush GetStringBrush() {
			return Brushes.Black;
		}

		public Brush GetStringBrush(string text) {
			return Brushes.Black;
		}

		/// <summary>
		/// Each mode is sized by a fixed sample string in the given font; modes with no case report
		/// zero width.
		/// </summary>
		public float GetLargestValueSize(Graphics g, Font aFont) {
			switch (_mode) {
				case TimeMode.Finalization:
					SizeF s = g.MeasureString("(99/99/9999)", aFont);
					return s.Width;
				case TimeMode.Duration:
					SizeF s1 = g.MeasureString("(99999)", aFont);
					return s1.Width;
				case TimeMode.WorkingDays:
					return g.MeasureString("9999", aFont).Width;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Separation has no effect on this handler.
		/// </summary>
		public void SetSeparation(int separation) {
		}

		/// <summary>
		/// True only when text parses as a date equal to BaseDate.
		/// </summary>
		public bool IsZero(string text) {
			DateTime date;
			if (DateTime.TryParse(text, out date)) {
				return date == _baseDate;
			}
			return false;
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// The copy gets this handler's calendar, value, mode and base date.
		/// </summary>
		public object Clone() {
			NumberAndDateValueHandler n = new NumberAndDateValueHandler(this._wc);
			n._value = this._value;
			n._mode = this._mode;
			n._baseDate = this._baseDate;

			return n;
		}

		#endregion



		#region IValueHandler Members


		/// <summary>
		/// Setting Precision has no effect, and PrecisionCustom always reads 0.
		/// </summary>
		public ValueHandlerPrecision Precision {
			set {
			}
		}

		public int PrecisionCustom {
			get { return 0; }
			set { }
		}

		#endregion
	}
}
