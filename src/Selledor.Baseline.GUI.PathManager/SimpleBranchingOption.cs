/*
 * Supplies the simple branching choice for the path manager. Applying it clears any branching on
 * an anchor container, and the default branching it builds points back to this option. Association
 * lookups defer to the project's simple associations. The two portfolio lookups scan the schema's
 * relationships and match an anchor by its container's id plus the anchor's position in that
 * container's anchor list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.GUI.PathManager.Properties;
using Selledor.Baseline.Portfolio;

namespace Selledor.Baseline.GUI.PathManager
{
    public class SimpleBranchingOption : PathManagerBranchingOption, IDefaultBranchingFactory 
    {
        public int id;
        public SimpleBranchingOption() : base(Resources.simpleBranching_BranchingName, string.Empty, null)
        {
        }

        /// <summary>
        /// This option has no empty branching object, so the result is always null.
        /// </summary>
        public override Branching CreateEmptyBranching(PathViewNode node)
        {
            return null;
        }

        public DefaultBranching CreateDefaultBranching(PathViewNode node)
        {
            // The option assigns itself so the default branching records which option produced it.
            return new DefaultBranching(node)
            {
                BranchingOption = this
            };
        }

        /// <summary>
        /// Applying simple branching only removes the container's existing branching. The
        /// association, ignore and colour arguments are not used, and the result is always true.
        /// </summary>
        public override bool TryCreate(Project project, IAnchorContainer anchorContainer, List<Association> associationsForDialog, Association associationIgnore, Color itemColor1, Color itemColor2)
        {
            ProjectController controller = new ProjectController(project);
            controller.RemoveBranching(anchorContainer);

            return true;
        }
        public override IList<Association> AssociationsFrom(Project project, RelationshipAnchor anchor)
        {
            return project.SimpleAssociationsFrom(anchor);
        }

        public override IList<Association> AssociationsTo(Project project, RelationshipAnchor anchor)
        {
            return project.SimpleAssociationsTo(anchor);
        }

        public override IList<AnchorToAnchorRelationship> ExtraProjectAssociationsFrom(PortfolioSchema portfolioSchema, RelationshipAnchor anchor)
        {
            List<AnchorToAnchorRelationship> extraAssociationsFrom = new List<AnchorToAnchorRelationship>();
            AnchorToAnchorRelationship relationship;
            foreach (PortfolioRelationship portRelationship in portfolioSchema.Relationships)
            {
                if (portRelationship is AnchorToAnchorRelationship)
                {
                    relationship = ((AnchorToAnchorRelationship)portRelationship);
                    // An anchor matches by its container's id and its index in GetAnchors. For
                    // example, the third anchor of container 7 matches a source with EntityId 7
                    // and AnchorIndex 2. The index is looked up again for every relationship in
                    // the loop.
                    if (relationship.SourceAnchor.EntityId == anchor.Container.ContainerId && relationship.SourceAnchor.AnchorIndex == anchor.Container.GetAnchors().IndexOf(anchor))
                    {
                        extraAssociationsFrom.Add(relationship);
                    }
                }
            }

            return extraAssociationsFrom;
        }

        public override IList<AnchorToAnchorRelationship> ExtraProjectAssociationsTo(PortfolioSchema portfolioSchema, RelationshipAnchor anchor)
        {
            List<AnchorToAnchorRelationship> extraAssociationsTo = new List<AnchorToAnchorRelationship>();
            AnchorToAnchorRelationship relationship;
            foreach (PortfolioRelationship portRelationship in portfolioSchema.Relationships)
            {
                if (portRelationship is AnchorToAnchorRelationship)
                {
                    relationship = ((AnchorToAnchorRelationship)portRelationship);
                    // Same match as ExtraProjectAssociationsFrom, but tested against the
                    // relationship's target end instead of its source.
                    if (relationship.TargetAnchor.EntityId == anchor.Container.ContainerId && relationship.TargetAnchor.AnchorIndex == anchor.Container.GetAnchors().IndexOf(anchor))
                    {
                        extraAssociationsTo.Add(relationship);
                    }
                }
            }

            return extraAssociationsTo;
        }
    }
}
