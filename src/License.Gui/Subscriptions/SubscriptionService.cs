// The service-reference proxy for the vendor's subscription service, whose generated code is
// missing: a plain WCF client with only the operations and members this part calls. The default
// constructor takes its endpoint from the host's configuration (contract
// "Subscriptions.ISubscriptionService" in system.serviceModel/client).
using System.Runtime.Serialization;
using System.ServiceModel;

namespace License.Gui.Subscriptions
{
    /// <summary>
    /// Sent by name. The data contract serializer only accepts members marked EnumMember, so
    /// Baseline is the only value that can travel in either direction.
    /// </summary>
    [DataContract]
    public enum ApplicationFamily
    {
        [EnumMember] Baseline
    }

    /// <summary>
    /// One entry of the array that GetAvailableProducts returns.
    /// </summary>
    [DataContract]
    public class Product
    {
        [DataMember] public string ProductCode { get; set; }
        [DataMember] public string ProductName { get; set; }
    }

    [DataContract]
    public class PurchasedProducts
    {
        [DataMember] public string ProductNumber { get; set; }
        [DataMember] public int TotalPurchasedUsers { get; set; }
        [DataMember] public int TotalUsedOtherMachineID { get; set; }
    }

    /// <summary>
    /// Returned as an array by GetSubscriptionStatus and as a single record by RequestNewLicense,
    /// so both calls report licences in the same shape.
    /// </summary>
    [DataContract]
    public class SubscriptionStatus
    {
        [DataMember] public string ProductCode { get; set; }
        [DataMember] public int TotalLicenses { get; set; }
        [DataMember] public int AvailableLicenses { get; set; }
        [DataMember] public int ActivatedForThisMachineCode { get; set; }
        [DataMember] public int ActivatedForOtherMachineCodes { get; set; }
        [DataMember] public int MaximumLicenseCountForOneMachineCode { get; set; }
        [DataMember] public string LicenseKey { get; set; }
        [DataMember] public string SpecialCode { get; set; }
        [DataMember] public string ErrorMessage { get; set; }
        [DataMember] public bool IsValid { get; set; }
    }

    /// <summary>
    /// WCF looks the endpoint up by this string, so changing it without a matching configuration
    /// entry makes client construction fail.
    /// </summary>
    [ServiceContract(ConfigurationName = "Subscriptions.ISubscriptionService")]
    public interface ISubscriptionService
    {
        [OperationContract]
        Product[] GetAvailableProducts(string lpw, ApplicationFamily family);

        [OperationContract]
        SubscriptionStatus[] GetSubscriptionStatus(string customerId, string machineCode, int[] productCodes, string lpw, string userName);

        [OperationContract]
        SubscriptionStatus RequestNewLicense(int productCode, string customerId, string machineCode, int numberOfUsers, string lpw, string userName);

        [OperationContract]
        bool DeactivateLicenseKey(string lpw, string customerId, string licenseKey, string userName);
    }

    /// <summary>
    /// Each method only forwards its arguments unchanged to Channel, the proxy that ClientBase
    /// creates for the configured endpoint. Serialization errors, transport errors and service
    /// faults therefore all surface as WCF exceptions from these calls. The client owns the
    /// channel: close it when done, or abort it once it has faulted.
    /// </summary>
    public class SubscriptionServiceClient : ClientBase<ISubscriptionService>, ISubscriptionService
    {
        /// <summary>
        /// The parameter order differs between operations. lpw comes first here and in
        /// DeactivateLicenseKey, but fourth in GetSubscriptionStatus and fifth in
        /// RequestNewLicense.
        /// </summary>
        public Product[] GetAvailableProducts(string lpw, ApplicationFamily family)
        {
            return Channel.GetAvailableProducts(lpw, family);
        }

        public SubscriptionStatus[] GetSubscriptionStatus(string customerId, string machineCode, int[] productCodes, string lpw, string userName)
        {
            return Channel.GetSubscriptionStatus(customerId, machineCode, productCodes, lpw, userName);
        }

        public SubscriptionStatus RequestNewLicense(int productCode, string customerId, string machineCode, int numberOfUsers, string lpw, string userName)
        {
            return Channel.RequestNewLicense(productCode, customerId, machineCode, numberOfUsers, lpw, userName);
        }

        public bool DeactivateLicenseKey(string lpw, string customerId, string licenseKey, string userName)
        {
            return Channel.DeactivateLicenseKey(lpw, customerId, licenseKey, userName);
        }
    }
}
