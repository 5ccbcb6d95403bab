/*
 * Event data carrying one PortfolioRelationship, set once in the constructor and exposed
 * read-only; a null relationship is stored unchecked.
 */
using System;
using Selledor.Baseline.Portfolio;

namespace Selledor.Baseline.GUI.PathManager
{
    public class EnterprisePathManagerPortfolioControllerRelationshipEventArgs : EventArgs
    {
        private PortfolioRelationship relationship;

        public EnterprisePathManagerPortfolioControllerRelationshipEventArgs(PortfolioRelationship relationship)
        {
            this.relationship = relationship;
        }

        public PortfolioRelationship Relationship
        {
            get { return relationship; }
        }
    }
}
