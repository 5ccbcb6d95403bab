using System;
using System.Collections.Generic;
using System.Linq;

using Selledor.Baseline.ProjectModel;

using Selledor.Utils.Graph;
using Selledor.Utils;

using Selledor.Utils.Time;

namespace Selledor.Baseline.Portfolio
{
    /// <summary>
    /// Keeps the portfolio tree, the project dependency graph and several lookup maps in step;
    /// every mutating method here updates the tree, the maps and the graph together, so editing the
    /// schema directly leaves these structures stale.
    /// </summary>
    public class PortfolioSchemaController : IPortfolioSchemaController
    {
        /// <summary>
        /// Property key on each graph edge counting how many relationships share the same source
        /// and target project; the graph holds at most one edge per project pair, so several anchor
        /// relationships between two projects raise this count instead of adding edges.
        /// </summary>
        private const string EDGE_COUNTER = "edgeCounter";
        private PortfolioSchema portfolioSchema;
        private Graph<ProjectLink> projectRelationshipsGraph;
        /// <summary>
        /// Set of project-to-project pairs already related, used to reject a second plain
        /// relationship between the same two projects in the same direction.
        /// </summary>
        private IDictionary<Pair<ProjectLink, ProjectLink>, bool> projectToProjectRels;
        /// <summary>
        /// Set of anchor pairs already related, so the same two anchors cannot be linked twice
        /// while other anchor pairs between the same projects still can.
        /// </summary>
        private IDictionary<Pair<Anchor, Anchor>, bool> anchorToAnchorRels;
        private IDictionary<Guid, ProjectLink> guidToProjectLinkMap;
        private IDictionary<Guid, Portfolio> guidToPortfolioMap;
        /// <summary>
        /// Parent lookup for every entity except the root; it is the only way GetParent finds a
        /// parent, so every move or removal must update it.
        /// </summary>
        private IDictionary<PortfolioEntity, Portfolio> childToParentMap;

        public PortfolioSchema PortfolioSchema
        {
            get
            {
                return this.portfolioSchema;
            }
        }
        public Graph<ProjectLink> PortfolioGraph
        {
            get { return this.projectRelationshipsGraph; }
        }

        public PortfolioSchemaController(PortfolioSchema portfolioSchema)
        {
            this.portfolioSchema = portfolioSchema;
            // Dates are rolled up before the lookup maps exist; this works because the roll-up
            // only walks the tree and reads no map.
            this.FillPortfolioStartAndFinishDates(portfolioSchema.Root);
            // Must run before the graph is built, because adding relationships resolves project
            // ids through guidToProjectLinkMap.
            this.InitializeInternalStructures();
            // These sets must exist before CreateProjectRelationshipsGraph, which adds every
            // stored relationship to them; a duplicate pair in the stored relationships makes
            // Dictionary.Add throw here.
            this.projectToProjectRels = new Dictionary<Pair<ProjectLink, ProjectLink>, bool>();
            this.anchorToAnchorRels = new Dictionary<Pair<Anchor, Anchor>, bool>();
            this.CreateProjectRelationshipsGraph();
        }

        /// <summary>
        /// Walks the whole tree from the root with an explicit stack and fills the parent,
        /// portfolio and project maps; an id or child seen twice makes Dictionary.Add throw.
        /// </summary>
        private void InitializeInternalStructures()
        {
            this.childToParentMap = new Dictionary<PortfolioEntity, Portfolio>();
            this.guidToProjectLinkMap = new Dictionary<Guid,ProjectLink>();
            this.guidToPortfolioMap = new Dictionary<Guid,Portfolio>();
            Stack<PortfolioEntity> auxStack = new Stack<PortfolioEntity>();
            auxStack.Push(this.portfolioSchema.Root as PortfolioEntity);
            while (auxStack.Count != 0)
            {
                PortfolioEntity aux = auxStack.Pop();
                if (aux is Portfolio)
                {
                    Portfolio auxPort = (Portfolio)aux;
                    this.guidToPortfolioMap.Add(auxPort.Id, auxPort);
                    foreach (PortfolioEntity child in auxPort.Children ?? new List<PortfolioEntity>())
                    {
                        this.childToParentMap.Add(child, auxPort);
                        auxStack.Push((PortfolioEntity)child);
                    }                    
                }
                else 
                {
                    // Every non-portfolio entity is taken to be a ProjectLink; any other subtype
                    // would make this cast throw.
                    this.guidToProjectLinkMap.Add(aux.Id, (ProjectLink)aux);
                }
            }

        }

        /// <summary>
        /// Every project becomes a node first so that relationships added afterwards can always
        /// find both ends.
        /// </summary>
        private void CreateProjectRelationshipsGraph()
        {
            IList<ProjectLink> projects = this.GetPortfolioProjects();
            this.projectRelationshipsGraph = new Graph<ProjectLink>();
            foreach (ProjectLink aProject in projects)
            {
                this.projectRelationshipsGraph.AddNode(aProject);
            }
            foreach (PortfolioRelationship rel in this.portfolioSchema.Relationships)
            {
                this.AddRelationshipsToInternalStructure(rel);
            }
        }

        public IList<ProjectLink> GetPortfolioProjects()
        {
            return GetPortfolioProjects(this.portfolioSchema.Root);
        }

