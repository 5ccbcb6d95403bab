namespace Selledor.Baseline.GUI.CashflowCurve.Properties {
    /// <summary>
    /// Strongly typed access to the strings in Resources.resx: the captions of the IRR box.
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
                    resourceMan = new global::System.Resources.ResourceManager("Selledor.Baseline.GUI.CashflowCurve.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string irr {
            get {
                return ResourceManager.GetString("irr", resourceCulture);
            }
        }
        
        internal static string best {
            get {
                return ResourceManager.GetString("best", resourceCulture);
            }
        }
        
        internal static string probable {
            get {
                return ResourceManager.GetString("probable", resourceCulture);
            }
        }
        
        internal static string worst {
            get {
                return ResourceManager.GetString("worst", resourceCulture);
            }
        }
    }
}
