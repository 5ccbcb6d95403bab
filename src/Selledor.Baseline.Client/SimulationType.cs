namespace Selledor.Baseline.Client {
    /// <summary>
    /// The numeric values cross the COM boundary, so keep them stable.
    /// </summary>
    public enum SimulationType {
        Montecarlo = 0,
        Lichtenberg = 1,
    }
}
