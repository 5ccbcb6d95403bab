/*
 * Two choices, Variance and Stddev, for how a Pareto bar is represented.
 */
namespace Selledor.Baseline.GUI.Common
{
    public enum ParetoBarRepresentation
	{
		Variance,
		Stddev
	}
}
