namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Relationship between:
	/// SIMPLE, only 1 association
	/// CONDITIONAL, 1+ association
	/// PROBABILISTIC, 2+ associations
	/// </summary>
	public enum RelationshipType
	{
		/// <summary>
		/// Simple relationships refuse any association removal; the other two refuse when two or
		/// fewer remain.
		/// </summary>
		Simple,
		Conditional,
		Probabilistic
	}
}
