/*
 * Holds a long and formats it in thousand steps, appending one, two or three apostrophes for
 * thousands, millions and billions. Negatives get a minus and are drawn in red.
 * ConvertToLargestString skips the scaling and returns every digit.
 */
using System;
using System.Drawing;
using Selledor.Baseline.GUI.Common;

namespace Selledor.Baseline.GUI.Common.ValueHandlers {
	public class NumericValueHandler : IValueHandler {
		long _longValue;

		public NumericValueHandler() {
		}

		public NumericValueHandler(long value) {
			_longValue = value;
		}

		/// <summary>
		/// Only int and long are taken; any other object leaves the value at 0.
		/// </summary>
		public NumericValueHandler(object value) {
			if (value is int) {
				_longValue = (int)value;
				return;
			}
			if (value is long)
				_longValue = (long)value;
		}


		#region IValueHandler Members

		public float GetLargestValueSize(Graphics g, Font aFont) {
			return g.MeasureString("-99'", aFont).Width;
		}

		public string ConvertToString() {
			bool negative = false;
			long value = _longValue;
			if (_longValue < 0) {
				negative = true;
				// Math.Abs throws OverflowException for long.MinValue.
				value = Math.Abs(_longValue);
			}
			string text = "";
			if (value < 1000) {
				text = value.ToString();
			}
			if (value >= 1000 && value < 1000000) {
				// 1500 becomes "1.5" plus one apostrophe, and 2500000 becomes "2.5" plus two;
				// float.ToString uses the current culture's decimal separator.
				float mil = (float)(value / 1000.0);
				text = mil.ToString() + "'";
			}
			if (value >= 1000000 && value < 1000000000) {
				float mil = (float)(value / 1000000.0);
				text = mil.ToString() + "''";
			}
			if (value >= 1000000000) {
				text = ((float)(value / 1000000000.0)).ToString() + "'''";
			}
			if (text == "") {
				throw new Exception("Not supported value");
			}
			if (negative)
				text = "-" + text;
			return text;
		}

		public Brush GetStringBrush() {
			if (_longValue < 0)
				return Brushes.Red;
			return Brushes.Black;
		}

		public Brush GetStringBrush(string text) {
			if (text.Substring(0, 1) == "-")
				return Brushes.Red;
			return Brushes.Black;
		}

		public void LoadValue(object value) {
			if (value is int) {
				_longValue = (int)value;
				return;
			}

			if (value is long) {
				_longValue = (long)value;
				return;
			}

			if (value is double) {
				// Doubles are rounded half to even before being stored.
				_longValue = (long)Math.Round((double)value);
				return;
			}

			// Any other type, including null, throws.
			throw new Exception("HistogramValueHandler - The value must be Numeric");
		}

		public void SetSeparation(int separation) {
		}

		public string ConvertToLargestString() {
			// Gives the raw digits, e.g. 1500 rather than the scaled form.
			return _longValue.ToString();
		}

		public bool IsZero(string text) {
			// Only the exact text "0", after trimming, counts as zero.
			return (text.Trim() == "0");
		}

		#endregion

		#region ICloneable Members

		public object Clone() {
			NumericValueHandler n = new NumericValueHandler();
			n._longValue = this._longValue;
			return n;
		}

		#endregion



		#region IValueHandler Members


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
