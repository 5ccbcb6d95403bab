using System.Security.Permissions;
using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Pareto
{
    /// <summary>
    /// Static entry point for turning a System.Drawing image into the OLE picture types that COM
    /// callers expect.
    /// </summary>
    public static class ImageUtilities
    {
        /// <summary>
        /// Converts an image into the IPicture.
        /// </summary>
        /// <param name="image">The image to convert.</param>
        /// <returns>Returns an IPicture that can be used for OLE API calls.</returns>
        public static stdole.IPicture ConvertToIPicture(System.Drawing.Image image)
        {
            return ImageOLEConverter.Instance.ConvertToIPicture(image);
        }
        /// <summary>
        /// Converts an image into the IPictureDisp.
        /// </summary>
        /// <param name="image">The image to convert.</param>
        /// <returns>Returns an IPictureDisp that can be used for OLE API calls.</returns>
        public static stdole.IPictureDisp ConvertToIPictureDisp(System.Drawing.Image image)
        {
            return ImageOLEConverter.Instance.ConvertToIPictureDisp(image);
        }

        /// <summary>
        /// This is a hack to convert an Image object to a native IPicture.
        /// This class is responsible for converting an image into either
        /// an IPicture or an IPictureDisp.
        /// </summary>
        private class ImageOLEConverter : AxHost
        {
            /// <summary>
            /// A single shared instance is enough, because the conversion calls used below are
            /// static members of AxHost.
            /// </summary>
            public static readonly ImageOLEConverter Instance = new ImageOLEConverter();
            /// <summary>
            /// AxHost needs a class id to be constructed. The instance never hosts a control, so
            /// the id only has to satisfy the base constructor.
            /// </summary>
            private ImageOLEConverter() : base("A06E3832-1231-482e-93B4-837E2FA35192") { }
            /// <summary>
            /// Converts an image into the IPicture.
            /// </summary>
            /// <param name="image">The image to convert.</param>
            /// <returns>Returns an IPicture that can be used for OLE API calls.</returns>
            public stdole.IPicture ConvertToIPicture(System.Drawing.Image image)
            {
                // GetIPictureFromPicture is protected static on AxHost, so it can only be reached
                // from a subclass. That is the only reason this nested type derives from AxHost.
                return (stdole.IPicture)System.Windows.Forms.AxHost.GetIPictureFromPicture(image);
            }
            /// <summary>
            /// Converts an image into the IPictureDisp.
            /// </summary>
            /// <param name="image">The image to convert.</param>
            /// <returns>Returns an IPictureDisp that can be used for OLE API calls.</returns>
            public stdole.IPictureDisp ConvertToIPictureDisp(System.Drawing.Image image)
            {
                return (stdole.IPictureDisp)System.Windows.Forms.AxHost.GetIPictureFromPicture(image);
            }
        }
    }
}   
