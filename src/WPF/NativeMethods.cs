/*
 * Declares the Win32 calls used to ask the shell for a file's icon and to release the native
 * handles that come back. A handle from SHGetFileInfo with SHGFI_ICON stays owned by the caller
 * until DestroyIcon is called. DeleteObject frees GDI objects such as bitmaps.
 */
using System;
using System.Runtime.InteropServices;

namespace WPF
{
    internal static class NativeMethods
    {
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// These flags are combined with a bitwise OR into uFlags. With SHGFI_USEFILEATTRIBUTES,
        /// the shell takes the attributes from dwFileAttributes instead of reading the file.
        /// </summary>
        internal const uint SHGFI_ICON = 0x100;
        internal const uint SHGFI_SMALLICON = 0x1;
        internal const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        internal const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        /// <summary>
        /// The sequential Unicode layout and the fixed buffer sizes must match the native structure
        /// exactly, or the fields after them are read from the wrong offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// cbFileInfo is the byte size of the structure passed by reference; the result is written
        /// into psfi.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);
    }
}
