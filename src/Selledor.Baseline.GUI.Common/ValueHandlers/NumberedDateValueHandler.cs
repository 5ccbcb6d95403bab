/*
 * Formats a day count as years, months and days, using fixed 365-day years and 30-day months with
 * y, m and d markers. It also parses such text back for coloring and zero checks.
 * GetStringBrush(text) and IsZero both go through ParseString, which treats each marker as
 * optional.
 */
using System;
using System.Drawing;
using Selledor.Utils.Time;
using Selledor.Baseline.GUI.Common.Separators;
using Selledor.Utils;
using Selledor.Baseline.Risk.Result;



namespace Selledor.Baseline.GUI.Common.ValueHandlers {
	public class NumberedDateValueHandler : IValueHandler {
		private const string dayChar = "d";
		private const string monthChar = "m";
		private const string yearChar = "y";

		double _number;

		#region IValueHandler Members

		/// <summary>
		/// There are no early returns; a type that matches no test leaves the previous number.
		/// </summary>
		public void LoadValue(object value) {
			if (value is double) {
				_number = (double)value;
			}
			if (value is int) {
				_number = (double)(int)value;
			}
			if (value is long) {
				_number = (double)(long)value;
			}
			if (value is float) {
				_number = (double)(float)value;
			}
		}

		public string ConvertToString() {
			// Zero is the only value that produces "0d"; otherwise any part equal to zero is left
			// out.
			if (_number == 0.0)
				return "0d";

			double days = Math.Abs(_number);
			string text = _number < 0.0 ? "-" : "";
			// 400 days gives 1 year with 35 left over, then 1 month with 5 left over, so the text
			// is "1y1m5d"; negatives get a leading minus.
			int y = (int)days / 365;
			days = days % 365;
			int m = (int)days / 30;
			days = days % 30;

			if (y>0)
				text = text + y.ToString() + yearChar;
			if (m>0)
				text = text + m.ToString() + monthChar;
			// The remaining days keep their fraction and are rounded only for display.
			if (days>0)
				text = text + days.ToString("0") + dayChar;
			
			return text;
		}

		public string ConvertToLargestString() {
			return ConvertToString();
		}

		public Brush GetStringBrush() {
			if (_number < 0.0)
				return Brushes.Red;
			return Brushes.Black;
		}

		/// <summary>
		/// Each segment runs from just after the previous marker to this one, so "1y2m3d" sums 365
		/// + 60 + 3 = 428. A missing earlier marker makes the segment start at index 0, and text
		/// with no markers yields 0.
		/// </summary>
		private double ParseString(string text) {
			double result = 0.0;
			double num;
			int indexY, indexM, indexD;
			string aux;

			indexY = text.IndexOf(yearChar);
			if (indexY!=-1) {
				aux = text.Substring(0, indexY);
				// A non-numeric segment throws instead of falling back to a default.
				if (double.TryParse(aux, out num) == false)
					throw new Exception("String passed is not a number");
				result = num * 365;
			}

			indexM = text.IndexOf(monthChar);
			if (indexM!=-1) {
				aux = text.Substring(indexY + 1, indexM - (indexY + 1));
				if (double.TryParse(aux, out num) == false)
					throw new Exception("String passed is not a number");
				result += num * 30;
			}

			indexD = text.IndexOf(dayChar);
			if (indexD!=-1) {
				int start = indexM != -1 ? indexM : indexY;
				start = start + 1;
				aux = text.Substring(start, indexD - start);
				if (double.TryParse(aux, out num) == false)
					throw new Exception("String passed is not a number");
				result += num;
			}

			return result;
		}

		/// <summary>
		/// Swaps in the parsed number, reuses GetStringBrush and restores the stored value; a parse
		/// failure throws before _number is touched.
		/// </summary>
		public Brush GetStringBrush(string text) {
			double orig;
			orig = _number;
			_number = ParseString(text);
			Brush res = GetStringBrush();
			_number = orig;
			return res;
		}

		public float GetLargestValueSize(Graphics g, Font aFont) {
			return g.MeasureString("9999,99", aFont).Width;
		}

		public void SetSeparation(int separation) {
		}

		public bool IsZero(string text) {
			// Text with a non-numeric segment throws here instead of returning false.
			double num = ParseString(text);
			return (num == 0.0);
		}

		#endregion

		#region ICloneable Members

		public object Clone() {
			NumberedDateValueHandler nv = new NumberedDateValueHandler();
			nv._number = this._number;
			return nv;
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
