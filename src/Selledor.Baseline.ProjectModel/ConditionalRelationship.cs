using System;

namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Condition relation between master project.
	/// Default conditional relationship (1 destination leaf + 1 destination master project).
	/// </summary>
	public class ConditionalRelationship : Relationship
	{		 
		/// <summary>
		/// Measures from the end of From to the start of the given branch's anchor, and sets
		/// IsEndingDate on both time stamps as a side effect.
		/// </summary>
		public int LengthAsWorkingDays(Association to)
		{
			From.GetTimeStamp().IsEndingDate = true;
			to.Anchor.GetTimeStamp().IsEndingDate = false;
			return to.Anchor.GetTimeStamp().AsProjectWorkingDay() - From.GetTimeStamp().AsProjectWorkingDay();
		}

		public int LengthAsDays(Association to)
		{
			From.GetTimeStamp().IsEndingDate = true;
			to.Anchor.GetTimeStamp().IsEndingDate = false;
			return to.Anchor.GetTimeStamp().AsProjectDay() - From.GetTimeStamp().AsProjectDay();
		}

		/// <summary>
		/// Type of the relationship
		/// </summary>
		public override RelationshipType Type 
		{
			get
			{
				return RelationshipType.Conditional;
			}
		}

		/// <summary>
		/// Determinates if an association can be removed from the
		/// relationship
		/// </summary>
		/// <param name="anAssociation">Association to remove</param>
		/// <returns>True if the association could be removed</returns>
		public override bool CanRemoveAssociation(Association anAssociation)
		{
			if (!To.Contains(anAssociation))
			{
				throw new AssociationDoesNotExistsException();
			}

			// This never returns true: removal throws either for too few branches or because it
			// would break the condition.
			if (To.Count <= 2)
			{
				throw new CannotRemoveAssociationException();
			}
			else
			{
				throw new RemoveWillBreakAssociationException();
			}			
		}
	}
}
