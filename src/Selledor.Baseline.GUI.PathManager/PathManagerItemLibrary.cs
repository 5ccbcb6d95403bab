/*
 * Keeps the display items for several projects at once and maps each project's summaries, tasks,
 * milestones and step markers to the PathManagerItemInfo objects a PathManager shows.
 * LoadPortfolio must run first, because it stores the PathManager that AddProject, the removal
 * methods and new item infos all use. Loading builds one root per project and walks its work
 * breakdown depth first, filling the lookup dictionaries that every query method reads.
 * RemoveProject undoes those entries, and RenewProject re-keys existing items to fresh model
 * objects matched by Guid. Each project keeps the same colour schema for the library's lifetime,
 * because the per-Id colour map is never cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.Parsers;
using System.Drawing;

namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// Carries a portfolio schema, a project and a name-only flag to event handlers; all three are
    /// read-only after construction.
    /// </summary>
    public class PathManagerProjectEventArgs : EventArgs
    {
        Project project;
        PortfolioSchema portfolioSchema;
        bool bNameOnly;

        /// <summary>
        /// Leaves NameOnly at its default of false.
        /// </summary>
        public PathManagerProjectEventArgs(PortfolioSchema portfolioSchema, Project project)
        {
            this.project = project;
            this.portfolioSchema = portfolioSchema;
        }

        public PathManagerProjectEventArgs(PortfolioSchema portfolioSchema, Project project, bool bNameOnly)
        {
            this.project = project;
            this.portfolioSchema = portfolioSchema;
            this.bNameOnly = bNameOnly;
        }


        public PortfolioSchema PortfolioSchema
        {
            get { return portfolioSchema; }
        }

        public Project Project
        {
            get { return project; }
        }

        public bool NameOnly
        {
            get { return bNameOnly; }
        }
    }

    /// <summary>
    /// Each project is one root summary item plus its descendants and milestones; the dictionaries
    /// below must stay in step so that lookups by item, entity, anchor or Guid agree.
    /// </summary>
    public class MultipleProjectPathManagerItemLibrary : PathManagerItemLibrary
    {
        /// <summary>
        /// Null until LoadPortfolio assigns it; AddProject and RemoveProject dereference it
        /// directly.
        /// </summary>
        PathManager pathManager;

        /// <summary>
        /// Holds one summary item info per loaded project, in load order, and RootFor scans it
        /// linearly.
        /// </summary>
        List<PathManagerItemInfo> roots;
        /// <summary>
        /// Holds every item the library owns (roots, summaries, tasks and milestones), and
        /// ItemsInfo and the Guid lookups enumerate it.
        /// </summary>
        Dictionary<PathManagerItem, PathManagerItemInfo> dicItemInfo;

        /// <summary>
        /// Maps milestones and task step markers to item infos, so several step markers of one task
        /// can share a single value.
        /// </summary>
        Dictionary<RelationshipAnchor, PathManagerItemInfo> dicAnchors;
        Dictionary<ProjectEntity, PathManagerItemInfo> dicProjectEntities;
        /// <summary>
        /// Maps each project root to its milestones, and dicMilestoneParents gives the summary or
        /// task each milestone hangs under.
        /// </summary>
        Dictionary<PathManagerItemInfo, List<PathManagerItemInfo>> dicMilestones;
        Dictionary<PathManagerItemInfo, PathManagerItemInfo> dicMilestoneParents;

        Dictionary<PathManagerItemInfo, PathManagerProjectColorSchema> dicColors;
        /// <summary>
        /// Keyed by project Id rather than by item, so a project that is removed and added again
        /// gets its earlier schema back.
        /// </summary>
        Dictionary<Guid, PathManagerProjectColorSchema> dicPersistibleColors;
        /// <summary>
        /// The default palette has twelve schemas of four colours each, and Colors picks from it
        /// cyclically.
        /// </summary>
        PathManagerProjectColorSchema[] colors = { 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(143, 66, 66), Color.FromArgb(207, 130, 130), Color.Gray, Color.FromArgb(143, 66, 66)}), 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(66, 143, 66), Color.FromArgb(130, 207, 130), Color.Gray, Color.FromArgb(66, 143, 66)}), 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(66, 66, 143), Color.FromArgb(130, 130, 207), Color.Gray, Color.FromArgb(66, 66, 143)}), 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(143, 66, 104), Color.FromArgb(207, 130, 168), Color.Gray, Color.FromArgb(143, 66, 104)}), 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(143, 104, 66), Color.FromArgb(207, 168, 130), Color.Gray, Color.FromArgb(143, 104, 66)}), 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(66, 143, 104), Color.FromArgb(130, 207, 168), Color.Gray, Color.FromArgb(66, 143, 104)}), 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(104, 66, 143), Color.FromArgb(168, 130, 207), Color.Gray, Color.FromArgb(104, 66, 143)}), 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(143, 143, 66), Color.FromArgb(207, 207, 130), Color.Gray, Color.FromArgb(143, 143, 66)}), 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(66, 143, 143), Color.FromArgb(130, 207, 207), Color.Gray, Color.FromArgb(66, 143, 143)}), 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(143, 66, 143), Color.FromArgb(207, 130, 207), Color.Gray, Color.FromArgb(143, 66, 143)}), 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(104, 143, 66), Color.FromArgb(168, 207, 130), Color.Gray, Color.FromArgb(104, 143, 66)}), 
                                                           new PathManagerProjectColorSchema(new Color[]{ Color.FromArgb(66, 104, 143), Color.FromArgb(130, 168, 207), Color.Gray, Color.FromArgb(66, 104, 143)})
                                                       
                                                 };

        /// <summary>
        /// Counts the palette schemas handed out so far; each project that needs a new schema
        /// advances it by one.
        /// </summary>
        int iColor;

        public MultipleProjectPathManagerItemLibrary()
        {
            this.dicItemInfo = new Dictionary<PathManagerItem, PathManagerItemInfo>();
            this.dicAnchors = new Dictionary<RelationshipAnchor, PathManagerItemInfo>();
            this.dicProjectEntities = new Dictionary<ProjectEntity, PathManagerItemInfo>();
            this.dicMilestones = new Dictionary<PathManagerItemInfo, List<PathManagerItemInfo>>();
            this.dicMilestoneParents = new Dictionary<PathManagerItemInfo, PathManagerItemInfo>();
            this.dicColors = new Dictionary<PathManagerItemInfo, PathManagerProjectColorSchema>();
            this.dicPersistibleColors = new Dictionary<Guid, PathManagerProjectColorSchema>();

            this.roots = new List<PathManagerItemInfo>();
        }
        


        /// <summary>
        /// Stays null until LoadPortfolio runs, so item infos created before then get a null
        /// PathManager.
        /// </summary>
        public PathManager PathManager
        {
            get { return pathManager; }

        }


        /// <summary>
        /// Reads the project through the root's item.
        /// </summary>
        public string ProjectName(PathManagerItemInfo itemInfoRoot)
        {
            return itemInfoRoot.PathManagerItem.Project.Name;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an info that is not a currently loaded root.
        /// </summary>
        public PathManagerProjectColorSchema ColorForRoot(PathManagerItemInfo itemInfo)
        {
            return dicColors[itemInfo];
        }

        /// <summary>
        /// Returns a read-only view over the live list, so later loads and removals show through
        /// it.
        /// </summary>
        public IList<PathManagerItemInfo> Roots
        {
            get { return this.roots.AsReadOnly(); }
        }

        /// <summary>
        /// Finds a root item based on Project.Id.
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public PathManagerItemInfo RootFor(Project project)
        {
            // Delegates to the Guid overload, so two Project objects with the same Id find the
            // same root.
            return RootFor(project.Id);
        }


        /// <summary>
        /// Finds a root item based on Project.Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public PathManagerItemInfo RootFor(Guid id)
        {
            // Compares against each root item's project Id, so the cost grows with the number of
            // loaded projects.
            foreach (PathManagerItemInfo info in this.roots)
            {
                if (info.PathManagerItem.Project.Id == id)
                {
                    return info;
                }
            }

            return null;
        }

        /// <summary>
        /// Direct children for <paramref name="itemInfo"/>.  Tasks don't
        /// have children so they return an empty collection.
        /// </summary>
        /// <param name="itemInfo"></param>
        /// <returns></returns>
        public IList<PathManagerItemInfo> ChildrenFor(PathManagerItemInfo itemInfo)
        {
            List<PathManagerItemInfo> children = new List<PathManagerItemInfo>();

            // An item with anchors is a task or milestone, so its entity's children are not
            // walked.
            if (itemInfo.PathManagerItem.AnchorCount != 0)
            {
                return children;
            }

            foreach (ProjectEntity entity in itemInfo.PathManagerItem.ProjectEntity.Children)
            {
                // Gives null for any child entity that was never registered in dicProjectEntities.
                children.Add(this.ItemInfoFromProjectEntity(entity));
            }

            return children;
        }

        public IList<PathManagerItemInfo> MilestonesFor(PathManagerItemInfo itemInfoRoot)
        {
            // Projects without milestones have no entry, so callers get a fresh empty list instead
            // of an exception.
            if (this.dicMilestones.ContainsKey(itemInfoRoot))
            {
                return this.dicMilestones[itemInfoRoot].AsReadOnly();
            }
            else
            {
                return new List<PathManagerItemInfo>();
            }
        }

        public PathManagerItemInfo MilestoneParent(PathManagerItemInfo milestoneItemInfo)
        {
            // Throws KeyNotFoundException unless the info was registered by InsertMilestone.
            return this.dicMilestoneParents[milestoneItemInfo];
        }
        

        /// <summary>
        /// Requires LoadPortfolio to have set pathManager first, and the projectLink must not be
        /// null because LoadProject reads its properties for new Ids.
        /// </summary>
        public void AddProject(ProjectLink projectLink, Project project)
        {
            // load places the items in the pathManager "sorted"
            this.LoadProject(projectLink, project);

            // The list holds the root, its descendants in depth-first order, and then the
            // milestones.
            IList<PathManagerItemInfo> itemsInfoForProject = this.ItemsInfoForProject(project);

            // now insert them to populate the "newly created items"
            // that gets passed to the LibraryChanged event handlers.
            foreach (PathManagerItemInfo itemInfo in itemsInfoForProject)
            {
                     // Handing every item over only after LoadProject has finished means all
                     // lookup dictionaries are complete before PathManager sees the items.
                     pathManager.AddNewlyCreatedPathManagerItemInfo(itemInfo);
            }
        }

        /// <summary>
        /// Takes the project from the root item and removes it through the Project overload.
        /// </summary>
        public void RemoveProject(PathManagerItemInfo projectRootItemInfo)
        {
            RemoveProject(projectRootItemInfo.PathManagerItem.Project);
        }

        /// <summary>
        /// Every entity and milestone the project has now must still be registered, because a null
        /// lookup makes the removal helpers throw NullReferenceException. The colour stays in
        /// dicPersistibleColors.
        /// </summary>
        public void RemoveProject(Project project)
        {
            // Summary Item
            PathManagerItemInfo infoForProjectRoot = this.ItemInfoFromProjectEntity(project.WbsSummaryRoot);
            // The root is found through dicProjectEntities, so it is removed from every map that
            // LoadProject filled for it.
            this.roots.Remove(infoForProjectRoot);
            this.dicItemInfo.Remove(infoForProjectRoot.PathManagerItem);
            this.dicProjectEntities.Remove(project.WbsSummaryRoot);
            this.dicColors.Remove(infoForProjectRoot);
            this.pathManager.RemovePathManagerItemInfo(infoForProjectRoot);

            // Children
            foreach (ProjectEntity entity in project.WbsSummaryRoot.Children)
            {
                // Children are found through dicProjectEntities, and removing the parent never
                // touches the children's keys, so these lookups still work.
                RemoveProjectEntity(this.ItemInfoFromProjectEntity(entity));
            }

            // Milestones
            this.dicMilestones.Remove(infoForProjectRoot);
            // The milestone list for the root is already dropped, so each milestone only needs its
            // item, anchor and parent entries removed.
            foreach (Milestone milestone in project.Milestones)
            {
                this.RemoveMilestone(this.ItemInfoFromAnchor(milestone));
            }
        }

        /// <summary>
        /// Leaves the milestone in its root's dicMilestones list, because RemoveProject drops that
        /// whole list itself.
        /// </summary>
        void RemoveMilestone(PathManagerItemInfo itemInfoMilestone)
        {
            // go backwards from InsertMilestone

            this.dicItemInfo.Remove(itemInfoMilestone.PathManagerItem);

            // The anchor key is taken from the first anchor of the item's container and is
            // expected to be the milestone that InsertMilestone registered.
            this.dicAnchors.Remove(itemInfoMilestone.PathManagerItem.AnchorContainer.GetAnchors()[0]);
            this.dicMilestoneParents.Remove(itemInfoMilestone);

            // Removes the item from PathManager only after its dictionary entries are gone.
            this.pathManager.RemovePathManagerItemInfo(itemInfoMilestone);
        }

        /// <summary>
        /// Removes the item, its entity key and its step markers, then recurses into the entity's
        /// children.
        /// </summary>
        void RemoveProjectEntity(PathManagerItemInfo itemInfo)
        {
            // go backwards from InsertProjectEntity

            this.dicItemInfo.Remove(itemInfo.PathManagerItem);
            // Uses the entity the item now refers to, which after RenewProject is the re-keyed
            // entity.
            this.dicProjectEntities.Remove(itemInfo.PathManagerItem.ProjectEntity);

            // A leaf entity is cast to Task, so a childless entity of any other type throws
            // InvalidCastException here.
            if (itemInfo.PathManagerItem.ProjectEntity.Children.Count == 0)
            {
                foreach (StepMarker stepMarker in ((Task)itemInfo.PathManagerItem.ProjectEntity).StepMarkers)
                {
                    this.dicAnchors.Remove(stepMarker);
                }
            }

            // The children are walked after this item is removed, and each one is looked up on its
            // own key, which is still present.
            this.pathManager.RemovePathManagerItemInfo(itemInfo);

            // Recursion ends at entities with no children.
            foreach (ProjectEntity entity in itemInfo.PathManagerItem.ProjectEntity.Children)
            {
                RemoveProjectEntity(this.ItemInfoFromProjectEntity(entity));
            }
        }

        /// <summary>
        /// Loads the given projects in list order, so the default colours are handed out in that
        /// order too.
        /// </summary>
        public void LoadPortfolio(PathManager pathManager, PortfolioSchema portfolioSchema, IList<Project> projectPortfolio)
        {
            this.pathManager = pathManager;

            foreach (Project project in projectPortfolio)
            {
                // Each project needs a link in the schema root; a null link fails in LoadProject
                // only when the project's Id has no stored colours.
                ProjectLink projectLink = portfolioSchema.Root.ProjectLinkFor(project.Id);
                LoadProject(projectLink, project);
            }
        }

        /// <summary>
        /// Loads Project as a colored line in PathManager.
        /// 
        /// Adds the root project element to this.roots, with a color defined by the iColor counter.
        /// Remaining nodes are inserted through InsertProjectEntity,
        /// milestones through InsertMilestone.
        /// 
        /// </summary>
        /// <param name="projectLink"></param>
        /// <param name="project"></param>
        void LoadProject(ProjectLink projectLink, Project project)
        {
            // Loads colors from
            //      dicPersistibleColors
            //      project properties (projectLink)
            //      iColor++
            // and puts the color into a Dictionary.
            PathManagerProjectColorSchema colorsForProject = null;

            // A stored schema wins over everything else, and iColor is not advanced, so reloading
            // a project never uses up a palette slot.
            if (this.dicPersistibleColors.ContainsKey(project.Id))
            {
                colorsForProject = this.dicPersistibleColors[project.Id];
            }
            else
            {

                // The property is consulted only when it exists, and the value returned by
                // LoadColorsFromString is used from then on.
                if (projectLink.ProjectProperties != null && projectLink.ProjectProperties.ContainsKey("PROJECT_COLORS"))
                {
                    colorsForProject = LoadColorsFromString(projectLink.ProjectProperties["PROJECT_COLORS"]);
                }

                if (colorsForProject == null)
                {
                    // For example, with the default twelve schemas the thirteenth project that
                    // needs colours gets index 12 % 12 = 0 again.
                    colorsForProject = this.Colors(this.iColor++);
                }

                // Stores the schema so later loads of the same Id reuse it.
                this.dicPersistibleColors[project.Id] = colorsForProject;
            }

            // The WBS summary root becomes the project's root item whether or not it has children.
            SummaryItem summaryItem = new SummaryItem(project.WbsSummaryRoot);
            PathManagerItemInfo itemInfo = new PathManagerItemInfo(this.PathManager, summaryItem);

            // Gives the root the Summary colours of the schema, the same colours its descendant
            // summaries get.
            colorsForProject.Summary.AssignColorsTo(itemInfo.PathManagerItem);

            // Registers the root before inserting its children, so RootFor and ColorForRoot work
            // for it.
            roots.Add(itemInfo);
            this.dicColors[itemInfo] = colorsForProject;
            this.dicItemInfo[summaryItem] = itemInfo;
            this.dicProjectEntities[project.WbsSummaryRoot] = itemInfo;

            // Milestones are inserted only after all entities, because InsertMilestone looks up
            // its parent entity in dicProjectEntities.
            foreach (ProjectEntity entity in project.WbsSummaryRoot.Children)
            {
                this.InsertProjectEntity(itemInfo, entity, colorsForProject);
            }

            // Every milestone of the project is added to the list kept under this root.
            foreach (Milestone milestone in project.Milestones)
            {
                InsertMilestone(itemInfo, milestone, colorsForProject);
            }
        }

        /// <summary>
        /// Returns the next palette schema and advances iColor, the same as the fallback path in
        /// LoadProject.
        /// </summary>
        private PathManagerProjectColorSchema LoadColorsFromString(string strColors)
        {
            return Colors(this.iColor++);
        }

        /// <summary>
        /// Registers one milestone in dicItemInfo, dicAnchors, dicMilestoneParents and the root's
        /// milestone list.
        /// </summary>
        private MilestoneItem InsertMilestone(PathManagerItemInfo itemInfoRoot, Milestone milestone, PathManagerProjectColorSchema colorsForProject)
        {
            MilestoneItem milestoneItem = new MilestoneItem(milestone);
            // Gives null if the parent entity was never inserted, and null is then stored as the
            // milestone's parent.
            PathManagerItemInfo parentItemInfo = this.ItemInfoFromProjectEntity(milestone.Parent);
            PathManagerItemInfo itemInfoMilestone = new PathManagerItemInfo(this.PathManager, milestoneItem);

            // Uses the Milestone colours of the schema.
            colorsForProject.Milestone.AssignColorsTo(itemInfoMilestone.PathManagerItem);
 	
		    this.dicItemInfo[milestoneItem] = itemInfoMilestone;
            this.dicAnchors[milestone] = itemInfoMilestone;
            this.dicMilestoneParents[itemInfoMilestone] = parentItemInfo;

            // Creates the root's list the first time a milestone arrives for it.
            if (!this.dicMilestones.ContainsKey(itemInfoRoot))
            {
                this.dicMilestones[itemInfoRoot] = new List<PathManagerItemInfo>();
            }

            this.dicMilestones[itemInfoRoot].Add(itemInfoMilestone);

            return milestoneItem;
        }

        /// <summary>
        /// An entity with children becomes a SummaryItem and a leaf becomes a TaskItem, and each is
        /// coloured with the matching part of the schema.
        /// </summary>
        void InsertProjectEntity(PathManagerItemInfo parentItemInfo, ProjectEntity entity, PathManagerProjectColorSchema colorsForProject)
        {
            PathManagerItem item;

            // The casts throw InvalidCastException if a parent entity is not a Summary or a leaf
            // is not a Task.
            if (entity.Children.Count > 0)
            {
                item = new SummaryItem((Selledor.Baseline.ProjectModel.Summary)entity);
            }
            else
            {
                item = new TaskItem((Task)entity);
            }

            // Item infos refer to the library's PathManager, which must be set already.
            PathManagerItemInfo itemInfo = new PathManagerItemInfo(this.PathManager, item);

            if (entity.Children.Count > 0)
            {
                colorsForProject.Summary.AssignColorsTo(itemInfo.PathManagerItem);
            }
            else
            {
                colorsForProject.Task.AssignColorsTo(itemInfo.PathManagerItem);
            }

            // For example, a summary with two tasks holding three step markers each adds three
            // item entries, three entity entries and six anchor entries.
            this.dicItemInfo[item] = itemInfo;
            this.dicProjectEntities[entity] = itemInfo;


            // every step marker of a task maps to the task's item
            if (entity.Children.Count == 0)
            {
                // Only leaves carry step markers, and each one maps to the task's item info.
                foreach (StepMarker marker in ((Task)entity).StepMarkers)
                {
                    this.dicAnchors[marker] = itemInfo;
                }
            }

            // Recurses depth first, so the whole subtree is registered before the next sibling.
            foreach (ProjectEntity child in entity.Children)
            {
                InsertProjectEntity(itemInfo, child, colorsForProject);
            }
        }

        /// <summary>
        /// Takes a freshly built Project whose entity and milestone Ids match items already loaded.
        /// It reuses those items, creates none and removes none.
        /// </summary>
        public void RenewProject(Project project)
        {
            // Walks the whole WBS tree from the summary root.
            this.RenewProjectEntity(project.WbsSummaryRoot);

            // Milestones are renewed one at a time through their Ids.
            foreach (Milestone milestone in project.Milestones)
            {
                RenewMilestone(milestone);
            }

        }

        private void RenewMilestone(Milestone milestone)
        {
            // Throws InvalidCastException if the matching item is not a MilestoneItem, and
            // ItemFromGuid scans all items twice.
            MilestoneItem milestoneItem = (MilestoneItem)this.ItemFromGuid(milestone.Id);

            if (milestoneItem != null)
            {
                // After Renew, the old anchor keys for this item are cleared, and then the new
                // milestone object becomes its key.
                milestoneItem.Renew(milestone);
                this.ClearAnchorDictionariesFor(milestoneItem);
                // Add throws ArgumentException if this milestone is still mapped to another item.
                this.dicAnchors.Add(milestone, this.dicItemInfo[milestoneItem]);
            }

        }
        

        /// <summary>
        /// Summaries are matched with a soft cast and skipped on a mismatch, while tasks use a hard
        /// cast that throws InvalidCastException.
        /// </summary>
        private void RenewProjectEntity(ProjectEntity entity)
        {
            if (entity.Children.Count > 0)
            {
                // Ids with no loaded item are skipped, but their children are still visited.
                SummaryItem summaryItem = this.ItemFromGuid(entity.Id) as SummaryItem;

                if (summaryItem != null)
                {
                    summaryItem.Renew((Selledor.Baseline.ProjectModel.Summary)entity);
                    this.RenewProjectEntityDictionaryEntry(summaryItem, entity);
                }

                // The subtree is renewed even when the summary itself had no matching item.
                foreach (ProjectEntity child in entity.Children)
                {
                    RenewProjectEntity(child);
                }
            }
            else
            {
                // Throws InvalidCastException if the item found for this Id is not a TaskItem.
                TaskItem taskItem = (TaskItem)this.ItemFromGuid(entity.Id);

                if (taskItem != null)
                {
                    // After Renew, all anchors of this item are cleared first, so step markers
                    // that were removed from the task stop resolving to it.
                    taskItem.Renew((Task)entity);

                    // Clears the item's anchor entries in dicAnchors; its entity entry is re-keyed
                    // separately.
                    this.ClearAnchorDictionariesFor(taskItem);
                    this.RenewProjectEntityDictionaryEntry(taskItem, entity);

                    // Add throws ArgumentException if a step marker is already mapped, for example
                    // to another task.
                    foreach (RelationshipAnchor anchor in ((Task)entity).StepMarkers)
                    {
                        dicAnchors.Add(anchor, this.dicItemInfo[taskItem]);
                    }

                }
            }
        }

        /// <summary>
        /// PathmanagerItems can have more than one anchor due to multiple step markers being
        /// in the same task, but just one ProjectEntity.
        /// When the task item is renewed, any old anchors need to be cleared from the dictionary
        /// so they can be readded based on the new step markers 
        /// 
        /// </summary>
        /// <param name="item"></param>
        private void ClearAnchorDictionariesFor(PathManagerItem item)
        {
            // The keys are collected first, because removing entries while the dictionary is being
            // enumerated throws InvalidOperationException.
            List<RelationshipAnchor> keysToRemove = new List<RelationshipAnchor>();

            foreach (KeyValuePair<RelationshipAnchor,PathManagerItemInfo> anchorInfo in this.dicAnchors)
            {
                if (anchorInfo.Value.PathManagerItem == item)
                {
                    keysToRemove.Add(anchorInfo.Key);
                }
            }

            // Removes each collected anchor in a separate pass.
            foreach (RelationshipAnchor removeKey in keysToRemove)
            {
                this.dicAnchors.Remove(removeKey);
            }
        }

        /// <summary>
        /// Moves the item's entry in dicProjectEntities from the old entity object to the new one
        /// and keeps the same item info.
        /// </summary>
        void RenewProjectEntityDictionaryEntry(PathManagerItem item, ProjectEntity entity)
        {
            ProjectEntity oldEntity = null;
            PathManagerItemInfo itemInfo = null;


            // Scans the whole map by value, so the cost grows with the number of entities; if
            // several keys point at the item, the last one found is kept.
            foreach (var kvp in dicProjectEntities)
            {
                if (kvp.Value.PathManagerItem == item)
                {
                    oldEntity = kvp.Key;
                    itemInfo = kvp.Value;
                }
            }


            // Items with no entity entry are left unchanged.
            if (oldEntity != null)
            {
                // Removing before assigning also works when the old and new entity are the same
                // key.
                dicProjectEntities.Remove(oldEntity);
                dicProjectEntities[entity] = itemInfo;
            }
        }


        /// <summary>
        /// returns a new IList<PathManagerItemInfo> with the root and all children of the root for <paramref name="project"/>
        ///     and all milestones for <paramref name="project"/>.
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public IList<PathManagerItemInfo> ItemsInfoForProject(Project project)
        {
            // RootFor returns null for an unloaded project, and AllChildrenFor then throws
            // NullReferenceException.
            List<PathManagerItemInfo> ret = new List<PathManagerItemInfo>();

            // Root and descendants come first, then the milestones, matching the order in which
            // AddProject hands them to PathManager.
            ret.AddRange(AllChildrenFor(RootFor(project)));
            ret.AddRange(MilestonesFor(RootFor(project)));

            return ret;
        }

        /// <summary>
        /// returns a new IList<PathManagerItemInfo> with <paramref name="itemInfo"/> and all its children.
        /// AnchorContainers return only themselves.
        /// </summary>
        /// <param name="itemInfo"></param>
        /// <returns></returns>
        public IList<PathManagerItemInfo> AllChildrenFor(PathManagerItemInfo itemInfo)
        {
            // Builds a preorder list; for example, root S with children T1 and S2, where S2 holds
            // T3, gives S, T1, S2, T3.
            List<PathManagerItemInfo> ret = new List<PathManagerItemInfo>();

            ret.Add(itemInfo);

            // Tasks and milestones stop the recursion, so only the item itself is returned.
            if (itemInfo.PathManagerItem.AnchorCount != 0)
            {
                return ret;
            }

            // Unregistered child entities come back as null, and the recursion then throws
            // NullReferenceException.
            foreach (ProjectEntity entity in itemInfo.PathManagerItem.ProjectEntity.Children)
            {
                ret.AddRange(AllChildrenFor(ItemInfoFromProjectEntity(entity)));
            }

            return ret;
        }


        /// <summary>
        /// returns a new IList<PathManagerItemInfo> with all ItemsInfo in this library
        /// which can be removed (in one call) from PathManager.
        /// </summary>
        public override IList<PathManagerItemInfo> ItemsInfo
        {
            get
            {
                // Copies every registered item info, including roots and milestones, in the order
                // the dictionary enumerates them.
                List<PathManagerItemInfo> ret = new List<PathManagerItemInfo>();

                // The returned list is a copy, so callers may change the library while using it.
                foreach (KeyValuePair<PathManagerItem, PathManagerItemInfo> kvp in dicItemInfo)
                {
                    ret.Add(kvp.Value);
                }


                return ret;
            }
        }

        /// <summary>
        /// Returns null rather than throwing for an item this library does not own.
        /// </summary>
        public override PathManagerItemInfo ItemInfo(PathManagerItem pathManagerItem)
        {
            PathManagerItemInfo infoRet;
            if (this.dicItemInfo.TryGetValue(pathManagerItem, out infoRet))
            {
                return infoRet;
            }

            return null;
        }

        /// <summary>
        /// Finds the item info by scanning items and comparing each item's entity with ==, unlike
        /// the keyed lookup below; the first match wins.
        /// </summary>
        public PathManagerItemInfo ItemInfoFromProjectEntityDEBUG(ProjectEntity entity)
        {
            foreach (KeyValuePair<PathManagerItem, PathManagerItemInfo> kvp in dicItemInfo)
            {
                if (kvp.Key.ProjectEntity == entity)
                {
                    return kvp.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// A keyed lookup that returns null for unknown entities; after RenewProject only the
        /// renewed entity objects are keys.
        /// </summary>
        public override PathManagerItemInfo ItemInfoFromProjectEntity(ProjectEntity entity)
        {
            PathManagerItemInfo infoRet;
            if (this.dicProjectEntities.TryGetValue(entity, out infoRet))
            {
                return infoRet;
            }

            return null;
        }


        /// <summary>
        /// Runs the Guid scan twice when the item exists.
        /// </summary>
        public PathManagerItem ItemFromGuid(Guid itemGuid)
        {
            if (this.ItemInfoFromGuid(itemGuid) != null)
            {
                return this.ItemInfoFromGuid(itemGuid).PathManagerItem;
            }

            return null;
        }

        /// <summary>
        /// Compares each item's Guid in a linear scan over all items, and returns null when nothing
        /// matches.
        /// </summary>
        public override PathManagerItemInfo ItemInfoFromGuid(Guid itemGuid)
        {
            foreach (KeyValuePair<PathManagerItem, PathManagerItemInfo> kvp in dicItemInfo)
            {
                if (kvp.Key.Guid == itemGuid)
                {
                    return kvp.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves a milestone or step marker to its item info, and returns null for anchors not
        /// registered.
        /// </summary>
        public override PathManagerItemInfo ItemInfoFromAnchor(RelationshipAnchor anchor)
        {
            PathManagerItemInfo infoRet;
            if (this.dicAnchors.TryGetValue(anchor, out infoRet))
            {
                return infoRet;
            }

            return null;
        }

        /// <summary>
        /// Only projects whose Id has no stored schema use the new palette, and iColor is not
        /// reset, so indexing continues from where it was.
        /// </summary>
        public void SetProjectColors(PathManagerProjectColorSchema[] colorsInit)
        {
            this.colors = colorsInit;
        }

        /// <summary>
        /// The modulo wraps the counter around the palette; an empty palette throws
        /// DivideByZeroException.
        /// </summary>
        private PathManagerProjectColorSchema Colors(int iIndex)
        {
            // For example, iColor 13 with twelve schemas picks index 1.
            return colors[iIndex % colors.Length];
        }

        /// <summary>
        /// Checks for a loaded root with this Id by a linear scan.
        /// </summary>
        internal bool ContainsProject(Guid id)
        {
            return this.RootFor(id) != null;
        }

        /// <summary>
        /// Writes a header with the current date and time, then the project's tree starting at one
        /// space of indent.
        /// </summary>
        internal void DumpProject(System.IO.StreamWriter writer, Guid guid, string strTitle)
        {
            writer.WriteLine(strTitle + ": " + DateTime.Now.ToShortDateString() + ", " + DateTime.Now.ToShortTimeString());
            writer.Flush();

            // An Id with no loaded root passes null roots, and the recursion throws
            // NullReferenceException.
            DumpProject(writer, this.RootFor(guid), this.RootFor(guid), 1);
        }

        /// <summary>
        /// Writes T: for items with anchors and S: for summaries, each with its Guid and name, and
        /// lists the milestones attached to that item right after it.
        /// </summary>
        private void DumpProject(System.IO.TextWriter writer, PathManagerItemInfo root, PathManagerItemInfo itemInfo, int iTabs)
        {
            // Items with anchors end the recursion, so only their milestones are written under
            // them.
            if (itemInfo.PathManagerItem.AnchorCount > 0)
            {
                writer.WriteLine(Spaces(iTabs) + "T:" + itemInfo.PathManagerItem.Guid + ", " + itemInfo.PathManagerItem.Name);
                writer.Flush();

                // Scans all of the root's milestones for each item, so the output cost is items
                // times milestones.
                foreach (PathManagerItemInfo info in MilestonesFor(root))
                {
                    if (dicMilestoneParents[info] == itemInfo)
                    {
                        writer.WriteLine(Spaces(iTabs) + "M:" + info.PathManagerItem.Guid + ", " + info.PathManagerItem.Name);
                        writer.Flush();
                    }
                }
            }
            else
            {
                // The summary line is flushed by the next flush, or not until a later write if no
                // milestone follows.
                writer.WriteLine(Spaces(iTabs) + "S:" + itemInfo.PathManagerItem.Guid + ", " + itemInfo.PathManagerItem.Name);

                foreach (PathManagerItemInfo info in MilestonesFor(root))
                {
                    if (dicMilestoneParents[info] == itemInfo)
                    {
                        writer.WriteLine(Spaces(iTabs) + "M:" + info.PathManagerItem.Guid + ", " + info.PathManagerItem.Name);
                        writer.Flush();
                    }
                }

                // Children are indented one space deeper than their parent.
                foreach (PathManagerItemInfo info in ChildrenFor(itemInfo))
                {
                    DumpProject(writer, root,  info, iTabs + 1);
                }
            }
        }

        /// <summary>
        /// Builds a string of n spaces by repeated concatenation, and gives an empty string when n
        /// is zero or negative.
        /// </summary>
        private string Spaces(int n)
        {
            string strRet = string.Empty;

            // For example, n = 3 gives three spaces.
            for (int i = 0; i < n; ++i)
            {
                strRet = strRet + " ";
            }

            return strRet;
        }
    }
}
