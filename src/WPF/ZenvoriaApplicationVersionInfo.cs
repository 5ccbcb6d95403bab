namespace WPF
{
    /// <summary>
    /// What the host program knows about the system, itself, its database and its licence, for the
    /// support text MailHelper.BuildApplicationInfoString writes.
    /// </summary>
    public class ZenvoriaApplicationVersionInfo
    {
        public string FriendlyVersion { get; set; }
        public string Bit { get; set; }
        public string OSVersion { get; set; }
        public string ServicePack { get; set; }
        public string ActiveProduct { get; set; }
        public string Path { get; set; }
        public string AssemblyVersion { get; set; }
        public string Server { get; set; }
        public string Database { get; set; }
        public string LoginMode { get; set; }
        public string DatabaseFrameworkVersion { get; set; }
        public string DatabaseFacilityManagementVersion { get; set; }
        public string DatabaseSmartKalkVersion { get; set; }
        public string DatabaseProjectEconomyVersion { get; set; }
        public string DatabaseProjectTrackingVersion { get; set; }
        public string CustomerNumber { get; set; }
        public string MachineId { get; set; }
    }
}
