namespace Selledor.Baseline.GUI.Common.ValueHandlers
{
    /// <summary>
    /// Custom takes its digits from PrecisionCustom.
    /// </summary>
    public enum ValueHandlerPrecision
    {
        Low,
        Medium,
        High,
        Maximum,
        Custom,
        Ruler  /// <summary> Used to indicate that the precision must be that of the ruler being used. </summary>
    }
}
