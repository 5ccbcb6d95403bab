// Stand-in for the licence client library, which no registry serves: only the members the licence
// windows call. It ALWAYS refuses: no customer id is valid, no licence key checks out, the local
// status of every product is "not licensed, no trial", and writing a licence throws, so no key is
// ever stored. Only the machine code is worked out for real, from this machine's name.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ZENVORIALicense.Tools
{
    public class LicenseStatusInfo : HBSLicense.Tools.LicenseStatusInfo
    {
    }

    public class ZenvoriaLicenseCore
    {
        public string GetHbsMachineKey()
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName.ToUpperInvariant()));
                return BitConverter.ToString(hash, 0, 8).Replace("-", "");
            }
        }

        public HBSLicense.Tools.CustomerIdInfo CheckCustomerId(string customerId)
        {
            return new HBSLicense.Tools.CustomerIdInfo { CustomerIdOk = false };
        }

        public HBSLicense.Tools.LicenseInfo CheckLicense(string customerId, string licenseKey)
        {
            return new HBSLicense.Tools.LicenseInfo { LicenseOk = false };
        }

        public LicenseStatusInfo GetLicenseStatus(string productCode)
        {
            return new LicenseStatusInfo { LicenseOk = false, IsTrialVersion = false, CustomerInfo = new HBSLicense.Tools.CustomerInfo() };
        }

        public void WriteLicense(string customerId, string licenseKey, string specialCode)
        {
            throw new UnauthorizedAccessException("The licence client stand-in writes no licence.");
        }

        public void RemoveLicense(string productCode)
        {
            // No licence is ever written, so there is none to remove.
        }
    }

    public class ZenvoriaLicenseClient : ZenvoriaLicenseCore
    {
    }
}
