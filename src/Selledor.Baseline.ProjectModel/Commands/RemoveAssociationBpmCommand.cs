using System;
using System.Linq;

using Selledor.Utils.Graph;

namespace Selledor.Baseline.ProjectModel.Commands
{
    /// <summary>
    /// A <seealso cref="RemoveAssociationBpmCommand"/> removes the association of a specified relationship.
    /// This command can change the ProjectController. 
    /// Removes the whole relationship.
    /// </summary>
    public class RemoveAssociationBpmCommand : BpmCommand
    {
        #region  Command Parameters

        private Guid from;
        /// <summary>
        /// The source of the association to be removed.
        /// </summary>
        public Guid From
        {
            get { return from; }
            set
            {
                from = value;
            }
        }

        private Guid to;
        /// <summary>
        /// The target of the association to be removed.
        /// </summary>
        public Guid To
        {
            get { return to; }
            set { to = value; }
        }

        #endregion

        #region Constructor
        public RemoveAssociationBpmCommand(Guid from, Guid to)
        {
            From = from;
            To = to;
        }

        #endregion

        /// <summary>
        /// Executes the command represented by this object, updating the <seealso cref="Project"/>
        /// and <seealso cref="ProjectController"/> accordingly to its properties.</summary>
        protected override bool ExecuteInternal()
        {
            Association assoc = null;
            try
            {
                // A missing endpoint counts as "nothing to remove": the lookup failure is caught
                // and the command returns false.
                assoc = Project.AssociationFor(from, to);
            }
            catch(EntityNotInProjectException)
            {
                // suppress this non error (trying to remove something that does not exist)
            }

            if (assoc == null)
            {
                return false;
            }
            switch (assoc.Relationship.Type)
            {
                case RelationshipType.Conditional:
                case RelationshipType.Probabilistic:
                    // Conditional and probabilistic links remove the branching at the source
                    // first. The association is then looked up again before its relationship is
                    // removed.
                    ProjectController.RemoveBranching(assoc.From, true);
                    // Remove the relationsip!
                    ProjectController.RemoveRelationship(Project.AssociationFor(from, to).Relationship);
                    break;
                case RelationshipType.Simple:
                    ProjectController.RemoveRelationship(assoc.Relationship);
                    break;
            }

            return true;
        }
    }
}
