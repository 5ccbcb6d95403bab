using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

using Selledor.Baseline.GUI.Common.Properties;

using Selledor.Baseline.DataStructures;
using Selledor.Baseline.Risk;

namespace Selledor.Baseline.GUI.Common
{
	public class IconFactory
	{
		/// <summary>
		/// Used by GetResourceIconAsInDT to mark pixels ready for shading.
		/// </summary>
		public static Color RESOURCE_MASK_COLOR = Color.FromArgb(255, 0, 255);

		public static Color GetExternalRiskMutedColor()
		{
			return Color.DarkGray;
		}

		#region Icons for external risks

		/// <summary>
		/// Return a bitmap of about width x height pixels with the color as specified by color.
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="color"></param>
		/// <param name="muted">If true, override color and draw with a gray icon, looking "muted".</param>
		/// <returns></returns>
		public static Image GetExternalRiskIcon(int width, int height, Color color, bool muted)
		{
			Rectangle rect = new Rectangle(0, 0, width, height);

			// The extra pixel in each direction keeps the right and bottom edge of the ellipse
			// outline inside the bitmap, since DrawEllipse on a width x height rectangle touches x
			// = width and y = height.
			Bitmap icon = new Bitmap(width + 1, height + 1);
			Graphics igrfx = Graphics.FromImage(icon);
			igrfx.SmoothingMode = SmoothingMode.AntiAlias;

			// If we're muted, we erase whatever the real color is and override it
			// with the "mute color," whatever that's defined to be.  By default it's gray-ish.
			if (muted)
				color = IconFactory.GetExternalRiskMutedColor();

			using (Pen pen = new Pen(color))
			{
				// Gradient runs at 90 degrees, so the top of the circle has the full color and the
				// bottom is lightened by 60.
				using (Brush shadowBrush = new LinearGradientBrush(rect, color, ColorUtils.Lighten(color, 60), 90))
				{
					igrfx.FillEllipse(shadowBrush, rect);
					igrfx.DrawEllipse(pen, rect);
				}
			}

			using (Font f = new Font("Verdana", 7))
			{
				// draw the exclamation point
				Point start1 = new Point(width / 2 - 2, height / 3);
				Point start2 = new Point(start1.X, start1.Y - 1);
				Point start3 = new Point(start2.X + 1, start2.Y - 1);
				Point end3 = new Point(start3.X + 4, start3.Y);
				Point end2 = new Point(end3.X + 1, end3.Y + 1);
				Point end1 = new Point(end2.X, end2.Y + 2);
				// The stroke comes down to a point 3 pixels below the bar's lower end, then
				// continues 1 pixel further.
				Point corner1 = new Point((start3.X + end3.X) / 2, end1.Y + 3);
				Point corner2 = new Point(corner1.X, corner1.Y + 1);
				Point period = new Point(corner2.X, corner2.Y + 2);
				Point[] points = { start1, start2, start3, end3, end2, end1, corner1, corner2 };

				igrfx.DrawLines(Pens.White, points);

				// A single pixel is drawn as an image because DrawLines with one point, or a
				// zero-length line, may not paint anything.
				Bitmap periodBitmap = new Bitmap(1, 1);
				periodBitmap.SetPixel(0, 0, Color.White);
				igrfx.DrawImageUnscaled(periodBitmap, period.X, period.Y);
			}

			// The Graphics must be released before the bitmap is handed back, otherwise the image
			// stays locked for drawing.
			igrfx.Dispose();

			return icon;
		}

		public static Image GetExternalRiskIcon(int width, int height, Color color)
		{
			return GetExternalRiskIcon(width, height, color, false);
		}
		#endregion

		#region ResourceIconAsInDT

		/// <summary>
		/// Load the resource icon and color it as it is in dT.
		/// Colors the parts of the image as driven by the ResourceAssignment.
		/// </summary>
		/// <param name="resourceColor">
		/// The basic color as defined by the ResourceAssignment.
		/// </param>
		/// <returns>The final image</returns>
		public static Image GetResourceIconAsInDT(Color resourceColor)
		{
			// Each read of this resource property may create a new bitmap; pixels equal to
			// RESOURCE_MASK_COLOR are recolored and all others are copied unchanged.
			Bitmap rawIcon = Properties.Resources.ResourceIcon;
			Bitmap finalIcon = new Bitmap(rawIcon.Width, rawIcon.Height);
			for (int y = 0; y < finalIcon.Height; ++y)
			{
				for (int x = 0; x < finalIcon.Width; ++x)
				{
					Color thisColor = rawIcon.GetPixel(x, y);  // the Color of the pixel we're loading now
					// Color equality compares the ARGB value and also whether the color is named,
					// so a known color with the same value would not match the mask.
					if (thisColor == RESOURCE_MASK_COLOR)
					{
						Color finalColor = resourceColor;
						// Mask pixels outside every shading pattern come back as resourceColor
						// itself.
						BaselineDtShading.SetListViewShadePixel(
							x, y, thisColor, resourceColor, out finalColor);
						finalIcon.SetPixel(x, y, finalColor);
					}
					else
					{
						finalIcon.SetPixel(x, y, thisColor);
					}
				}
			}
			return finalIcon;
		}

