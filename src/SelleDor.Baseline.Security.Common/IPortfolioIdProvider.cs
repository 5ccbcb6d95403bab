using System;
namespace Selledor.Baseline.Security.Common
{
    /// <summary>
    /// Interface of object that can provide the portfolioId.
    /// </summary>
    public interface IPortfolioIdProvider
    {
        /// <summary>
        /// Returns the portfolioId.
        /// </summary>
        Guid GetPortfolioId();
    }
}
