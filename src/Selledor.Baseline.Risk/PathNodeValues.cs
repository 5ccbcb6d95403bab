using System.Runtime.InteropServices;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Auxiliar class for calculating the longest path. It keeps track of the accumulated 
    /// variance and mean for the node path.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PathNodeValues
    {
        public double accumulatedVariance;
        public double accumulatedMean;
        public int previousNodeIndex;
        public int previousNodePathIndex;
        public double bestCaseContribution;
        public double worstCasecontribution;
    }

}