		#endregion
	}

	/// <summary>
	/// Early BaselineDt 2.19 listview shading per pixel.
	/// </summary>
	public class BaselineDtShading
	{
		/// <summary>
		/// The pattern functions below describe fixed pixel positions on an 18-pixel-wide icon,
		/// with y already shifted by one; they are checked in the order set by
		/// SetListViewShadePixel, so the first match decides.
		/// </summary>
		private static bool Rim2(int x, int y)
		{
			if (x == 0 || x == 17)
			{
				if (y > 4 && y < 11)
				{
					return true;
				}
			}
			if (x == 1 || x == 16)
			{
				if ((y > 2 && y < 5) || (y > 10 && y < 13))
				{
					return true;
				}
			}
			if (x == 2 || x == 15)
			{
				if (y == 2 || y == 13)
				{
					return true;
				}
			}
			if (x == 3 || x == 4 || x == 13 || x == 14)
			{
				if (y == 1 || y == 14)
				{
					return true;
				}
			}
			if (x > 4 && x < 13)
			{
				if (y == 1)
				{
					return true;
				}
			}

			return false;
		}

		private static bool Light1(int x, int y)
		{
			if (x == 13)
			{
				if (y == 0 || y == 1 || y == 2)
				{
					return true;
				}
			}
			else if (x == 14)
			{
				if (y == 1 || y == 2)
				{
					return true;
				}
			}
			else if (x == 15)
			{
				if (y == 2 || y == 3)
				{
					return true;
				}
			}
			else if (x == 16)
			{
				if (y == 3 || y == 4 || y == 5)
				{
					return true;
				}
			}
			else if (x == 17)
			{
				if (y == 5 || y == 6 || y == 7)
				{
					return true;
				}
			}

			return false;
		}

		private static bool Light2(int x, int y)
		{
			if (x == 12)
			{
				if (y == 1)
				{
					return true;
				}
			}
			else if (x == 13)
			{
				if (y == 0 || y == 1)
				{
					return true;
				}
			}
			else if (x == 14)
			{
				if (y == 2 || y == 3)
				{
					return true;
				}
			}
			else if (x == 15)
			{
				if (y == 3 || y == 4 || y == 5)
				{
					return true;
				}
			}
			else if (x == 16)
			{
				if (y == 5 || y == 6 || y == 7 || y == 8)
				{
					return true;
				}
			}

			return false;
		}

		private static bool Shade1(int x, int y)
		{
			if (x == 1)
			{
				if (y == 3 || y == 4 || y == 5 || y == 6)
				{
					return true;
				}
			}
			else if (x == 2)
			{
				if (y == 6 || y == 7 || y == 8)
				{
					return true;
				}
			}
			else if (x == 3)
			{
				if (y == 8 || y == 9 || y == 10)
				{
					return true;
				}
			}
			else if (x == 4)
			{
				if (y == 10 || y == 11)
				{
					return true;
				}
			}
			else if (x == 5)
			{
				if (y == 11 || y == 12)
				{
					return true;
				}
			}
			else if (x == 6)
			{
				if (y == 12 || y == 13)
				{
					return true;
				}
			}
			else if (x == 7)
			{
				if (y == 13)
				{
					return true;
				}
			}

			return false;
		}

		private static bool Shade2(int x, int y)
		{
			if (x == 0)
			{
				if (y == 5 || y == 6 || y == 7)
				{
					return true;
				}
			}
			else if (x == 1)
			{
				if (y == 7 || y == 8 || y == 9)
				{
					return true;
				}
			}
			else if (x == 2)
			{
				if (y == 9 || y == 10 || y == 11)
				{
					return true;
				}
			}
			else if (x == 3)
			{
				if (y == 11 || y == 12)
				{
					return true;
				}
			}
			else if (x == 4)
			{
				if (y == 12 || y == 13)
				{
					return true;
				}
			}
			else if (x == 5)
			{
				if (y == 13)
				{
					return true;
				}
			}
			else if (x == 6)
			{
				if (y == 13 || y == 14)
				{
					return true;
				}
			}
			else if (x == 7)
			{
				if (y == 14 || y == 15)
				{
					return true;
				}
			}
			else if (x == 8)
			{
				if (y == 15)
				{
					return true;
				}
			}

			return false;
		}

