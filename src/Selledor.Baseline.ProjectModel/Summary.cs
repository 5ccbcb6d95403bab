using System;
using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Summary to form the work break down structure
	/// </summary>
	public class Summary : ProjectEntity
	{
		private bool isFolded = false;

		public Summary() 
		{ 
		}

	    public bool IsFolded
	    {
	        get { return isFolded; }
	        set { isFolded = value; }
	    }

	    /// <summary>
		/// Type of the entity
		/// </summary>
		public override EntityType Type {
			get {
				return EntityType.Summary;
			}
		}

		/// <summary>
		/// Creates a task and add it to this summary
		/// </summary>
		/// <returns>The created task</returns>
		public Task CreateTask()
		{
			return this.project.CreateTask(this);
		}

		/// <summary>
		/// Creates a task and place it in the index indicated
		/// </summary>
		/// <param name="anIndex">The index to place the task</param>
		/// <returns>The created task</returns>
		public Task CreateTask(int anIndex)
		{
			return this.project.CreateTask(this, anIndex);
		}

		/// <summary>
		/// Removes the task
		/// </summary>
		/// <param name="anIndex">Index to remove the entity</param>
		/// <exception> ArgumentException if thrown if anIndex is not
		/// an entity of type task</exception>
		public void RemoveTask(int anIndex)
		{
			// The index must point at a Task; a child Summary is refused here rather than removed.
			if (this.Children[anIndex] is Task == false) throw new System.ArgumentException("Child at index is not a Task.");

			this.project.RemoveTask((Task)this.Children[anIndex]);
		}

		/// <summary>
		/// Creates a summary and add it to this summary
		/// </summary>
		/// <param name="anIndex">Index to place the summary</param>
		/// <returns>The created summary</returns>
		public Summary CreateSummary(int anIndex)
		{
			return this.project.CreateSummary(this, anIndex);
		}

		/// <summary>
		/// Creates a summary above the entity that call this method
		/// </summary>
		/// <param name="anEntity">Entity to move under the new summary</param>
		/// <returns>The created summary</returns>
		public Summary CreateSummaryAbove(ProjectEntity anEntity)
		{
			// The call only passes when this summary is the parent of anEntity.
			if (this.Children.Contains(anEntity) == false) throw new System.ArgumentException("The summary must be the parent of the entity.");
			return this.project.CreateSummaryAbove(anEntity);
		}

		/// <summary>
		/// Updates the start date to the minimun of all the children
		/// </summary>
		public TimePoint UpdateSummaryStart()
		{
			TimePoint minDate = TimePoint.MaxValue;
			foreach (ProjectEntity child in this.Children)
			{
				if (child is Summary)
				{
					TimePoint date = (child as Summary).UpdateSummaryStart();
					if (date < minDate) minDate = date;
				}
				else if (child.Start < minDate)
				{
					minDate = child.Start;
				}
			}
			this.start.SetDate(minDate.GetRealDate());
			return this.start;
		}
	}
}
