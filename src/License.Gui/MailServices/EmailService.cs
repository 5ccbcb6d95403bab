// The service-reference proxy for the vendor's e-mail service, whose generated code is missing: a
// plain WCF client with only the operation and members this part calls. The default constructor
// takes its endpoint from the host's configuration (contract "MailServices.IEmailService").
using System.Runtime.Serialization;
using System.ServiceModel;

namespace License.Gui.MailServices
{
    [DataContract]
    public class ProductRequest
    {
        [DataMember] public int ProductCode { get; set; }
        [DataMember] public string ProductName { get; set; }
        [DataMember] public int RequestAmount { get; set; }
    }

    [DataContract]
    public class OrderRequest
    {
        [DataMember] public ProductRequest[] Requests { get; set; }
        [DataMember] public string UserEmail { get; set; }
        [DataMember] public string UserPhone { get; set; }
        [DataMember] public string UserFullName { get; set; }
        [DataMember] public string UserLogin { get; set; }
        [DataMember] public string Comment { get; set; }
    }

    [DataContract]
    public class Mailresult
    {
        [DataMember] public int Result { get; set; }
        [DataMember] public string Message { get; set; }
    }

    [ServiceContract(ConfigurationName = "MailServices.IEmailService")]
    public interface IEmailService
    {
        [OperationContract]
        Mailresult SendOrderRequest(string lpw, string customerId, OrderRequest request, string recipient);
    }

    public class EmailServiceClient : ClientBase<IEmailService>, IEmailService
    {
        public Mailresult SendOrderRequest(string lpw, string customerId, OrderRequest request, string recipient)
        {
            return Channel.SendOrderRequest(lpw, customerId, request, recipient);
        }
    }
}
