namespace Selledor.Baseline.Client.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Selledor.Baseline.Client.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string msgErrorWhileLoadingTheSecurityConfigurationOptions {
            get { return ResourceManager.GetString("msgErrorWhileLoadingTheSecurityConfigurationOptions", resourceCulture); }
        }

        internal static string msgNativeClientException {
            get { return ResourceManager.GetString("msgNativeClientException", resourceCulture); }
        }

        internal static string LoginHeader_Desktop {
            get { return ResourceManager.GetString("LoginHeader_Desktop", resourceCulture); }
        }

        internal static string msgCannotConnectToServerNoExtraInfo {
            get { return ResourceManager.GetString("msgCannotConnectToServerNoExtraInfo", resourceCulture); }
        }

        internal static string titleBaselineEnterpriseEditionError {
            get { return ResourceManager.GetString("titleBaselineEnterpriseEditionError", resourceCulture); }
        }
    }
}
