namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// Worst and best case factors.
	/// </summary>
	public class WorstBest
	{
		/// <summary>
		/// A factor of 1 leaves values unchanged until it is set.
		/// </summary>
		public double worst = 1d;
		public double best = 1d;
	}
}
