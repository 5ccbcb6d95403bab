using System;

namespace Selledor.Baseline.Server.Common
{
    /// <summary>
    /// The dates of a project's status as a client reads them; a date not yet reached is null.
    /// </summary>
    public interface IReadOnlyStatus
    {
        DateTime? CreationDate { get; }

        DateTime? StartDate { get; }
    }
}
