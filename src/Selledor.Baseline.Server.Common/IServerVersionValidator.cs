/*
 * Exposes the local and server version strings, a settable ping service, and a bool validation
 * check.
 */
namespace Selledor.Baseline.Server.Common
{
    public interface IServerVersionValidator
    {
        string LocalVersion { get; }
        
        IPingService PingService { get; set; }

        string ServerVersion { get; }
        
        bool ValidateVersions();
    }
}
