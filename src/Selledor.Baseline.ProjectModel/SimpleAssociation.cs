/*
 * Models one association of a relationship: its source is the owning relationship's From anchor,
 * and its target is Anchor, at a given lag. The length methods mark the source timestamp as an
 * ending date and the target as a starting date. They then subtract the project day numbers.
 * SimpleAssociation only binds the owner to a SimpleRelationship.
 */
using Selledor.Utils.Graph;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.ProjectModel
{   
    public abstract class Association
    {
        protected RelationshipAnchor anchor;
        protected int lag;
        private Relationship relationship;
        BranchState trackingBranchSatate;

        public BranchState TrackingBranchSatate
        {
            get { return trackingBranchSatate; }
            set { trackingBranchSatate = value; }
        }        

        public Relationship Relationship
        {
            get { return relationship; }
            set { relationship = value; }
        }
        
        public RelationshipAnchor Anchor 
        {
            get { return anchor; }
            set { anchor = value; }
        }
        
        public int Lag
        {
            get { return lag; }
            set { lag = value; }
        }

        /// <summary>
        /// Read through the owning relationship, so it follows any change to that relationship's
        /// From anchor.
        /// </summary>
        public RelationshipAnchor From
        {
            get { return relationship.From; }
        }

        public Association(Relationship owner)
        {
            this.relationship = owner;            
            // Every association starts with tracking branch state None.
            this.trackingBranchSatate = BranchState.None;
        }

        /// <summary>
        /// Example: target at project working day 12 and source at 9 give 3. The IsEndingDate flags
        /// are set on the live timestamps and remain set after the call.
        /// </summary>
        public int LengthAsWorkingDays(Association to)
        {
            this.From.GetTimeStamp().IsEndingDate = true;
            this.Anchor.GetTimeStamp().IsEndingDate = false;
            return (int)(this.Anchor.GetTimeStamp().AsProjectWorkingDay() - this.From.GetTimeStamp().AsProjectWorkingDay());
        }

        /// <summary>
        /// Same as LengthAsWorkingDays, but counts all project days rather than working days only.
        /// </summary>
        public int LengthAsDays(Association to)
        {
            this.From.GetTimeStamp().IsEndingDate = true;
            this.Anchor.GetTimeStamp().IsEndingDate = false;
            return (int)(this.Anchor.GetTimeStamp().AsProjectDay() - this.From.GetTimeStamp().AsProjectDay());
        }
    }
    
    public class SimpleAssociation :  Association
    {                    
         public SimpleAssociation(SimpleRelationship owner) : base(owner) {}
    }   
}
