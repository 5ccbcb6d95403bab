namespace Selledor.Baseline.GUI.Common.Properties {
    /// <summary>
    /// Strongly typed access to the images and strings in Resources.resx: the log level and menu
    /// icons, the task and milestone icons, and the ruler and chart menu captions.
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
                    resourceMan = new global::System.Resources.ResourceManager("Selledor.Baseline.GUI.Common.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap Calendar16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Calendar16", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Clock16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Clock16", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Debug16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Debug16", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Info16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Info16", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Warning16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Warning16", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Error16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Error16", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Task16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Task16", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Milestone16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Milestone16", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap DeleteMilestone16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DeleteMilestone16", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap DeleteTask16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DeleteTask16", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap ResourceIcon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ResourceIcon", resourceCulture)));
            }
        }
        
        internal static string mnuWorkingDays {
            get {
                return ResourceManager.GetString("mnuWorkingDays", resourceCulture);
            }
        }
        
        internal static string mnuDuration {
            get {
                return ResourceManager.GetString("mnuDuration", resourceCulture);
            }
        }
        
        internal static string mnuCompletionDays {
            get {
                return ResourceManager.GetString("mnuCompletionDays", resourceCulture);
            }
        }
        
        internal static string mnuDeleteIndicator {
            get {
                return ResourceManager.GetString("mnuDeleteIndicator", resourceCulture);
            }
        }
        
        internal static string mnuMoveIndicator {
            get {
                return ResourceManager.GetString("mnuMoveIndicator", resourceCulture);
            }
        }
        
        internal static string mnuPrint {
            get {
                return ResourceManager.GetString("mnuPrint", resourceCulture);
            }
        }
        
        internal static string mnuHelp {
            get {
                return ResourceManager.GetString("mnuHelp", resourceCulture);
            }
        }
    }
}
