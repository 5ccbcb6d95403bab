/*
 * Formats a double compactly. The value is scaled down in thousands, one apostrophe is appended
 * per thousand step, and Precision chooses the number of decimals. Custom precision instead rounds
 * to a power of ten taken from PrecisionCustom or from the value's own magnitude. Negative numbers
 * are formatted from their absolute value with a leading minus and are drawn in red.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using Selledor.Baseline.GUI.Common;

namespace Selledor.Baseline.GUI.Common.ValueHandlers
{
	public class NumberValueHandler : IValueHandler
	{
		double _number;
		ValueHandlerPrecision _precision;
		int _precisionCustom;

		#region IValueHandler Members

		public void LoadValue(object value)
		{
			// Other types, including null, are ignored and the previous number is kept.
			if (value is double)
			{
				_number = (double)value;
				return;
			}
			if (value is int)
			{
				_number = (double)((int)value);
				return;
			}
			if (value is long)
			{
				_number = (double)((long)value);
				return;
			}
			if (value is float)
			{
				_number = (double)((float)value);
				return;
			}
		}

		public string ConvertToString()
		{
			int thousand = 1000;
			bool negative = _number < 0;
			double value = Math.Abs(_number);
			string format, sufix = "";
			// Custom with PrecisionCustom 3: 12345 is at least 10^3, so it is divided by 1000,
			// rounded to 12 and shown as "12" plus one apostrophe.
			if (_precision == ValueHandlerPrecision.Custom)
			{
				int precision = PrecisionCustom;
				if (value >= Math.Pow(10, precision))
				{
					precision = PrecisionCustom;
				}
				else
				{
					// Below 10^PrecisionCustom, precision becomes one less than the digit count,
					// keeping one significant digit. For 567, precision is 2, 5.67 rounds to 6 and
					// is scaled back to 600.
					precision = 0;
					double number = value;
					while (number > 10)
					{
						number /= 10;
						precision++;
					}
				}
				int grouping = precision / 3;
				value /= Math.Pow(10, precision);
				value = Math.Round(value, 0);
				// This restores the digits below the next thousand group. For 56789 with
				// PrecisionCustom 4, the value becomes 5.6789, rounds to 6, then times 10 gives
				// "60" plus one apostrophe.
				value *= Math.Pow(10, precision % 3);
				sufix = (new StringBuilder()).Append('\'', grouping).ToString();
				format = "N" + 0;
			}
			else
			{
				int n = 0;
				// For 1234567, two divisions leave 1.234567 and two apostrophes; Medium precision
				// then prints "1.23" before them.
				while (value >= thousand)
				{
					value /= 1000;
					n++;
				}
				for (int i = 0; i < n; i++)
				{
					sufix += "'";
				}
				// Values under 1000 print as whole numbers with no suffix, e.g. 12.7 prints as
				// "13".
				if (n == 0)
					return (negative ? "-" : "") + value.ToString("0");

				format = "0.#";
				switch (_precision)
				{
					case ValueHandlerPrecision.Low:
						format = "0.#";
						break;
					case ValueHandlerPrecision.Medium:
						format = "0.##";
						break;
					case ValueHandlerPrecision.High:
						format = "0.###";
						break;
					case ValueHandlerPrecision.Maximum:
						format = "0.####";
						break;
					case ValueHandlerPrecision.Ruler:
						// Decimals equal the number of scaled-away digits minus PrecisionCustom.
						// With n 2 and PrecisionCustom 4 the format is "0.##"; a result of zero or
						// less gives no decimals.
						int precision = PrecisionCustom;
						int fraction = n * 3 - precision;
						format = fraction > 0 ? "0." + new StringBuilder().Append('#', fraction) : "0";
						break;
				}
			}

			// Reverse displayed value if negative. 
			return (negative ? "-" : "") + value.ToString(format) + sufix;
		}

		public string ConvertToLargestString()
		{
			return ConvertToString();
		}

		public Brush GetStringBrush()
		{
			if (_number < 0)
				return Brushes.Red;
			return Brushes.Black;
		}

		public Brush GetStringBrush(string text)
		{
			// Colors by the text's first character; empty text makes Substring throw.
			if (text.Substring(0, 1) == "-")
				return Brushes.Red;
			return Brushes.Black;
		}

		public float GetLargestValueSize(Graphics g, Font aFont)
		{
			return g.MeasureString("-99,999", aFont).Width;
		}

		public void SetSeparation(int separation)
		{
		}

		public bool IsZero(string text)
		{
			// Only the exact text "0", after trimming, counts as zero.
			return (text.Trim() == "0");
		}

		public ValueHandlerPrecision Precision
		{
			get { return _precision; }
			set { _precision = value; }
		}

		public int PrecisionCustom
		{
			get
			{
				return _precisionCustom;
			}
			set
			{
				_precisionCustom = value;
			}
		}
		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// The copy takes over the number and both precision settings.
			NumberValueHandler n = new NumberValueHandler();
			n._number = this._number;
			n._precision = this._precision;
			n._precisionCustom = this._precisionCustom;
			return n;
		}

		#endregion
	}
}
