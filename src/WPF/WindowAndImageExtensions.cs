using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;

namespace WPF
{
    public static class WindowAndImageExtensions
    {
        private static readonly FieldInfo ShowingAsDialog = typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// True while the window is shown through ShowDialog, the only time DialogResult may be set.
        /// </summary>
        public static bool IsModal(this Window window)
        {
            return (bool)ShowingAsDialog.GetValue(window);
        }

        /// <summary>
        /// Scales the image down, keeping its proportions, to fit maxWidth x maxHeight (a smaller
        /// one keeps its size), encodes it in the given format (JPEG at the given quality, 0-100)
        /// and returns it decoded again.
        /// </summary>
        public static BitmapImage GetAsCompressedImage(this byte[] bytes, ImageFormat format, int maxWidth, int maxHeight, long quality)
        {
            using (var input = new MemoryStream(bytes))
            using (var source = System.Drawing.Image.FromStream(input))
            {
                double scale = Math.Min(1.0, Math.Min((double)maxWidth / source.Width, (double)maxHeight / source.Height));
                int width = Math.Max(1, (int)(source.Width * scale));
                int height = Math.Max(1, (int)(source.Height * scale));
                using (var bitmap = new Bitmap(source, width, height))
                using (var output = new MemoryStream())
                {
                    ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == format.Guid);
                    if (codec != null)
                    {
                        var parameters = new EncoderParameters(1);
                        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                        bitmap.Save(output, codec, parameters);
                    }
                    else
                    {
                        bitmap.Save(output, format);
                    }
                    return UIHelper.ConvertBytesToImage(output.ToArray(), null, null);
                }
            }
        }
    }
}
