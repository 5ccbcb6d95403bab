using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WPF
{
    public static class UIHelper
    {
        /// <summary>
        /// Gives a window without an icon the icon of the application's main window.
        /// </summary>
        public static void SetStandardIcon(Window window)
        {
            if (Application.Current == null)
                return;
            Window main = Application.Current.MainWindow;
            if (window.Icon == null && main != null && main != window)
                window.Icon = main.Icon;
        }

        /// <summary>
        /// The element itself or its nearest ancestor of type T, following the visual tree and,
        /// for content elements outside it, the logical tree; null when there is none.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            while (child != null && !(child is T))
                child = child is Visual || child is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(child)
                    : LogicalTreeHelper.GetParent(child);
            return child as T;
        }

        /// <summary>
        /// Decodes image bytes, at the given pixel height or width when set, into a frozen image.
        /// </summary>
        public static BitmapImage ConvertBytesToImage(byte[] bytes, int? pixelHeight, int? pixelWidth)
        {
            var image = new BitmapImage();
            using (var stream = new MemoryStream(bytes))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                if (pixelHeight.HasValue)
                    image.DecodePixelHeight = pixelHeight.Value;
                if (pixelWidth.HasValue)
                    image.DecodePixelWidth = pixelWidth.Value;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }

        /// <summary>
        /// The shell's small icon for the type of the named file; the file need not exist. Null
        /// when the shell has no icon for it.
        /// </summary>
        public static BitmapFrame GetFileTypeIconAsBitmapFrame(string fileName)
        {
            var info = new NativeMethods.SHFILEINFO();
            NativeMethods.SHGetFileInfo(fileName, NativeMethods.FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info),
                NativeMethods.SHGFI_ICON | NativeMethods.SHGFI_SMALLICON | NativeMethods.SHGFI_USEFILEATTRIBUTES);
            if (info.hIcon == IntPtr.Zero)
                return null;
            try
            {
                return BitmapFrame.Create(Imaging.CreateBitmapSourceFromHIcon(info.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()));
            }
            finally
            {
                NativeMethods.DestroyIcon(info.hIcon);
            }
        }
    }
}
