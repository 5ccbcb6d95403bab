using System;

namespace Selledor.Utils.ActiveDirectory
{
    /// <summary>
    /// A failure to read a user or group from the directory.
    /// </summary>
    [Serializable]
    public class ActiveDirectoryException : Exception
    {
        public ActiveDirectoryException(string message)
            : base(message)
        {
        }
    }
}