        /// <summary>
        /// Depth-first walk, so the order is not the order in the tree: with a stack, a portfolio's
        /// last child is visited first.
        /// </summary>
        public IList<ProjectLink> GetPortfolioProjects(Portfolio portfolio)
        {
            IList<ProjectLink> projects = new List<ProjectLink>();
            Stack<PortfolioEntity> auxStack = new Stack<PortfolioEntity>();
            auxStack.Push(portfolio);
            while (auxStack.Count != 0)
            {
                PortfolioEntity aux = auxStack.Pop();
                if (aux is ProjectLink)
                {
                    projects.Add((ProjectLink)aux);
                }
                if (aux is Portfolio)
                {
                    Portfolio auxPortfolio = (Portfolio)aux;
                    foreach (PortfolioEntity child in auxPortfolio.Children ?? new List<PortfolioEntity>())
                    {
                        auxStack.Push(child);
                    }
                }
            }
            return projects;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id; use ProjectLinkExistsForProjectId to test
        /// first.
        /// </summary>
        public ProjectLink GetProjectLink(Guid id)
        {
            return this.guidToProjectLinkMap[id];
        }

        public bool ProjectLinkExistsForProjectId(Guid id)
        {
            return this.guidToProjectLinkMap.ContainsKey(id);
        }

        public Portfolio GetPortfolio(Guid id)
        {
            return this.guidToPortfolioMap[id];
        }

        /// <summary>
        /// Looks up portfolios before projects and returns null when the id is neither; the empty
        /// catch blocks turn the dictionary's KeyNotFoundException into that null.
        /// </summary>
        public PortfolioEntity GetPortfolioEntity(Guid id)
        {
            PortfolioEntity entity = null;
            try
            {
                entity = this.GetPortfolio(id);
            }
            catch { }

            if (entity == null)
            {
                try
                {
                    entity = this.GetProjectLink(id);
                }
                catch { }
            }
            

            return entity;
        }

        /// <summary>
        /// Sets every edge counter to 1 whatever the number of relationships per pair, unlike
        /// AddRelationshipsToInternalStructure, which counts them.
        /// </summary>
        private void AddRelationshipsToPortfolioGraph(Graph<ProjectLink> graph, ICollection<PortfolioRelationship> relationships)
        {
            foreach (PortfolioRelationship rel in relationships)
            {
                ProjectLink source = this.guidToProjectLinkMap[rel.SourceProjectId];
                ProjectLink target = this.guidToProjectLinkMap[rel.TargetProjectId];
                graph.AddEdgeBetween(source, target);
                int edgeCounter = 1;
                graph.SavePropertyForEdge(source, target, EDGE_COUNTER, edgeCounter);
            }
        }

        /// <summary>
        /// Wraps anEntity in a new portfolio at the same position under its parent; the root has no
        /// parent, so it is rejected.
        /// </summary>
        public Portfolio CreatePortfolioAbove(PortfolioEntity anEntity, string name, Guid id)
        {
            if (this.portfolioSchema.Root == anEntity)
            {
                throw new ArgumentException("Portfolio creation above root portfolio is not allowed");
            }
            Portfolio parent = this.GetParent(anEntity);
            return this.CreateSubPortfolio(parent, parent.Children.IndexOf(anEntity), name, id);
        }

        /// <summary>
        /// Replaces the child at indexPosition with a new portfolio that holds that child as its
        /// only child; indexPosition must be a valid index or the list indexer throws.
        /// </summary>
        public Portfolio CreateSubPortfolio(Portfolio parentPortfolio, int indexPosition, string name, Guid id)
        {
            Portfolio newPortfolio = new Portfolio();
            newPortfolio.Id = id;
            newPortfolio.Name = name;

            // Registered before the tree changes, so a duplicate id throws here while the tree is
            // still untouched.
            this.guidToPortfolioMap.Add(id, newPortfolio);

            //Add new children to parent and replace position inx for the new portfolio pointer. 
            newPortfolio.Children = new List<PortfolioEntity>();
            PortfolioEntity selected = parentPortfolio.Children[indexPosition];
            newPortfolio.Children.Add(selected);

            //Planed Dates are copied. 
            newPortfolio.Start = selected.Start;
            // The single child's dates are copied because a portfolio's dates are the min and max
            // of its children, and the roll-up is not run again here.
            newPortfolio.WbsStart = selected.WbsStart;
            newPortfolio.BbsStart = selected.BbsStart;
            newPortfolio.Finish = selected.Finish;
            newPortfolio.WbsFinish = selected.WbsFinish;
            newPortfolio.BbsFinish = selected.BbsFinish;
            

            parentPortfolio.Children[indexPosition] = (PortfolioEntity)newPortfolio;
            
            // The moved child already has a parent entry, so it is overwritten rather than added;
            // AddParent would throw on the existing key.
            this.ReplaceParent(selected, newPortfolio);
            this.AddParent(newPortfolio, parentPortfolio);
            return newPortfolio;
        }

        /// <summary>
        /// Removes only the portfolio and splices its children into the parent at its former index,
        /// keeping their order; e.g. if the removed portfolio was at index 2 with children A and B,
        /// A lands at 2 and B at 3.
        /// </summary>
        public void RemovePortfolio(Portfolio aPortfolio)
        {
            if (this.portfolioSchema.Root == aPortfolio)
            {
                throw new ArgumentException("Cannot remove portfolio root.");
            }

            Portfolio parentPortfolio = this.GetParent(aPortfolio);
            int idx = parentPortfolio.Children.IndexOf(aPortfolio);
            // The index must be read before removal, since afterwards IndexOf would return -1.
            parentPortfolio.Children.Remove(aPortfolio);
            this.RemoveParent(aPortfolio);

            foreach (PortfolioEntity child in aPortfolio.Children)
            {
                parentPortfolio.Children.Insert(idx, child);
                idx++;
                this.RemoveParent(child);
                // The parent entry is removed and added again rather than replaced; AddParent
                // alone would throw on the existing key.
                this.AddParent(child, parentPortfolio);
            }
            // Dates are rolled up again because the parent's children changed.
            this.FillPortfolioStartAndFinishDates(this.portfolioSchema.Root);
            this.guidToPortfolioMap.Remove(aPortfolio.Id);
        }

        public void RemovePortfolio(Portfolio aPortfolio, bool removeSubtree)
        {

            if (this.portfolioSchema.Root == aPortfolio)
            {
                throw new ArgumentException("Cannot remove portfolio root.");
            }
            if (!removeSubtree)
            {
                this.RemovePortfolio(aPortfolio);
            }
            else
            {
                // With removeSubtree the removed portfolio is detached first, and then each
                // descendant is taken out of its own parent.
                Portfolio parentPortfolio = this.GetParent(aPortfolio);
                Stack<PortfolioEntity> auxStack = new Stack<PortfolioEntity>();
                parentPortfolio.Children.Remove(aPortfolio);
                this.RemoveParent(aPortfolio);

                //Remove subtree. Take into account removing a project that is involved in a
                // relationship. 
                foreach (PortfolioEntity child in aPortfolio.Children)
                {
                    auxStack.Push(child);
                }
                while (auxStack.Count != 0)
                {
                    PortfolioEntity aux = auxStack.Pop();
                    if (aux is ProjectLink)
                    {
                        // Projects go through SafelyRemoveProject so their relationships, graph
                        // node and map entries go with them.
                        this.SafelyRemoveProject((ProjectLink)aux);
                    }
                    else if (aux is Portfolio)
                    {
                        // Each nested portfolio is detached from its own parent, which is still in
                        // the parent map because parents are popped before their children.
                        Portfolio auxPortfolio = this.GetParent(aux);
                        auxPortfolio.Children.Remove(aux);
                        this.RemoveParent(aux);
                        this.guidToPortfolioMap.Remove(aux.Id);
                        foreach (PortfolioEntity child in ((Portfolio)aux).Children)
                        {
                            auxStack.Push(child);
                        }
                    }
                }
            }
            this.FillPortfolioStartAndFinishDates(this.portfolioSchema.Root);
            this.guidToPortfolioMap.Remove(aPortfolio.Id);
        }

        /// <summary>
        /// Builds a fresh map of every entity in the tree, root included, keyed by id; later
        /// duplicates overwrite earlier ones instead of throwing.
        /// </summary>
        public IDictionary<Guid, PortfolioEntity> GetGuiToPortfolioEntityMap()
        {
            IDictionary<Guid, PortfolioEntity> guidToPortfolioEntityMap  = new Dictionary<Guid, PortfolioEntity>();
            Stack<PortfolioEntity> auxStack = new Stack<PortfolioEntity>();
            auxStack.Push(this.portfolioSchema.Root);
            while (auxStack.Count > 0)
            {
                PortfolioEntity aux = auxStack.Pop();
                guidToPortfolioEntityMap[aux.Id] = aux;
                if (aux is Portfolio)
                {
                    foreach (PortfolioEntity child in ((Portfolio)aux).Children)
                    {
                        auxStack.Push((PortfolioEntity)child);
                    }
                }
            }
            return guidToPortfolioEntityMap;
        }

        public ProjectLink CreateProject(Guid newProjectSchemaId, Guid newProjectId, DateTime projectStart, DateTime projectFinish, DateTime wbsFinish, DateTime bbsFinish, DateTime wbsStart, DateTime bbsStart, string name)
        {
            // Without a position or parent, the project is appended as the root's last child.
            return CreateProject(newProjectSchemaId, newProjectId, this.portfolioSchema.Root.Children.Count, projectStart, projectFinish, wbsFinish, bbsFinish, wbsStart, bbsStart, name);
        }

        public ProjectLink CreateProject(Guid newProjectSchemaId, Guid newProjectId, int indexPosition, DateTime projectStart, DateTime projectFinish, DateTime wbsFinish, DateTime bbsFinish, DateTime wbsStart, DateTime bbsStart, string name)
        {
            return CreateProject(newProjectSchemaId, newProjectId, this.portfolioSchema.Root, indexPosition, projectStart, projectFinish, wbsFinish, bbsFinish, wbsStart, bbsStart, name); 
        }

        public ProjectLink CreateProject(Guid newProjectSchemaId, Guid newProjectId, Portfolio parentPortfolio, DateTime projectStart, DateTime projectFinish, DateTime wbsFinish, DateTime bbsFinish, DateTime wbsStart, DateTime bbsStart, string name)
        {
            return CreateProject(newProjectSchemaId, newProjectId, parentPortfolio, parentPortfolio.Children.Count, projectStart, projectFinish, wbsFinish, bbsFinish, wbsStart, bbsStart, name);
        }

        /// <summary>
        /// anIndex may equal Children.Count to append; a larger index makes List.Insert throw.
        /// </summary>
        public ProjectLink CreateProject(Guid newProjectSchemaId, Guid newProjectId, Portfolio parentPortfolio, int anIndex, DateTime projectStart, DateTime projectFinish, DateTime wbsFinish, DateTime bbsFinish, DateTime wbsStart, DateTime bbsStart, string name)
        {
            ProjectLink newProjectLink = new ProjectLink();
            newProjectLink.Id = newProjectId;
            newProjectLink.Name = name;
            newProjectLink.IdProjectSchema = newProjectSchemaId.ToString();
            newProjectLink.Start = projectStart;
            newProjectLink.WbsStart = wbsStart;
            newProjectLink.BbsStart = bbsStart;
            newProjectLink.Finish = projectFinish;
            newProjectLink.WbsFinish = wbsFinish;
            newProjectLink.BbsFinish = bbsFinish;

            // The indexer overwrites an existing entry with the same id instead of throwing.
            this.guidToProjectLinkMap[newProjectId] = newProjectLink;

            parentPortfolio.Children.Insert(anIndex, (PortfolioEntity)newProjectLink);
            this.projectRelationshipsGraph.AddNode(newProjectLink);
            this.AddParent(newProjectLink, parentPortfolio);
            // Dates are rolled up again so every ancestor's range covers the new project's dates.
            this.FillPortfolioStartAndFinishDates(this.portfolioSchema.Root);
            return newProjectLink;
        }

        /// <summary>
        /// Refuses to remove the last child of a portfolio, so no portfolio is left empty by this
        /// call; an empty portfolio would roll up to MaxValue starts and MinValue finishes.
        /// </summary>
        public void RemoveProject(ProjectLink aProject)
        {
            if (!this.projectRelationshipsGraph.Contains(aProject))
            {
                throw new Exception("Project does not belong to the Portfolio.");
            }
            Portfolio aux = GetParent(aProject);
            if (aux.Children.Count == 1)
            {
                throw new Exception("Cannot remove project. Remove the portfolio.");
            }
            this.SafelyRemoveProject(aProject);
        }

        /// <summary>
        /// Removes the project's relationships from the schema and the graph before removing its
        /// node, while both ends can still be resolved through guidToProjectLinkMap.
        /// </summary>
        protected void SafelyRemoveProject(ProjectLink aProject)
        {
            Portfolio parent = GetParent(aProject);
            //Remove the relationships from the Project relations structures 
            // graph 
            IList<PortfolioRelationship> projectRelations = GetProjectRelationships(aProject);

            ProjectLink source;
            ProjectLink target;
            foreach (PortfolioRelationship rel in projectRelations)
            {
                this.portfolioSchema.Relationships.Remove(rel);
                source = this.guidToProjectLinkMap[rel.SourceProjectId];
                target = this.guidToProjectLinkMap[rel.TargetProjectId];
                // Removes the graph edge outright, without decrementing the edge counter, because
                // the whole node is about to go.
                this.projectRelationshipsGraph.RemoveEdgeBetween(source, target);
            }
            parent.Children.Remove(aProject);
            this.projectRelationshipsGraph.RemoveNode(aProject);
            this.RemoveParent(aProject);
            this.guidToProjectLinkMap.Remove(aProject.Id);
            this.FillPortfolioStartAndFinishDates(this.portfolioSchema.Root);

        }

        /// <summary>
        /// Every relationship's ids are resolved through the map, so a relationship whose project
        /// is missing from the map makes this throw.
        /// </summary>
        public IList<PortfolioRelationship> GetProjectRelationships(ProjectLink aProject)
        {
            List<PortfolioRelationship> ansLst = new List<PortfolioRelationship>();
            PortfolioEntity source;
            PortfolioEntity target;
            foreach (PortfolioRelationship rel in this.portfolioSchema.Relationships)
            {
                source = this.guidToProjectLinkMap[rel.SourceProjectId];
                target = this.guidToProjectLinkMap[rel.TargetProjectId];
                if (source == aProject || target == aProject)
                {
                    ansLst.Add(rel);
                }
            }
            return ansLst;
        }

        public IList<PortfolioRelationship> GetProjectOutgoingRelationships(ProjectLink projectLink)
        {
            List<PortfolioRelationship> ansLst = new List<PortfolioRelationship>();
            PortfolioEntity source;
            foreach (PortfolioRelationship rel in this.portfolioSchema.Relationships)
            {
                source = this.guidToProjectLinkMap[rel.SourceProjectId];
                if (source == projectLink)
                {
                    ansLst.Add(rel);
                }
            }
            return ansLst;
        }

        public IList<PortfolioRelationship> GetProjectIncomingRelationships(ProjectLink projectLink)
        {
            List<PortfolioRelationship> ansLst = new List<PortfolioRelationship>();
            PortfolioEntity target;
            foreach (PortfolioRelationship rel in this.portfolioSchema.Relationships)
            {
                target = this.guidToProjectLinkMap[rel.TargetProjectId];
                if (target == projectLink)
                {
                    ansLst.Add(rel);
                }
            }
            return ansLst;
        }

        /// <summary>
        /// These id-based overloads compare ids only and never touch the map, so they do not throw
        /// for unknown project ids.
        /// </summary>
        public IList<PortfolioRelationship> GetProjectRelationships(Guid projectId)
        {
            List<PortfolioRelationship> ansLst = new List<PortfolioRelationship>();
            foreach (PortfolioRelationship rel in this.portfolioSchema.Relationships)
            {
                if (rel.SourceProjectId == projectId || rel.TargetProjectId == projectId)
                {
                    ansLst.Add(rel);
                }
            }
            return ansLst;
        }

        public IList<PortfolioRelationship> GetProjectOutgoingRelationships(Guid projectId)
        {
            List<PortfolioRelationship> ansLst = new List<PortfolioRelationship>();
            foreach (PortfolioRelationship rel in this.portfolioSchema.Relationships)
            {
                if (rel.SourceProjectId == projectId)
                {
                    ansLst.Add(rel);
                }
            }
            return ansLst;
        }

        public IList<PortfolioRelationship> GetProjectIncomingRelationships(Guid projectId)
        {
            List<PortfolioRelationship> ansLst = new List<PortfolioRelationship>();
            foreach (PortfolioRelationship rel in this.portfolioSchema.Relationships)
            {
                if (rel.TargetProjectId == projectId)
                {
                    ansLst.Add(rel);
                }
            }
            return ansLst;
        }

        public void UpdateProjectLinkData(ProjectSchema projectModelNewVersion)
        {
            this.UpdateProjectLinkData(this.GetProjectLink(projectModelNewVersion.Project.Id), projectModelNewVersion);
        }

        /// <summary>
        /// Refreshes a project link from a new version of its project: name, responsible, dates,
        /// properties and external risks, then the rolled-up portfolio dates and the planned source
        /// dates of its outgoing relationships.
        /// </summary>
        public void UpdateProjectLinkData(ProjectLink projectLink, ProjectSchema projectModelNewVersionSchema)
        {
            Project projectModelNewVersion = projectModelNewVersionSchema.Project;
            projectLink.Name = projectModelNewVersion.Name;
            // The responsible is kept unchanged when the new version has none.
            if (projectModelNewVersion.Responsible != null)
            {
                projectLink.Responsible = projectModelNewVersion.Responsible.Sid.ToString();
            }
            projectLink.Start = projectModelNewVersion.Start.GetRealDate();
            projectLink.WbsStart = projectModelNewVersion.WbsSummaryRoot.Start.GetRealDate();
            projectLink.BbsStart = projectModelNewVersion.BbsSummaryRoot.Start.GetRealDate();
            projectLink.Finish = projectModelNewVersion.PlannedFinish;
            projectLink.WbsFinish = projectModelNewVersion.WbsPlannedFinish;
            projectLink.BbsFinish = projectModelNewVersion.BbsPlannedFinish;

            //"complete" project links properties (does not delete).
            foreach (KeyValuePair<string, string> pair in projectModelNewVersionSchema.ProjectProperties)
            {
                // Keys only add or overwrite; properties missing from the new version stay on the
                // link.
                projectLink.ProjectProperties[pair.Key] = pair.Value;                    
            }

            this.UpdateProjectLinkExternalRiskData(projectLink, projectModelNewVersion);

            // The roll-up must run after the link's own dates change and before anything reads the
            // portfolio dates.
            this.FillPortfolioStartAndFinishDates(this.portfolioSchema.Root);

            IList<PortfolioRelationship> outgoingRelationships = this.GetProjectOutgoingRelationships(projectLink);
            foreach (PortfolioRelationship outRel in outgoingRelationships)
            {
                
                // Default for plain project relationships: one duration unit after the project's
                // WBS planned finish.
                DateTime sourcePlannedDate = projectModelNewVersion.Project.Start.NewTimePoint(projectModelNewVersion.Project.WbsPlannedFinish).GetRealDateAdding(1, TimePoint.Mode.Starting);
                if (outRel is AnchorToAnchorRelationship)
                {
                    AnchorToAnchorRelationship eeRel = (AnchorToAnchorRelationship)outRel;
                    switch (eeRel.SourceAnchor.AnchorType)
                    {
                        case AnchorType.STEP_MARKER: sourcePlannedDate = projectModelNewVersion.findTask(eeRel.SourceAnchor.EntityId).StepMarkers[eeRel.SourceAnchor.AnchorIndex].GetTimeStamp().GetRealDate();
                            break;
                        case AnchorType.MILESTONE:
                            sourcePlannedDate = projectModelNewVersion.FindMilestone(eeRel.SourceAnchor.EntityId).EstimatedDate.GetRealDate();
                            break;
                        default: 
                            // An anchor relationship of any other type aborts the loop, so
                            // relationships after it keep their old planned dates.
                            throw new Exception("Anchor type not supported");
                    }
                }
                outRel.SourcePlannedDate = sourcePlannedDate;
            }
        }

        //Used for completing a project incrementally. 
        public void ReplaceProjectLinkData(ProjectLink projectLink, ProjectSchema projectSchemaNewVersion)
        {
            if (this.GetProjectRelationships(projectLink).Count > 0)
            {
                throw new Exception("Cannot replace project data because it's involved in a relationship");
            }
            Guid oldId = projectLink.Id;
            projectLink.Id = projectSchemaNewVersion.Project.Id;
            projectLink.Name = projectSchemaNewVersion.Project.Name;
            projectLink.Start = projectSchemaNewVersion.Project.Start.GetRealDate();
            projectLink.WbsStart = projectSchemaNewVersion.Project.WbsSummaryRoot.Start.GetRealDate();
            projectLink.BbsStart = projectSchemaNewVersion.Project.BbsSummaryRoot.Start.GetRealDate();
            projectLink.Finish = projectSchemaNewVersion.Project.PlannedFinish;
            projectLink.WbsFinish = projectSchemaNewVersion.Project.WbsPlannedFinish;
            projectLink.BbsFinish = projectSchemaNewVersion.Project.BbsPlannedFinish;
            // The map is rekeyed only when the id really changes, so a lookup by the new id finds
            // this link.
            if (oldId != projectSchemaNewVersion.Project.Id)
            {
                this.guidToProjectLinkMap.Remove(oldId);
                this.guidToProjectLinkMap[projectSchemaNewVersion.Project.Id] = projectLink;
            }
            projectLink.IdProjectSchema = projectSchemaNewVersion.Id.ToString();
            this.UpdateProjectLinkExternalRiskData(projectLink, projectSchemaNewVersion.Project);
            this.FillPortfolioStartAndFinishDates(this.portfolioSchema.Root);
        }

        /// <summary>
        /// Replaces both external risk lists wholesale; associations from the project root, WBS
        /// root and BBS root are merged into one list, each tagged with its origin.
        /// </summary>
        public void UpdateProjectLinkExternalRiskData(ProjectLink projectLink, Project projectModel)
        {
            projectLink.external_risk_pool = new List<ExternalRisk>();
            foreach (Selledor.Baseline.ProjectModel.ExternalRisk pmExtRisk in projectModel.ExternalRiskPool)
            {
                projectLink.external_risk_pool.Add(this.ConvertProjectModelExtRiskToPortfolioExtRisk(pmExtRisk));
            }
            projectLink.external_risk_assocs = new List<ExternalRiskAssociation>();
            foreach (Selledor.Baseline.ProjectModel.ExternalRiskAssociation pmExtRiskAssoc in projectModel.ExtarlRisks)
            {
                projectLink.external_risk_assocs.Add(this.ConvertProjectModelExtRiskAssocToPortfolioExtRiskAssoc(pmExtRiskAssoc, ExternalRiskAssociationTarget_summary.ProjectRoot));
            }
            foreach (Selledor.Baseline.ProjectModel.ExternalRiskAssociation pmExtRiskAssoc in projectModel.WbsSummaryRoot.ExtarlRisks)
            {
                projectLink.external_risk_assocs.Add(this.ConvertProjectModelExtRiskAssocToPortfolioExtRiskAssoc(pmExtRiskAssoc, ExternalRiskAssociationTarget_summary.WBSRoot));
            }
            foreach (Selledor.Baseline.ProjectModel.ExternalRiskAssociation pmExtRiskAssoc in projectModel.BbsSummaryRoot.ExtarlRisks)
            {
                projectLink.external_risk_assocs.Add(this.ConvertProjectModelExtRiskAssocToPortfolioExtRiskAssoc(pmExtRiskAssoc, ExternalRiskAssociationTarget_summary.BBSRoot));
            }
        }

        public ExternalRisk ConvertProjectModelExtRiskToPortfolioExtRisk(Selledor.Baseline.ProjectModel.ExternalRisk pmExtRisk)
        {
            return new ExternalRisk()
            {
                id = pmExtRisk.Id.ToString(),
                name = pmExtRisk.Name,
                mute = pmExtRisk.Muted,
                colour = pmExtRisk.Colour
            };
        }

        public ExternalRiskAssociation ConvertProjectModelExtRiskAssocToPortfolioExtRiskAssoc(Selledor.Baseline.ProjectModel.ExternalRiskAssociation pmExtRiskAssoc,
            ExternalRiskAssociationTarget_summary targetSummary)
        {
            ExternalRiskAssociation portfExtRiskAssoc = new ExternalRiskAssociation();
            portfExtRiskAssoc.id = pmExtRiskAssoc.Id.ToString();
            portfExtRiskAssoc.external_risk_unique_id = pmExtRiskAssoc.ExternalRisk.Id.ToString();
            // Only cost and time risks are mapped; any other type throws and leaves the
            // association list partly filled.
            switch (pmExtRiskAssoc.RiskType)
            {
                case Baseline.ProjectModel.ExternalRiskType.CostRisk:
                    portfExtRiskAssoc.external_risk_type = ExternalRiskAssociationExternal_risk_type.CostRisk;
                    break;
                case Baseline.ProjectModel.ExternalRiskType.TimeRisk:
                    portfExtRiskAssoc.external_risk_type = ExternalRiskAssociationExternal_risk_type.TimeRisk;
                    break;
                default:
                    throw new Exception("Risk type not recognized");
            }
            portfExtRiskAssoc.mute = pmExtRiskAssoc.Muted;
            portfExtRiskAssoc.risk_best = pmExtRiskAssoc.Risk.Best;
            portfExtRiskAssoc.risk_probable = pmExtRiskAssoc.Risk.Probable;
            portfExtRiskAssoc.risk_worst = pmExtRiskAssoc.Risk.Worst;
            portfExtRiskAssoc.target_summary = targetSummary;
            return portfExtRiskAssoc;
        }

        /// <summary>
        /// Returns the projects in the portfolio in topological order. The first project in the list does
        /// not have incoming relationships and the last one in the list does not have outgoing relationships.
        /// Projects with no relationships appear by creation order. 
        /// </summary>
        /// <returns></returns>
        public IList<ProjectLink> GetPortfolioProjectsInTopologicalOrder()
        {
            // Temporary start and finish nodes give the sort one entry and one exit point; they
            // get fresh ids so they cannot collide with real projects.
            ProjectLink start = new ProjectLink();
            start.Id = Guid.NewGuid();
            start.Name = "start";
            ProjectLink finish = new ProjectLink();
            finish.Id = Guid.NewGuid();
            finish.Name = "finish";
            this.projectRelationshipsGraph.AddNode(start);
            this.projectRelationshipsGraph.AddNode(finish);
            foreach (ProjectLink project in this.projectRelationshipsGraph.Nodes)
            {
                // Every node without predecessors, including finish, which has none at this point,
                // is linked from start so the whole graph is reachable from it.
                if (!project.Equals(start) && this.projectRelationshipsGraph.Predecessors(project).Count == 0)
                {
                    this.projectRelationshipsGraph.AddEdgeBetween(start, project);
                }
            }
            foreach (ProjectLink project in this.projectRelationshipsGraph.Nodes)
            {
                if (!project.Equals(finish) && this.projectRelationshipsGraph.Successors(project).Count == 0)
                {
                    this.projectRelationshipsGraph.AddEdgeBetween(project, finish);
                }
            }
            // The graph must be acyclic here; relationship creation rejects cycles to keep that
            // true.
            List<ProjectLink> topologicalOrder = GraphTools.CreateTopologicalOrder(this.projectRelationshipsGraph, start);
            topologicalOrder.Remove(start);
            topologicalOrder.Remove(finish);
            // The temporary nodes are removed so the shared graph comes back with only real
            // projects.
            this.projectRelationshipsGraph.RemoveNode(finish);
            this.projectRelationshipsGraph.RemoveNode(start);
            return topologicalOrder;
        }

        /// <summary>
        /// Returns the live map's value collection, which changes as projects are added or removed.
        /// </summary>
        public ICollection<ProjectLink> GetProjectLinks()
        {
            return this.guidToProjectLinkMap.Values;
        }

        public bool ProjectInvolvedInEERelationship(ProjectLink aProject)
        {
            return this.PortfolioGraph.Indegree(aProject) > 0 || this.PortfolioGraph.Outdegree(aProject) > 0; 
        }

        /// <summary>
        /// Stops at the first project that is involved in any relationship; an empty list gives
        /// false.
        /// </summary>
        public bool ProjectInvolvedInEERelationship(IList<ProjectLink> projects)
        {
            bool inv = false;
            int i = 0;
            while (!inv && i < projects.Count)
            {
                inv = ProjectInvolvedInEERelationship(projects[i++]);
            }
            return inv;
        }

        /// <summary>
        /// The cycle test runs before the duplicate test, so a pair that is both cyclic and already
        /// related reports the cycle.
        /// </summary>
        public PortfolioRelationship CreateProjectToProjectRelationship(ProjectLink sourceProject, ProjectLink targetProject, DateTime sourcePlannedDate)
        {
            if (this.CreatesCycle(sourceProject, targetProject))
            {
                throw new RelationshipCreatesCycleException("Relationship creates a cycle.");
            }
            if (this.EntitiesAreRelated(sourceProject, targetProject))
            {
                throw new ContainersAlreadyRelatedException("A relationship already exists between the anchors.");
            }

            PortfolioRelationship rel = new PortfolioRelationship();
            rel.SourceProjectId = sourceProject.Id;
            rel.TargetProjectId = targetProject.Id;
            rel.SourcePlannedDate = sourcePlannedDate;
            AddRelationshipToPortfolio(rel);
            return rel;
        }

        /// <summary>
        /// Duplicates are tested per anchor pair, so two projects may hold several anchor
        /// relationships as long as each pair of anchors differs.
        /// </summary>
        public AnchorToAnchorRelationship CreateAnchorToAnchorRelationship(ProjectLink sourceProject, ProjectLink targetProject, Anchor sourceAnchor, Anchor targetAnchor, DateTime sourcePlannedDate)
        {
            if (this.CreatesCycle(sourceProject, targetProject))
            {
                throw new RelationshipCreatesCycleException("Relationship creates a cycle.");
            }
            if (this.EntitiesAreRelated(sourceAnchor, targetAnchor))
            {
                throw new ContainersAlreadyRelatedException("A relationship already exists between the anchors.");
            }
            
            AnchorToAnchorRelationship rel = new AnchorToAnchorRelationship();
            rel.SourceProjectId = sourceProject.Id;
            rel.TargetProjectId = targetProject.Id;
            rel.SourceAnchor = sourceAnchor;
            rel.TargetAnchor = targetAnchor;
            rel.SourcePlannedDate = sourcePlannedDate;
            AddRelationshipToPortfolio(rel);
            return rel;
        }

        /// <summary>
        /// The relationship is looked up through the map again, so both projects must still be
        /// registered when this is called.
        /// </summary>
        public void RemoveRelationship(PortfolioRelationship rel)
        {
            this.portfolioSchema.Relationships.Remove(rel);
            RemoveRelationshipFromPortfolio(rel);
        }

        public void RemoveRelationshipsThatInvolve(ProjectLink aProject)
        {
            IList<PortfolioRelationship> aux = this.GetProjectRelationships(aProject);
            foreach (PortfolioRelationship rel in aux)
            {
                this.RemoveRelationship(rel);
            }
        }

        /// <summary>
        /// Only stores the lag; no date or graph structure is recomputed.
        /// </summary>
        public void ChangeRelationshipLag(PortfolioRelationship relationship, int lag)
        {
            relationship.Lag = lag;
        }

        private void AddRelationshipToPortfolio(PortfolioRelationship rel)
        {
            this.portfolioSchema.Relationships.Add(rel);
            AddRelationshipsToInternalStructure(rel);
        }

        /// <summary>
        /// Shared by loading and creation; counts relationships per project pair on one graph edge
        /// so that removing one of them keeps the edge while others remain.
        /// </summary>
        private void AddRelationshipsToInternalStructure(PortfolioRelationship rel)
        {
            ProjectLink source = this.guidToProjectLinkMap[rel.SourceProjectId];
            ProjectLink target = this.guidToProjectLinkMap[rel.TargetProjectId];
            //manage insertion of new relatioship to graph
            if (this.projectRelationshipsGraph.ContainsEdgeBetween(source, target))
            {
                //Edge already exists adjust edge counter for project links.
                int edgeCounter = (int)this.projectRelationshipsGraph.GetPropertyValueForEdge(source, target, EDGE_COUNTER);
                edgeCounter++;
                this.projectRelationshipsGraph.SavePropertyForEdge(source, target, EDGE_COUNTER, edgeCounter);
            }
            else
            {
                int edgeCounter = 1;
                this.projectRelationshipsGraph.AddEdgeBetween(source, target);
                this.projectRelationshipsGraph.SavePropertyForEdge(source, target, EDGE_COUNTER, edgeCounter);
            }

            if (rel is AnchorToAnchorRelationship)
            {
                AnchorToAnchorRelationship eeRel = (AnchorToAnchorRelationship)rel;
                // Dictionary.Add throws on a duplicate pair, which callers avoid by testing
                // EntitiesAreRelated first.
                this.anchorToAnchorRels.Add(new Pair<Anchor, Anchor>(eeRel.SourceAnchor, eeRel.TargetAnchor), true);
            }
            else
            {
                this.projectToProjectRels.Add(new Pair<ProjectLink,ProjectLink>(source, target), true);
            }
        }

        private void RemoveRelationshipFromPortfolio(PortfolioRelationship rel)
        {
            ProjectLink source = this.guidToProjectLinkMap[rel.SourceProjectId];
            ProjectLink target = this.guidToProjectLinkMap[rel.TargetProjectId];

            AnchorToAnchorRelationship eeRel;
            if (rel is AnchorToAnchorRelationship)
            {
                eeRel = (AnchorToAnchorRelationship)rel;
                anchorToAnchorRels.Remove(new Pair<Anchor,Anchor>(eeRel.SourceAnchor, eeRel.TargetAnchor));
            }
            else
            {
                projectToProjectRels.Remove(new Pair<ProjectLink,ProjectLink>(source, target));
            }
            
            // Decrements the shared edge counter and removes the edge only when the last
            // relationship between the two projects goes; e.g. a counter of 2 becomes 1 and the
            // edge stays.
            int edgeCounter = (int)this.projectRelationshipsGraph.GetPropertyValueForEdge(source, target, EDGE_COUNTER);
            if (edgeCounter > 1)
            {
                edgeCounter--;
                this.projectRelationshipsGraph.SavePropertyForEdge(source, target, EDGE_COUNTER, edgeCounter);
            }
            else
            {
                this.projectRelationshipsGraph.RemoveEdgeBetween(source, target);
            }
        }

        private bool EntitiesAreRelated(ProjectLink sourceProject, ProjectLink targetProject)
        {
            bool related = this.projectToProjectRels.ContainsKey(new Pair<ProjectLink, ProjectLink>(sourceProject, targetProject));
            return related;
        }

        private bool EntitiesAreRelated(Anchor sourceAnchor, Anchor targetAnchor)
        {
            bool related = this.anchorToAnchorRels.ContainsKey(new Pair<Anchor, Anchor>(sourceAnchor, targetAnchor));
            return related;
        }

        private bool CreatesCycle(ProjectLink sourceProject, ProjectLink targetProject)
        {
            return this.projectRelationshipsGraph.CreatesCycle(sourceProject, targetProject);
        }

        //This is updated and reliable if we keep the h table up to date. 
        public Portfolio GetParent(PortfolioEntity anEntity)
        {
            Portfolio parent = null;
            this.childToParentMap.TryGetValue(anEntity, out parent);
            return parent;
        }

        /// <summary>
        /// Throws if the child already has a parent; use ReplaceParent to move a child that has
        /// one.
        /// </summary>
        private void AddParent(PortfolioEntity child, Portfolio parent)
        {
            this.childToParentMap.Add(child, parent);
        }

        private void RemoveParent(PortfolioEntity child)
        {
            this.childToParentMap.Remove(child);
        }

        private void ReplaceParent(PortfolioEntity child, Portfolio newParent)
        {
            this.childToParentMap[child] = newParent;
        }

        /// <summary>
        /// Recursive post-order roll-up: children are filled first, then each portfolio takes the
        /// earliest starts and latest finishes among its direct children, e.g. children from 1 Mar
        /// to 10 Apr and from 5 Feb to 1 Apr give 5 Feb to 10 Apr.
        /// </summary>
        private void FillPortfolioStartAndFinishDates(PortfolioEntity entity)
        {
            if (entity is Portfolio)
            {
                Portfolio aux = (Portfolio)entity;
                foreach (PortfolioEntity child in aux.Children ?? new List<PortfolioEntity>())
                {
                    this.FillPortfolioStartAndFinishDates(child);
                }
                // An empty portfolio keeps these seeds, so it gets MaxValue starts and MinValue
                // finishes.
                DateTime min = DateTime.MaxValue;
                DateTime wmin = DateTime.MaxValue;
                DateTime bmin = DateTime.MaxValue;
                DateTime max = DateTime.MinValue;
                DateTime wmax = DateTime.MinValue;
                DateTime bmax = DateTime.MinValue;
                foreach (PortfolioEntity child in aux.Children ?? new List<PortfolioEntity>())
                {
                    if (min > child.Start)
                    {
                        min = child.Start;
                    }
                    if (wmin > child.WbsStart)
                    {
                        wmin = child.WbsStart;
                    }
                    if (bmin > child.BbsStart)
                    {
                        bmin = child.BbsStart;
                    }
                    if (max < child.Finish)
                    {
                        max = child.Finish;
                    }
                    if (wmax < child.WbsFinish)
                    {
                        wmax = child.WbsFinish;
                    }
                    if (bmax < child.BbsFinish)
                    {
                        bmax = child.BbsFinish;
                    }
                }
                aux.Start = min;
                aux.WbsStart = wmin;
                aux.BbsStart = bmin;
                aux.Finish = max;
                aux.WbsFinish = wmax;
                aux.BbsFinish = bmax;
            }
        }
    }



}
