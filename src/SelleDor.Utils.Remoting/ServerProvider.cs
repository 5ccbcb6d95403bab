/*
 * Holds one process-wide BaselineServer that any code can replace or read; every get and set takes
 * the same lock, so threads see the latest assignment.
 */
namespace SelleDor.Utils.Remoting
{
    public static class ServerProvider
    {
        /// <summary>
        /// The lock guards only the reference swap, not the members of the server object itself.
        /// </summary>
        private static object _lock = new object();

        private static BaselineServer _server;
        public static BaselineServer Server
        {
            get 
            {
                lock (_lock)
                {
                    return _server;
                }
            }
            set 
            {
                lock (_lock)
                {
                    _server = value;
                }
            }
        }
    }
}
