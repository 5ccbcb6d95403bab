// Stand-in for the licence client library, which no registry serves: HBSLicense.Tools is the older
// name of ZENVORIALicense.Tools. The client under the old name is the same client, and the old
// result types are the bases of the new ones, so code written against either name gets the same
// answers. It always refuses (see ZenvoriaLicense.cs).
using System;

namespace HBSLicense.Tools
{
    public class HbsLicenseClient : ZENVORIALicense.Tools.ZenvoriaLicenseClient
    {
    }

    public class CustomerIdInfo
    {
        public bool CustomerIdOk { get; set; }
    }

    public class CustomerInfo
    {
        public string CustomerId { get; set; }
    }

    public class LicenseInfo
    {
        public bool LicenseOk { get; set; }
        public DateTime ExpireDate { get; set; }
    }

    public class LicenseStatusInfo
    {
        public bool LicenseOk { get; set; }
        public bool IsTrialVersion { get; set; }
        public int NumberOfUsers { get; set; }
        public int RemainingTrialDays { get; set; }
        public string LicenseKey { get; set; }
        public string SpecialCode { get; set; }
        public CustomerInfo CustomerInfo { get; set; }
    }
}
