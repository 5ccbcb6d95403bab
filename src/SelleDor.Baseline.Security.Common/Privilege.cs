using System;

namespace SelleDor.Baseline.Security.Common
{
    [Serializable]
    public enum Privilege
    {
        /// <summary>
        /// Values are powers of two, so they can be combined and tested bitwise.
        /// </summary>
        None = 0,
        Read    = 1,
        Analyze = 2,
        Write   = 4,
        Owner   = 8,
        /// <summary>
        /// Every privilege; what an entity's owner gets when the entity is added.
        /// </summary>
        FullControl = Read | Analyze | Write | Owner
    }
}
