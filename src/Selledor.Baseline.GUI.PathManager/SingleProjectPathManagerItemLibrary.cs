/*
 * Builds and keeps the path manager's view of one project. LoadProject walks the project's summary
 * tree from its root and wraps each entity as a summary item (if it has children) or a task item.
 * Each wrapper is recorded in lookups keyed by item, by project entity and by relationship anchor
 * (task step markers and milestones). Milestones are added after the tree, because each one looks
 * up its parent entity's info. Later milestone additions and removals keep the path manager, the
 * lookups and the milestone list in step. Colour schemas per item kind can be replaced and
 * reapplied.
 */
using System;
using System.Collections.Generic;

using System.Drawing;

using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
  public class SingleProjectPathManagerItemLibrary : PathManagerItemLibrary
  {
    // PathManager
    private PathManager pathManager;

    // Special Items
    private PathManagerItemInfo root;
    /// <summary>
    /// Only stored and returned, through SetRiskTarget and RiskTarget.
    /// </summary>
    private PathManagerItem itemRiskTarget;

    // RiskTargetIcon
    private Image imgRiskTargetIcon;

    // Project
    private ProjectSchema projectSchema;

    // Lookup Lists
    private Dictionary<PathManagerItem, PathManagerItemInfo> dicItemInfo;
    /// <summary>
    /// Step markers of leaf tasks map to their task's info, and each milestone maps to its own
    /// info.
    /// </summary>
    private Dictionary<RelationshipAnchor, PathManagerItemInfo> dicAnchors;
    private Dictionary<ProjectEntity, PathManagerItemInfo> dicProjectEntities;

    // milestones
    private List<PathManagerItemInfo> milestones;
    /// <summary>
    /// Milestone info maps to the info of the milestone's parent entity, captured at insert time;
    /// it holds null if that parent was not in the entity lookup.
    /// </summary>
    private Dictionary<PathManagerItemInfo, PathManagerItemInfo> dicMilestoneParents;

    // Colors
    private PathManagerItemColorSchema colorsTask = new PathManagerItemColorSchema(new Color[] { Color.Blue, Color.LightBlue });
    private PathManagerItemColorSchema colorsMilestone = new PathManagerItemColorSchema(new Color[] { Color.Black, Color.Gray });
    /// <summary>
    /// Defaults until SetColors replaces them.
    /// </summary>
    private PathManagerItemColorSchema colorsSummary = new PathManagerItemColorSchema(new Color[] { Color.Black, Color.Gray });

    public SingleProjectPathManagerItemLibrary()
      : base()
    {
      this.dicItemInfo = new Dictionary<PathManagerItem, PathManagerItemInfo>();
      this.dicAnchors = new Dictionary<RelationshipAnchor, PathManagerItemInfo>();
      this.dicProjectEntities = new Dictionary<ProjectEntity, PathManagerItemInfo>();
      this.milestones = new List<PathManagerItemInfo>();
      this.dicMilestoneParents = new Dictionary<PathManagerItemInfo, PathManagerItemInfo>();
    }
    public PathManager PathManager
    {
      get { return this.pathManager; }
    }

    public Project Project
    {
      get { return this.ProjectSchema.Project; }
    }
    public ProjectSchema ProjectSchema
    {
      get { return this.projectSchema; }
    }

    /// <summary>
    /// Builds a new list on each call, so a caller can change it without touching the lookups; the
    /// order follows dictionary enumeration.
    /// </summary>
    public override IList<PathManagerItemInfo> ItemsInfo
    {
      get
      {
        List<PathManagerItemInfo> retval = new List<PathManagerItemInfo>();

        foreach (KeyValuePair<PathManagerItem, PathManagerItemInfo> keyvalue in this.dicItemInfo)
          retval.Add(keyvalue.Value);

        return retval;
      }
    }

    public PathManagerItemInfo Root
    {
      get { return this.root; }
    }
    /// <summary>
    /// An item with one or more anchors gets an empty list before its entity's children are read.
    /// Otherwise each child goes through the entity lookup, so a child that was never loaded gives
    /// a null entry.
    /// </summary>
    public IList<PathManagerItemInfo> ChildrenFor(PathManagerItemInfo itemInfo)
    {
      List<PathManagerItemInfo> retval = new List<PathManagerItemInfo>();
      if (itemInfo.PathManagerItem.AnchorCount != 0)
        return retval;

      foreach (ProjectEntity child in itemInfo.PathManagerItem.ProjectEntity.Children)
        retval.Add(this.ItemInfoFromProjectEntity(child));

      return retval;
    }

    /// <summary>
    /// A read-only wrapper over the live list, so later inserts and removals show through it.
    /// </summary>
    public IList<PathManagerItemInfo> Milestones
    {
      get { return this.milestones.AsReadOnly(); }
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for info that is not a loaded milestone.
    /// </summary>
    public PathManagerItemInfo MilestoneParent(PathManagerItemInfo milestoneItemInfo)
    {
      return this.dicMilestoneParents[milestoneItemInfo];
    }

    /// <summary>
    /// The schema must be set first because Project reads through it. The tree must be loaded
    /// before milestones, since InsertMilestone resolves each milestone's parent from the entity
    /// lookup.
    /// </summary>
    public void LoadProject(PathManager pathManager, ProjectSchema projectSchemaInit)
    {
      this.pathManager = pathManager;
      this.projectSchema = projectSchemaInit;
      // Lookups, the milestone list and milestone parents are rebuilt on each load.
      this.dicItemInfo = new Dictionary<PathManagerItem, PathManagerItemInfo>();
      this.dicAnchors = new Dictionary<RelationshipAnchor, PathManagerItemInfo>();
      this.dicProjectEntities = new Dictionary<ProjectEntity, PathManagerItemInfo>();
      this.milestones = new List<PathManagerItemInfo>();
      this.dicMilestoneParents = new Dictionary<PathManagerItemInfo, PathManagerItemInfo>();

      // The root is always a SummaryItem and gets no colours here; RefreshAllColors later picks
      // summary or task colours by its child count.
      this.root = new PathManagerItemInfo(this.PathManager, new SummaryItem(this.Project.WbsSummaryRoot));
      this.dicItemInfo[this.root.PathManagerItem] = this.root;
      this.dicProjectEntities[this.Project.WbsSummaryRoot] = this.root;
      foreach (ProjectEntity child in this.Project.WbsSummaryRoot.Children)
        this.InsertProjectEntity(this.root, child);

      foreach (Milestone milestone in this.Project.Milestones)
        this.InsertMilestone(milestone);
    }

    /// <summary>
    /// Does not tell the path manager; AddMilestone does that. Inserting the same milestone twice
    /// replaces its anchor entry but appends a second entry to the milestone list.
    /// </summary>
    public MilestoneItem InsertMilestone(Milestone milestone)
    {
      MilestoneItem miNew = new MilestoneItem(milestone);
      PathManagerItemInfo miParent = this.ItemInfoFromProjectEntity(milestone.Parent);

      PathManagerItemInfo itemInfo = new PathManagerItemInfo(this.PathManager, miNew);

      this.dicItemInfo[miNew] = itemInfo;
      this.dicAnchors[milestone] = itemInfo;
      this.dicMilestoneParents[itemInfo] = miParent;

      this.milestones.Add(itemInfo);

      this.colorsMilestone.AssignColorsTo(miNew);

      return miNew;
    }

    /// <summary>
    /// Recurses depth first. An entity with children is cast to Summary and one without is cast to
    /// Task, so a type that does not match throws InvalidCastException. Colours are assigned before
    /// the info is created.
    /// </summary>
    private void InsertProjectEntity(PathManagerItemInfo parentItemInfo, ProjectEntity entity)
    {
      PathManagerItem newItem;
      if (entity.Children.Count > 0)
      {
        newItem = new SummaryItem((Summary)entity);
      }
      else
      {
        newItem = new TaskItem((Task)entity);
      }

      this.RefreshColors(newItem);

      PathManagerItemInfo newItemInfo = new PathManagerItemInfo(this.PathManager, newItem);

      this.dicItemInfo[newItem] = newItemInfo;
      this.dicProjectEntities[entity] = newItemInfo;

      // Only leaf tasks register step markers as anchors.
      if (entity.Children.Count == 0)
      {
        foreach (StepMarker stepMarker in ((Task)entity).StepMarkers)
        {
          this.dicAnchors[stepMarker] = newItemInfo;
        }
      }

      foreach (ProjectEntity child in entity.Children)
        this.InsertProjectEntity(newItemInfo, child);
    }

    /// <summary>
    /// Returns null on a miss instead of throwing; the entity and anchor lookups below do the same.
    /// </summary>
    public override PathManagerItemInfo ItemInfo(PathManagerItem pathManagerItem)
    {
      PathManagerItemInfo itemInfo;
      if (this.dicItemInfo.TryGetValue(pathManagerItem, out itemInfo))
        return itemInfo;

      return null;
    }

    public override PathManagerItemInfo ItemInfoFromProjectEntity(ProjectEntity entity)
    {
      PathManagerItemInfo itemInfo;
      if (this.dicProjectEntities.TryGetValue(entity, out itemInfo))
        return itemInfo;

      return null;
    }

    /// <summary>
    /// A linear scan over all items that returns the first Guid match in enumeration order.
    /// </summary>
    public override PathManagerItemInfo ItemInfoFromGuid(Guid itemGuid)
    {
      foreach (KeyValuePair<PathManagerItem, PathManagerItemInfo> keyvalue in this.dicItemInfo)
      {
        if (keyvalue.Key.Guid == itemGuid)
          return keyvalue.Value;
      }
      return null;
    }

    public override PathManagerItemInfo ItemInfoFromAnchor(RelationshipAnchor anchor)
    {
      PathManagerItemInfo itemInfo;
      if (this.dicAnchors.TryGetValue(anchor, out itemInfo))
        return itemInfo;

      return null;
    }

    public void SetRiskTarget(PathManagerItem itemRiskTarget, Image imgRiskTargetIcon)
    {
      this.itemRiskTarget = itemRiskTarget;
      this.imgRiskTargetIcon = imgRiskTargetIcon;
    }

    public PathManagerItem RiskTarget
    {
      get { return this.itemRiskTarget; }
    }

    public Image RiskTargetIcon
    {
      get { return this.imgRiskTargetIcon; }
    }

    public void RefreshAllColors()
    {
      this.RefreshColors(this.ItemsInfo);
    }

    public void RefreshColors(IList<PathManagerItemInfo> itemsInfo)
    {
      foreach (PathManagerItemInfo itemInfo in itemsInfo)
        this.RefreshColors(itemInfo.PathManagerItem);
    }
    /// <summary>
    /// An item with no project entity gets milestone colours. Otherwise the entity's current child
    /// count decides, so a task that has gained children since load gets summary colours while
    /// remaining a TaskItem.
    /// </summary>
    public void RefreshColors(PathManagerItem item)
    {
      if (item.ProjectEntity != null)
      {
        if (item.ProjectEntity.Children.Count > 0)
          this.colorsSummary.AssignColorsTo(item);
        else
          this.colorsTask.AssignColorsTo(item);
      }
      else
        this.colorsMilestone.AssignColorsTo(item);
    }

    /// <summary>
    /// The path manager is told first, then the lookups are cleared. The anchor key is taken as
    /// Anchors[0], which throws if the item has no anchors.
    /// </summary>
    public void RemoveMilestone(PathManagerItemInfo milestoneItemInfo)
    {
      this.pathManager.RemovePathManagerItemInfo(milestoneItemInfo);

      this.dicItemInfo.Remove(milestoneItemInfo.PathManagerItem);
      this.dicAnchors.Remove(milestoneItemInfo.PathManagerItem.Anchors[0]);
      this.milestones.Remove(milestoneItemInfo);
      this.dicMilestoneParents.Remove(milestoneItemInfo);
    }

    /// <summary>
    /// The new info is fetched back by anchor, since InsertMilestone keys it under the milestone
    /// itself.
    /// </summary>
    internal void AddMilestone(Milestone milestone)
    {
      this.InsertMilestone(milestone);
      this.PathManager.AddNewlyCreatedPathManagerItemInfo(this.ItemInfoFromAnchor(milestone));
    }

    /// <summary>
    /// Items keep their current colours until RefreshColors or RefreshAllColors runs.
    /// </summary>
    public void SetColors(PathManagerItemColorSchema colorsTask, PathManagerItemColorSchema colorsMilestone, PathManagerItemColorSchema colorsSummary)
    {
      this.colorsTask = colorsTask;
      this.colorsMilestone = colorsMilestone;
      this.colorsSummary = colorsSummary;
    }

    /// <summary>
    /// Each colour property exposes the Default array of its current schema.
    /// </summary>
    public Color[] ColorsTask
    {
      get { return this.colorsTask.Default; }
    }
    public Color[] ColorsSummary
    {
      get { return this.colorsSummary.Default; }
    }
    public Color[] ColorsMilestone
    {
      get { return this.colorsMilestone.Default; }
    }
  }
}
