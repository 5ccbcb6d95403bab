/*
 * Formats a working-day count for display in one of three ways: as the raw count, as a calendar
 * distance, or as a finalization date laid out according to the separation passed to
 * SetSeparation. LoadValue turns numeric input into an integer and immediately asks the calendar
 * for the matching date counted from BaseDate. BaseDate and the calendar must therefore be in
 * place before loading. A DateTime is accepted only in Finalization mode. ConvertToString picks
 * its format from Mode, and the measuring methods supply sample strings for layout.
 */
using System;
using System.Drawing;
using Selledor.Utils.Time;
using Selledor.Baseline.GUI.Common.Separators;

namespace Selledor.Baseline.GUI.Common.ValueHandlers {
	public class DateValueHandler : IValueHandler {
		/// <summary>
		/// The day count as last loaded; loading a DateTime leaves it unchanged.
		/// </summary>
		private int _value;
		private WorkingCalendar _wc;
		private TimeMode _mode;
		private DateTime _baseDate;
		private DateTime _finalizationDate;
		/// <summary>
		/// The raw separation, cast to DateSeparator.DateSeparation only when formatting in
		/// Finalization mode; it stays 0 until SetSeparation is called.
		/// </summary>
		private int _separation;

		public DateTime BaseDate {
			get { return _baseDate; }
			set { _baseDate = value; }
		}

		public TimeMode Mode {
			get { return _mode; }
			set { _mode = value; }
		}

		public DateValueHandler(WorkingCalendar aWC) {
			_wc = aWC;
		}
		#region IValueHandler Members

		public void LoadValue(object value) {
			if (value is int) {
				_value = (int)value;
				// Computed at load time from the current BaseDate; changing BaseDate later does
				// not update this date.
				_finalizationDate = _wc.AbsoluteDate(_baseDate, _value);
				return;
			}

			if (value is long) {
				// A long is narrowed to int before the calendar is asked.
				_value = (int)(long)value;
				_finalizationDate = _wc.AbsoluteDate(_baseDate, _value);
				return;
			}

			if (value is double) {
				// Math.Round rounds half to even by default, so 2.5 loads as 2 and 3.5 as 4.
				_value = (int)Math.Round((double)value);
				_finalizationDate = _wc.AbsoluteDate(_baseDate, _value);
				return;
			}

			if (value is DateTime) {
				// Only a finalization date can be loaded directly; _value keeps its previous
				// count.
				if (_mode == TimeMode.Finalization) {
					_finalizationDate = (DateTime)value;
					return;
				}
				throw new Exception("The mode must be Finalization in order to load a Date");
			}

			// Any other type, including null, ends here.
			throw new Exception("The value must be an integer");
		}

		public string ConvertToString() {
			if (_wc != null) {
				string text = "";
				// None, TimeOnly and Hours match no case and leave the text empty.
				switch (_mode) {
					case TimeMode.Duration:
						int _durationDays = _wc.Distance(_baseDate, _value);
						text = _durationDays.ToString();
						break;
					case TimeMode.Finalization:
						DateSeparator.DateSeparation _realSeparation;
						_realSeparation = (DateSeparator.DateSeparation)_separation;
						// A separation value that matches no case leaves the text empty.
						switch (_realSeparation) {
							case DateSeparator.DateSeparation.Daily:
								text = _finalizationDate.ToString("dd MMM");
								break;
							case DateSeparator.DateSeparation.Weekly:
								text = _finalizationDate.ToString("dd MMM");
								break;
							case DateSeparator.DateSeparation.TwoWeeks:
								text = _finalizationDate.ToString("dd MMM");
								break;
							case DateSeparator.DateSeparation.Monthly:
								text = _finalizationDate.ToString("MMM");
								// For a January date, the text is the month abbreviation, a line
								// break and the four-digit year; other months show only the
								// abbreviation.
								if (_finalizationDate.Month == 1) {
									text += "\n" + _finalizationDate.Year.ToString();
								}
								break;
							case DateSeparator.DateSeparation.Quad:
								text = _finalizationDate.ToString("MMM");
								if (_finalizationDate.Month == 1) {
									text += "\n" + _finalizationDate.Year.ToString();
								}
								break;
							case DateSeparator.DateSeparation.HalfYear:
								text = _finalizationDate.ToString("MMM");
								if (_finalizationDate.Month == 1) {
									text += "\n" + _finalizationDate.Year.ToString();
								}
								break;
							case DateSeparator.DateSeparation.Year:
								text = _finalizationDate.ToString("yyyy");
								break;
						}
						break;
					case TimeMode.WorkingDays:
						text = _value.ToString();
						break;
				}
				// Upper-cases only the first ASCII letter. A culture that writes "05 ene" stops at
				// i = 3 and yields "05 Ene"; text with no letter is left unchanged.
				int i;
				for (i = 0; i < text.Length; i++) {
					if ((text[i] >= 'a' && text[i] <= 'z') ||
						(text[i] >= 'A' && text[i] <= 'Z')) break;
				}
				if (i != text.Length) {
					text = text.Substring(0, i) + text[i].ToString().ToUpper() + text.Substring(i + 1);
				}
				return text;
			}

			// Every path needs the calendar, so a null calendar throws even in WorkingDays mode.
			throw new Exception("You need to assign a Working Day Calendar");
		}

		public float GetLargestValueSize(Graphics g, Font aFont) {
			if (_mode == TimeMode.Finalization) {
				// Finalization labels are sized by the literal sample "MMMM" and all other modes
				// by "-9999", each measured in the given font.
				SizeF s = g.MeasureString("MMMM", aFont);
				return s.Width;
			}
			return g.MeasureString("-9999", aFont).Width;
		}

		public Brush GetStringBrush() {
			return Brushes.Black;
		}

		public Brush GetStringBrush(string text) {
			return Brushes.Black;
		}

		public void SetSeparation(int separation) {
			_separation = separation;
		}

		/// <summary>
		/// Unlike ConvertToString, Finalization uses the culture's short date pattern, ignores the
		/// separation and skips the capitalization step.
		/// </summary>
		public string ConvertToLargestString() {
			if (_wc != null) {
				switch (_mode) {
					case TimeMode.Duration:
						return _wc.Distance(_baseDate, _value).ToString();
					case TimeMode.Finalization:
						return _finalizationDate.ToString("d");
					case TimeMode.WorkingDays:
						return _value.ToString();
					default:
						return "";
				}
			}

			throw new Exception("You need to assign a Working Day Calendar to the Date Value Handler");
		}

		/// <summary>
		/// True only when text parses as a date equal to BaseDate; text that does not parse never
		/// counts as zero.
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
		/// The copy is built with this handler's calendar and takes over the count, separation,
		/// mode and both dates.
		/// </summary>
		public object Clone() {
			DateValueHandler d = new DateValueHandler(this._wc);
			d._value = this._value;
			d._separation = this._separation;
			d._mode = this._mode;
			d._finalizationDate = this._finalizationDate;
			d._baseDate = this._baseDate;
			return d;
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
