/*
 * Holds an integer percentage and formats it as the number followed by a percent sign, always
 * drawn in black.
 */
using System;
using System.Drawing;
using Selledor.Baseline.GUI.Common;

namespace Selledor.Baseline.GUI.Common.ValueHandlers {
	public class PercentageValueHandler : IValueHandler {
		int _intValue;

		public PercentageValueHandler() {

		}

		public PercentageValueHandler(int value) {
			_intValue = value;
		}

		/// <summary>
		/// Only int and long are taken; a long is narrowed to int, and any other object leaves 0.
		/// </summary>
		public PercentageValueHandler(object value) {
			if (value is int) {
				_intValue = (int)value;
				return;
			}
			if (value is long) {
				_intValue = (int)(long)value;
			}
		}

		#region IValueHandler Members

		public float GetLargestValueSize(Graphics g, Font aFont) {
			return g.MeasureString("-99'", aFont).Width;
		}

		public string ConvertToString() {
			return (_intValue.ToString() + "%");
		}

		public Brush GetStringBrush() {
			return Brushes.Black;
		}

		public Brush GetStringBrush(string text) {
			return Brushes.Black;
		}

		public void LoadValue(object value) {
			if (value is int) {
				_intValue = (int)value;
				return;
			}
			if (value is double) {
				// Math.Round rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4.
				_intValue = (int)Math.Round((double)value);
				return;
			}
			if (value is long) {
				_intValue = (int)(long)value;
				return;
			}

			// Any other type, including null, throws.
			throw new Exception("HistogramValueHandler - The value must be Numeric");
		}

		public void SetSeparation(int separation) {
		}

		public string ConvertToLargestString() {
			return (_intValue.ToString() + "%");
		}

		public bool IsZero(string text) {
			// Only "0%" after trimming counts as zero, which is exactly what ConvertToString
			// produces for 0.
			return (text.Trim() == "0%");
		}

		#endregion

		#region ICloneable Members

		public object Clone() {
			// The copy takes over only the integer, the handler's sole state.
			PercentageValueHandler n = new PercentageValueHandler();
			n._intValue = this._intValue;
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
