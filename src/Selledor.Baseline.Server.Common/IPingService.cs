namespace Selledor.Baseline.Server.Common
{
    /// <summary>
    /// Remote endpoint a client contacts to check that the server answers
    /// (ServiceIndex.PING_SERVICE). No caller asks anything of it yet.
    /// </summary>
    public interface IPingService
    {
    }
}
