using System;
using System.Globalization;
using System.IO;
using System.Windows;

namespace WPF
{
    /// <summary>
    /// Keeps a window's position and size between runs, under the user's local application data,
    /// one small file per key.
    /// </summary>
    public static class WindowBoundsPersister
    {
        /// <summary>
        /// Puts the window where it was last closed with this key, and saves its bounds when it is
        /// closed again.
        /// </summary>
        public static void PersistMe(Window window, string key)
        {
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Qualeria", "WindowBounds", Selledor.Utils.FileUtils.ConvertToValidFileName(key));

            if (File.Exists(file))
            {
                string[] parts = File.ReadAllText(file).Split(';');
                double[] bounds = new double[4];
                bool valid = parts.Length == 4;
                for (int i = 0; valid && i < 4; i++)
                    valid = double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out bounds[i]);
                if (valid)
                {
                    window.WindowStartupLocation = WindowStartupLocation.Manual;
                    window.Left = bounds[0];
                    window.Top = bounds[1];
                    window.Width = bounds[2];
                    window.Height = bounds[3];
                }
            }

            window.Closed += (s, e) =>
            {
                Rect r = window.RestoreBounds;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3}", r.Left, r.Top, r.Width, r.Height));
            };
        }
    }
}
