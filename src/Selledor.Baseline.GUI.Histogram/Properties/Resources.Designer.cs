namespace Selledor.Baseline.GUI.Histogram.Properties {
    /// <summary>
    /// Strongly typed access to the strings and images in Resources.resx: the histogram's menu captions and its add-indicator image.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Selledor.Baseline.GUI.Histogram.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap AddIndicator16x16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AddIndicator16x16", resourceCulture)));
            }
        }
        
        internal static string mnuNormalHistogram {
            get {
                return ResourceManager.GetString("mnuNormalHistogram", resourceCulture);
            }
        }
        
        internal static string mnuAddIndicator {
            get {
                return ResourceManager.GetString("mnuAddIndicator", resourceCulture);
            }
        }
    }
}
