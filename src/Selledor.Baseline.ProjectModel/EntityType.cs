namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Construction class to indentify the entities
	/// Items of ProjectElement type are:
	/// SUMMARY = Represents a grouping for a set of tasks
	/// TASK =	Schedulable entity with an estimated cost
	/// BENEFIT = A measure of the targeted change from the project portfolio
	/// PROJECT = Is a group of schedulable entities
	/// PORTFOLIO = Represents a group of projects
	/// </summary>
	public enum EntityType { 
		Summary,
		Task,
		Benefit,
		Project,
		Portfolio
	}
}
