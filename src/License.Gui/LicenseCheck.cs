namespace License.Gui
{
    /// <summary>
    /// Values the host program sets before it opens a licence window: the password the licence
    /// services are called with, and whether the internet check looks for a gateway as well. This
    /// part holds no password of its own: unset, it is null.
    /// </summary>
    public static class LicenseCheck
    {
        public static string LPW { get; set; }

        public static bool UseAdvancedNetworkCheck { get; set; }
    }
}