		private static bool Shade3(int x, int y)
		{
			if (x == 0)
			{
				if (y == 8 || y == 9 || y == 10)
				{
					return true;
				}
			}
			else if (x == 1)
			{
				if (y == 10 || y == 11 || y == 12)
				{
					return true;
				}
			}
			else if (x == 2)
			{
				if (y == 12 || y == 13)
				{
					return true;
				}
			}
			else if (x == 3)
			{
				if (y == 13 || y == 14)
				{
					return true;
				}
			}
			else if (x == 4)
			{
				if (y == 13 || y == 14)
				{
					return true;
				}
			}
			else if (x == 5)
			{
				if (y == 14 || y == 15)
				{
					return true;
				}
			}
			else if (x == 6 || y == 7)
			{
				if (y == 15)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Lowers lightness by (1 - l) * amount and clamps it at 0; for l = 0.6 and amount 0.5 the
		/// result is 0.4.
		/// </summary>
		private static Color Darken(Color c, double amount)
		{
			double h, s, l;
			RGBtoHSL(c, out h, out s, out l);
			l = l - (1 - l) * amount;
			return HSLtoRGB(h, s, Math.Max(0, l));
		}

		/// <summary>
		/// Moves lightness the given fraction toward 1; for l = 0.6 and amount 0.5 the result is
		/// 0.8.
		/// </summary>
		private static Color Lighten(Color c, double amount)
		{
			double h, s, l;
			RGBtoHSL(c, out h, out s, out l);
			l = l + (1 - l) * amount;
			return HSLtoRGB(h, s, Math.Min(1, l));
		}

		/// <summary>
		/// h is a hue in the range 0..1, wrapped once into range; m1 and m2 are the low and high
		/// channel bounds from HSLtoRGB.
		/// </summary>
		private static double HuetoRGB(double m1, double m2, double h)
		{
			if (h < 0) h++;
			if (h > 1) h--;
			if ((6 * h) < 1) return (m1 + (m2 - m1) * h * 6);
			if ((2 * h) < 1) return m2;
			if ((3 * h) < 2) return m1 + (m2 - m1) * (2.0 / 3.0 - h) * 6;
			return m1;
		}

		/// <summary>
		/// H, S and L all come out in the range 0..1; grays get H = S = 0.
		/// </summary>
		private static void RGBtoHSL(Color rgb, out double H, out double S, out double L)
		{
			double delta;

			double red = (double)rgb.R / 255;
			double green = (double)rgb.G / 255;
			double blue = (double)rgb.B / 255;
			double max = Math.Max(red, Math.Max(green, blue));
			double min = Math.Min(red, Math.Min(green, blue));

			L = (max + min) / 2;

			if (max == min)
			{
				S = 0;
				H = 0;
			}
			else
			{
				if (L < 0.5)
					S = (max - min) / (max + min);
				else
					S = (max - min) / (2 - max - min);

				delta = max - min;

				if (red == max)
					H = (green - blue) / delta;
				else if (green == max)
					H = 2 + (blue - red) / delta;
				else
					H = 4 + (red - green) / delta;

				H = H / 6;
				if (H < 0)
					H = H + 1;
			}
		}

		private static Color HSLtoRGB(double H, double S, double L)
		{
			double red, green, blue, temp1, temp2;
			if (S == 0)
			{
				red = L;
				green = L;
				blue = L;
			}
			else
			{
				if (L <= 0.5)
					temp2 = L * (1 + S);
				else
					temp2 = L + S - (L * S);

				temp1 = 2 * L - temp2;

				red = HuetoRGB(temp1, temp2, H + 1.0 / 3.0);
				green = HuetoRGB(temp1, temp2, H);
				blue = HuetoRGB(temp1, temp2, H - 1.0 / 3.0);
			}
			// Truncates instead of rounding, so a round trip through HSL may lose one unit per
			// channel; alpha is always 255.
			return Color.FromArgb((int)(red * 255), (int)(green * 255), (int)(blue * 255));
		} // end HSLtoRGB()

		// takes the pixel at x, y, if the pixel is at the same position as a shaded one,
		// darkens the pixel by a computed amount, depending on the shade pattern.
		// col is the "Base Color" (in excel parlance) of the pie as displayed
		// in the control.
		// newColor is the color to which the darkened pixel should be set.
		// Returns false if this algorithm does not find a darkening to use at (x, y). 
		// In that case, the newColor out parameter will be the same as the passed-in
		// col parameter, and pixel will also be equivalent to col as  a Color
		// (unless the caller has been  fooling around at their end)
		public static bool SetListViewShadePixel(
			int x, int y, Color pixel, Color col, out Color newColor)
		{
			// The shifted y is local only and does not change the caller's value.
			y++; // top pixel is naturally wasted, we start in our shader formula at 1, not 0

			bool isShaded = false;
			Color actualColor = col;

			// Rim2 is tested first, so a pixel that is both a rim and a light pixel (for example x
			// 17, y 5) is darkened rather than lightened.
			if ((isShaded = Rim2(x, y)))
				actualColor = Darken(actualColor, 0.7);
			else if ((isShaded = Light1(x, y)))
				actualColor = Lighten(actualColor, 0.5);
			else if ((isShaded = Shade1(x, y)))
				actualColor = Darken(actualColor, 0.2);
			else if ((isShaded = Shade2(x, y)))
				actualColor = Darken(actualColor, 0.4);
			else if ((isShaded = Shade3(x, y)))
				actualColor = Darken(actualColor, 0.6);

			if (isShaded)
			{
				// Copies only the RGB channels, so the result is fully opaque whatever the alpha
				// of col.
				newColor = Color.FromArgb((int)actualColor.R, (int)actualColor.G, (int)actualColor.B);
				return true;
			}
			else
			{
				newColor = col;
				return false;
			}
		}
	}// end class BaselineDtShading
}// end namespace Selledor.Baseline.GUI.Common
