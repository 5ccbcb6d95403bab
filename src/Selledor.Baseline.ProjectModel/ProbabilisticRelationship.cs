using System;

namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Probabilistic are relationship between leaf entities.
	/// Default condition with 2 outgoing relationships (50%,50%)
	/// </summary>
	public class ProbabilisticRelationship : Relationship
	{
		/// <summary>
		/// The length is measured to the given branch: from the end of From to the start of that
		/// branch's anchor. Reading it sets IsEndingDate on both time stamps.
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
				return RelationshipType.Probabilistic;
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

			// At least two branches must remain, so with two or fewer any removal is refused.
			if (To.Count <= 2)
			{
				throw new CannotRemoveAssociationException();				
			}
			else if (((ProbabilisticAssociation)anAssociation).Probability != 0)
			{
				throw new RemoveWillBreakAssociationException();
			}

			return true;
		}
	}
}
