using System;

namespace Selledor.Baseline.ProjectModel
{
    /// <summary>
    /// Represents a relationship for the source project in the form of 
    /// [Source Anchor Id, Source Anchor Type] >> [ Target Project Id, Target Anchor Id, Target Anchor Type ]
    /// </summary>
    public class OutgoingRelationship
    {
        private Guid targetProjectId;
        private Guid targetAnchorId;
        private AnchorType targetAnchorType;
        private RelationshipAnchor sourceAnchor;
        private bool atProjectlevel;
        private int lag;

        public int Lag
        {
            get { return lag; }
            set { lag = value; }
        }

        public Guid TargetProjectId
        {
            get { return targetProjectId; }
            set { targetProjectId = value; }
        }

        public Guid TargetAnchorId
        {
            get { return targetAnchorId; }
            set { targetAnchorId = value; }
        }

        public AnchorType TargetAnchorType
        {
            get { return targetAnchorType; }
            set { targetAnchorType = value; }
        }

        public RelationshipAnchor SourceAnchor
        {
            get { return sourceAnchor; }
            set { sourceAnchor = value; }
        }

        public bool AtProjectlevel
        {
            get { return atProjectlevel; }
            set { atProjectlevel = value; }
        }      
    }
}
