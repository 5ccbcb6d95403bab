/*
 * One-way binding converter that turns a byte array into an image through UIHelper, passing the
 * optional PixelHeight and PixelWidth along.
 */
namespace WPF {
    using System;
    using System.Globalization;

    public class BytesToBitmapImageConverter : OneWayValueConverter {
        public int? PixelHeight { get; set; }
        public int? PixelWidth { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            byte[] bytes = value as byte[];
            // Null, non-array and zero-length values all yield null, so no image is produced.
            if (bytes != null && bytes.Length != 0) {
                return UIHelper.ConvertBytesToImage(bytes, PixelHeight, PixelWidth);
            }
            return null;
        }
    }
}
