/*
 * Removes the relationships that touch one task or milestone, chosen by its Guid. ExecuteInternal
 * looks the Guid up as a task and then as a milestone. It gathers the associations pointing to and
 * from the found container and removes each through ProjectController according to its
 * relationship type. It returns true even when nothing was found.
 */
namespace Selledor.Baseline.ProjectModel.Commands
{
    using System;

    public class RemoveEntityAssociations : BpmCommand
    {
        private Guid id;
        public Guid Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public RemoveEntityAssociations(Guid id)
        {
            Id = id;
        }

        protected override bool ExecuteInternal()
        {
            IAnchorContainer entity = null;
            try
            {
                entity = Project.findTask(id);
            }
            catch (EntityNotInProjectException)
            {

            }
            // A milestone match replaces any task match, while a lookup that throws leaves the
            // earlier result unchanged.
            try
            {
                entity = Project.FindMilestone(id);
            }
            catch (EntityNotInProjectException)
            {
            }

            if(entity != null)
            {
                // Both directions go into one new list, so the loop walks a copy rather than the
                // project's own sequences.
                System.Collections.Generic.List<Association> allAssociatedTo = new System.Collections.Generic.List<Association>();
                allAssociatedTo.AddRange(Project.AssociationsTo(entity));
                allAssociatedTo.AddRange(Project.AssociationsFrom(entity));
                foreach(Association ass in allAssociatedTo)
                {
                    // Relationship types other than these three are left in place.
                    switch(ass.Relationship.Type)
                    {
                        case RelationshipType.Conditional:
                        case RelationshipType.Probabilistic:
                        {
                            // The containers are read before the branching is removed and are then
                            // used to look the association up again.
                            IAnchorContainer from = ass.From.Container;
                            IAnchorContainer to = ass.Anchor.Container;
                            ProjectController.RemoveBranching(ass.From, true);
                            ProjectController.RemoveRelationship(Project.AssociationFor(from,to).Relationship);
                            break;
                        }
                        case RelationshipType.Simple:
                            ProjectController.RemoveRelationship(ass.Relationship);
                            break;
                    }
                }
            }
            return true;
        }
    }
}
