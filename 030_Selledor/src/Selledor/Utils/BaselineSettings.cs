namespace Selledor.Utils
{
    public partial class BaselineSettings
    {
        private static BaselineSettings defaultInstance =
            (BaselineSettings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new BaselineSettings());

        public static BaselineSettings Default
        {
            get { return defaultInstance; }
        }
    }
}
