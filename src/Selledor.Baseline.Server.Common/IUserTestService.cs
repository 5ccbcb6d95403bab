/*
 * Declares a single call that returns the remote username as a string.
 */
namespace Selledor.Baseline.Server.Common
{
    public interface IUserTestService
    {
        string GetRemoteUsername();
    }
}
