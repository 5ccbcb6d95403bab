using System;

namespace Selledor.Baseline.ProjectModel
{
    /// <summary>
    /// Represents a relationship for the source project in the form of 
    /// [Source Project Id, Source Anchor Id, Source Anchor Type] >> [ Target Anchor Id, Target Anchor Type ]
    /// </summary>
    public class IncomingRelationship
    {
        private Guid sourcePojectId;
        private Guid sourceAnchorId;
        private AnchorType sourceAnchorType;
        private RelationshipAnchor targetAnchor;
        private DateTime date;
        private bool atProjectLevel;
        private int lag;

        public int Lag
        {
            get { return lag; }
            set { lag = value; }
        }

        public Guid SourcePojectId
        {
            get { return sourcePojectId; }
            set { sourcePojectId = value; }
        }

        public Guid SourceAnchorId
        {
            get { return sourceAnchorId; }
            set { sourceAnchorId = value; }
        }

        public AnchorType SourceAnchorType
        {
            get { return sourceAnchorType; }
            set { sourceAnchorType = value; }
        }

        public RelationshipAnchor TargetAnchor
        {
            get { return targetAnchor; }
            set { targetAnchor = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public bool AtProjectLevel
        {
            get { return atProjectLevel; }
            set { atProjectLevel = value; }
        }   
    }
}
