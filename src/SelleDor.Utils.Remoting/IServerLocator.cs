namespace SelleDor.Utils.Remoting
{
    /// <summary>
    /// Tells a client where the Baseline server is, piece by piece or as a whole URL.
    /// </summary>
    public interface IServerLocator
    {
        string Protocol { get; }
        string Host { get; }
        string Port { get; }
        string Application { get; }
        string Url { get; }
    }
}
