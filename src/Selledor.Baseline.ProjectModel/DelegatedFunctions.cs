namespace Selledor.Baseline.ProjectModel
{
	// Utility functions
	/// <summary>
	/// To process project entities
	/// </summary>
	public delegate void ProcessProjectEntity(ProjectEntity p);
	/// <summary>
	/// To process tasks
	/// </summary>
	public delegate void ProcessTask(Task t);
	/// <summary>
	/// To process benefits
	/// </summary>
	public delegate void ProcessBenefit(Benefit t);
	/// <summary>
	/// To process leaf entities
	/// </summary>
	public delegate void ProcessLeafEntity(LeafEntity t);
	/// <summary>
	/// To acept summaries
	/// </summary>
	public delegate bool AcceptSummary(Summary t);
	/// <summary>
	/// To process relationship anchors
	/// </summary>
	public delegate void ProcessAnchor(RelationshipAnchor a);	
	/// <summary>
	/// To accept relationship anchors
	/// </summary>
	public delegate bool AcceptAnchor(RelationshipAnchor a);
	/// <summary>
	/// To process associations
	/// </summary>
	public delegate void ProcessAssociation(Association a);
	/// <summary>
	/// To follow associations
	/// </summary>
	public delegate bool FollowAssociation(Association a);		
}
