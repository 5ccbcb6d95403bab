using System;
using System.Drawing;

namespace Selledor.Baseline.DataStructures
{
    /// <summary>
    /// Colour arithmetic for icons and shading.
    /// </summary>
    public static class ColorUtils
    {
        /// <summary>
        /// Moves each channel the given amount toward white, keeping alpha; 255 always gives
        /// white and 0 leaves the colour as it is.
        /// </summary>
        public static Color Lighten(Color color, int amount)
        {
            return Color.FromArgb(color.A,
                Math.Min(255, color.R + amount),
                Math.Min(255, color.G + amount),
                Math.Min(255, color.B + amount));
        }
    }
}
