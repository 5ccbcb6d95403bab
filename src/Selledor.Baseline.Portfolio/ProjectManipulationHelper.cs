/*
 * Copies the portfolio relationships that touch one project into that project's schema as outgoing
 * and incoming lists. For an anchor-to-anchor relationship, the end inside this project is
 * resolved to one of the project's own task step markers or milestones. The far end is kept only
 * as an entity id plus an anchor type mapped by PortfolioToProjectAnchorType.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Graph;
using Selledor.Utils.Time;
using System;
using System.Collections.Generic;
using System.Linq;



namespace Selledor.Baseline.Portfolio
{
    public class ProjectManipulationHelper
    {
        /// <summary>
        /// Both lists are replaced rather than appended to, so each call rebuilds them from
        /// portfolioRels alone. A relationship whose source and target are both this project lands
        /// in both lists, because the two checks are independent.
        /// </summary>
        public void FillProjectIncomingOurgoingRelations(ProjectSchema projectSchema, List<PortfolioRelationship> portfolioRels)
        {
            projectSchema.IncomingRelationships = new List<IncomingRelationship>();
            projectSchema.OutgoingRelationships = new List<OutgoingRelationship>();

            foreach (PortfolioRelationship rel in portfolioRels)
            {
                var sourceProjectId = rel.SourceProjectId;
                if (sourceProjectId.Equals(projectSchema.Project.Id)) // outgoing relationship
                {
                    var projectRel = new OutgoingRelationship();

                    // True when rel is not an AnchorToAnchorRelationship, which marks a
                    // project-level link; the cast below runs only when it is false.
                    bool relAnchorToAnchor = !(rel is AnchorToAnchorRelationship);
                    projectRel.TargetProjectId = rel.TargetProjectId;
                    projectRel.Lag = rel.Lag;
                    projectRel.AtProjectlevel = relAnchorToAnchor;

                    if (!relAnchorToAnchor)
                    {
                        AnchorToAnchorRelationship aa_rel = (AnchorToAnchorRelationship)rel;
                        if (aa_rel.SourceAnchor.AnchorType == AnchorType.STEP_MARKER)
                        {
                            // The anchor index selects the step marker by its position in the
                            // task's StepMarkers sequence, and ElementAt throws if the index is
                            // past the end. An anchor type other than the two checked leaves
                            // SourceAnchor unset.
                            projectRel.SourceAnchor = (RelationshipAnchor)projectSchema.Project.findTask(aa_rel.SourceAnchor.EntityId).StepMarkers.ElementAt(aa_rel.SourceAnchor.AnchorIndex);
                        } else if (aa_rel.SourceAnchor.AnchorType == AnchorType.MILESTONE)
                        {
                            projectRel.SourceAnchor = (RelationshipAnchor) projectSchema.Project.FindMilestone(aa_rel.SourceAnchor.EntityId);
                        }
                        projectRel.TargetAnchorId = aa_rel.TargetAnchor.EntityId;
                        projectRel.TargetAnchorType = PortfolioToProjectAnchorType(aa_rel.TargetAnchor.AnchorType);
                    }
                    projectSchema.OutgoingRelationships.Add(projectRel);
                }
                if (rel.TargetProjectId.Equals(projectSchema.Project.Id))
                {
                    var projectRel = new IncomingRelationship();

                    bool relAnchorToAnchor = !(rel is AnchorToAnchorRelationship);
                    projectRel.AtProjectLevel = relAnchorToAnchor;
                    // Only the incoming side copies SourcePlannedDate; the outgoing side carries
                    // no date.
                    projectRel.Date = rel.SourcePlannedDate;
                    projectRel.Lag = rel.Lag;
                    projectRel.SourcePojectId = rel.SourceProjectId;

                    if (!relAnchorToAnchor)
                    {
                        AnchorToAnchorRelationship aa_rel = (AnchorToAnchorRelationship)rel;
                        if (aa_rel.TargetAnchor.AnchorType == AnchorType.STEP_MARKER)
                        {
                            // This is the same resolution as in the outgoing case, applied to the
                            // target anchor because here this project is the receiving end.
                            projectRel.TargetAnchor = (RelationshipAnchor)projectSchema.Project.findTask(aa_rel.TargetAnchor.EntityId).StepMarkers.ElementAt(aa_rel.TargetAnchor.AnchorIndex);
                        }
                        else if (aa_rel.TargetAnchor.AnchorType == AnchorType.MILESTONE)
                        {
                            projectRel.TargetAnchor = (RelationshipAnchor)projectSchema.Project.FindMilestone(aa_rel.TargetAnchor.EntityId);
                        }
                        projectRel.SourceAnchorId = aa_rel.SourceAnchor.EntityId;
                        projectRel.SourceAnchorType = PortfolioToProjectAnchorType(aa_rel.SourceAnchor.AnchorType);
                    }
                    projectSchema.IncomingRelationships.Add(projectRel);
                }
            }
        }


        /// <summary>
        /// STEP_MARKER maps to Task and MILESTONE maps to Milestone. Any other value throws, which
        /// aborts the whole fill for that schema.
        /// </summary>
        private Selledor.Baseline.ProjectModel.AnchorType PortfolioToProjectAnchorType(AnchorType portfolioAnchorType)
        {
	        switch(portfolioAnchorType) {
                case AnchorType.STEP_MARKER:
                                return Selledor.Baseline.ProjectModel.AnchorType.Task;
                case AnchorType.MILESTONE:
                                return Selledor.Baseline.ProjectModel.AnchorType.Milestone;
		        default:
			        throw new Exception("Anchor type not supported");
	        }
        }
    }
}
