using System;


namespace Selledor.Baseline.ProjectModel
{
	/// <summary>
	/// Simple Relationship, only one association for it
	/// </summary>
	public class SimpleRelationship : Relationship
	{
		/// <summary>
		/// Lag of the association
		/// </summary>
		public int Lag 
		{
			get 
			{
				return To[0].Lag;
			}
			set 
			{
				To[0].Lag = value;				
			}
		}

		/// <summary>
		/// Anchor on the container on the other end
		/// </summary>
		public RelationshipAnchor ToAnchor 
		{
			get 
			{ 
				return To[0].Anchor; 
			}
			set 
			{ 
				To[0].Anchor = value; 
			}
		}

		/// <summary>
		/// The constructor adds the single association, so To[0] always exists for Lag and ToAnchor
		/// on a freshly built instance.
		/// </summary>
		public SimpleRelationship()
		{
			To.Add(new SimpleAssociation(this));
		}

		/// <summary>
		/// Marks the source as an end date and the target as a start date before subtracting, so
		/// the gap runs from the end of From to the start of the target anchor. Reading this
		/// property changes IsEndingDate on both time stamps.
		/// </summary>
		public int LengthAsWorkingDays
		{
			get
			{
				From.GetTimeStamp().IsEndingDate = true;
				ToAnchor.GetTimeStamp().IsEndingDate = false;
				return ToAnchor.GetTimeStamp().AsProjectWorkingDay() - From.GetTimeStamp().AsProjectWorkingDay();				
			}
		}

		/// <summary>
		/// Same as LengthAsWorkingDays but counted in calendar project days, so a gap spanning a
		/// weekend counts those days too.
		/// </summary>
		public int LengthAsDays
		{
			get
			{
				From.GetTimeStamp().IsEndingDate = true;
				ToAnchor.GetTimeStamp().IsEndingDate = false;
				return ToAnchor.GetTimeStamp().AsProjectDay() - From.GetTimeStamp().AsProjectDay();
			}
		}

		/// <summary>
		/// Type of the relationship
		/// </summary>
		public override RelationshipType Type 
		{
			get
			{
				return RelationshipType.Simple;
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
			// A simple relationship has exactly one association, so removal is always refused by
			// throwing rather than returning false.
			throw new CannotRemoveAssociationException();
		}
	}
}
