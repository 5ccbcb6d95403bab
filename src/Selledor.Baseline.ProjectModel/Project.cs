/*
 * Models a project as two trees of entities (a work breakdown tree of tasks and a benefit
 * breakdown tree of benefits), together with milestones, three kinds of relationships between
 * anchors, and external-risk associations. The constructor builds both roots, each with one
 * starting leaf, and points the inherited project reference at the instance itself, which the
 * navigator-based methods depend on. Association queries search the simple, conditional and
 * probabilistic relationship collections in a fixed order. Entity lookups walk the trees and throw
 * EntityNotInProjectException when nothing matches. The external-risk methods check for conflicts
 * across the pool, the project and its trees before adding associations, and they remove
 * associations before removing risks. The Update methods recompute the project start and the
 * planned finish dates from the current contents of both trees and the milestones.
 */
using System;
using System.Collections.Generic;
using Selledor.Utils.Time;
using SelleDor.Baseline.Security.Common;
using Selledor.Utils;
using Selledor.Baseline.Tracking.Common;
using System.Linq;
using Selledor.Utils.Graph;

namespace Selledor.Baseline.ProjectModel
{
	/** 
 * This is the entity that represents the project. It encapsulates a
 * work breakdown structure and a benefit breakdown structure.
 * */
	public class Project : MultipleEntity
	{
		/// Root item in the work breakdown structure.
		private Summary wbsSummaryRoot;
		/// Root item in the benefits breakdown structure.
		private Summary bbsSummaryRoot;
		/// List of all markers defined in the project.
		private ICollection<ProjectStepMarker> markers;
		/// List of all milestones defined in the project.
		private ICollection<Milestone> milestones;
		/// List of relationships defined in the project.
		private ICollection<SimpleRelationship> relationships;
		/// list of probabilisticRelationships defined in the project.
		private ICollection<ProbabilisticRelationship> probabilisticRelationships;
		/// List of conditional relationships defined in the project.
		private ICollection<ConditionalRelationship> conditionalRelationships;
		/// Calendar used for this project.
		private CalendarProxy calendarProxy;
		/// controller that encapsulates operations on this entity.
		private ProjectController projectController;
		/// scheduled finish date for the entire project.
		private DateTime plannedFinish;
		/// scheduled finish date for the entire work breakdown structure.
		private DateTime wbsPlannedFinish;
		/// scheduled finish date for the entire benefit breakdown structure.
		private DateTime bbsPlannedFinish;
		/// list of associations between external risks
		private List<ISet<ExternalRiskAssociation>> correlatedExternalRisks;
		
		/// <summary>
		/// Each set in the list is one group of correlated external-risk associations.
		/// CreateExternalRiskCorrelation only adds a group that shares no member with an existing
		/// group, so groups added through it are disjoint.
		/// </summary>
		public List<ISet<ExternalRiskAssociation>> CorrelatedExternalRisks {
			get { return correlatedExternalRisks; }
		}
		public DateTime BbsPlannedFinish
		{
			get { return bbsPlannedFinish; }
			// Stored after conversion through Timestamp.ToUTC, so the getter returns the converted
			// value rather than the value passed in. The same holds for WbsPlannedFinish and
			// PlannedFinish.
			set { bbsPlannedFinish = Timestamp.ToUTC(value); }
		}
		public DateTime WbsPlannedFinish
		{
			get { return wbsPlannedFinish; }
			set { wbsPlannedFinish = Timestamp.ToUTC(value); }
		}
		public DateTime PlannedFinish
		{
			get { return plannedFinish; }
			set { plannedFinish = Timestamp.ToUTC(value); }
		}
		
		public CalendarProxy CalendarProxy
		{
			get { return calendarProxy; }
			set { calendarProxy = value; }
		}
		/// <summary>
		/// The getter returns the proxy itself as a WorkingCalendar. The setter swaps only the
		/// calendar inside the existing proxy, so anything given that proxy, such as the start time
		/// point built in the constructor, keeps using it. Assigning CalendarProxy instead replaces
		/// the proxy object.
		/// </summary>
		public WorkingCalendar Calendar
		{
			get { return calendarProxy; }
			set { calendarProxy.ProxiedCalendar = value; }
		}
		
		public Summary WbsSummaryRoot
		{
			get {
				return wbsSummaryRoot;
			}
			set {
				wbsSummaryRoot = value;
			}
		}
		
		public Summary BbsSummaryRoot
		{
			get {
				return bbsSummaryRoot;
			}
			set {
				bbsSummaryRoot = value;
			}
		}
		
		public ICollection<ProjectStepMarker> Markers
		{
			get { return markers; }
			set { markers = value; }
		}
		
		public ICollection<Milestone> Milestones
		{
			get { return milestones; }
			set { milestones = value; }
		}
		
		public ICollection<SimpleRelationship> Relationships
		{
			get { return relationships; }
			set { relationships = value; }
		}

		public ICollection<ProbabilisticRelationship> ProbabilisticRelationships {
			get { return probabilisticRelationships;}
			set { probabilisticRelationships = value;}
		}

		public ICollection<ConditionalRelationship> ConditionalRelationships {
			get { return conditionalRelationships; }
			set { conditionalRelationships = value; }
		}
		
		public override EntityType Type {
			get { return EntityType.Project; }
		}
		
		/// <summary>
		/// Uses a new IntervalBasedWorkingCalendar when no calendar is supplied.
		/// </summary>
		public Project() : this(new IntervalBasedWorkingCalendar())
		{
		}

		/// <summary>
		/// Receives a fresh Guid every time a Project is constructed.
		/// </summary>
		public Guid MagicNumber = Guid.NewGuid();
		
		/// <summary>
		/// The collections are created before anything else so that lookups work on a new project.
		/// The start is a static time point at the current local time, expressed through the
		/// calendar proxy.
		/// </summary>
		public Project(WorkingCalendar calendar)
		{
			this.markers = new LinkedList<ProjectStepMarker>();
			this.milestones = new LinkedList<Milestone>();
			this.relationships = new LinkedList<SimpleRelationship>();
			this.probabilisticRelationships = new LinkedList<ProbabilisticRelationship>();
			this.conditionalRelationships = new LinkedList<ConditionalRelationship>();
			this.correlatedExternalRisks = new List<ISet<ExternalRiskAssociation>>();
			this.calendarProxy = new CalendarProxy(calendar);
			this.start = new StaticTimePoint(DateTime.Now, calendarProxy);
			
			// Each root summary gets its Project set before any child is attached, so children can
			// reach the project through their parent.
			bbsSummaryRoot = new Summary();
			bbsSummaryRoot.Project = this;
			wbsSummaryRoot = new Summary();
			wbsSummaryRoot.Project = this;
			
			
			// Every new project starts with exactly one task under the WBS root and one benefit
			// under the BBS root. Both start at offset 0 from the project start.
			Task initialTask = new Task();
			initialTask.ParentSummary = wbsSummaryRoot;
			initialTask.Project = this;
			initialTask.Start = start.NewTimePoint(0);
			
			Benefit bene = new Benefit();
			bene.ParentSummary = bbsSummaryRoot;
			bene.Project = this;
			bene.Start = start.NewTimePoint(0);
			
			bbsSummaryRoot.Children.Add(bene);
			wbsSummaryRoot.Children.Add(initialTask);
			
			// The inherited project field must refer to this instance, because GetTasks,
			// GetEntities and CreateSummary go through it.
			this.project = this;
		}

		/// <summary>
		/// Tries every pair of anchors, with source anchors in the outer loop and target anchors in
		/// the inner loop, and returns the first association found. If either container has no
		/// anchors, the result is null.
		/// </summary>
		public Association AssociationFor(IAnchorContainer sourceAnchorContainer, IAnchorContainer targetAnchorContainer)
		{
			foreach (RelationshipAnchor sourceAnchor in sourceAnchorContainer.GetAnchors()) {
				foreach (RelationshipAnchor targetAnchor in targetAnchorContainer.GetAnchors()) {
					Association assoc = AssociationFor(sourceAnchor, targetAnchor);
					if (assoc != null) {
						return assoc;
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Searches simple, then conditional, then probabilistic associations leaving sourceAnchor,
		/// and returns the first whose Anchor is targetAnchor (compared with ==). If none match,
		/// the result is null.
		/// </summary>
		public Association AssociationFor(RelationshipAnchor sourceAnchor, RelationshipAnchor targetAnchor)
		{
			IList<Association> targets = SimpleAssociationsFrom(sourceAnchor);
			
			foreach (Association target in targets) {
				if (target.Anchor == targetAnchor) {
					return target;
				}
			}

			targets = ConditionalAssociationsFrom(sourceAnchor);
			foreach (Association target in targets) {
				if (target.Anchor == targetAnchor) {
					return target;
				}
			}

			targets = ProbabilisticAssociationsFrom(sourceAnchor);
			foreach (Association target in targets) {
				if (target.Anchor == targetAnchor) {
					return target;
				}
			}
			
			return null;
		}
		/// <summary>
		/// Both ids are resolved through FindAnchorContainer, so each must name a task or a
		/// milestone. Otherwise that method throws before any search is done.
		/// </summary>
		public Association AssociationFor(Guid from, Guid to)
		{
			IAnchorContainer sourceContainer = FindAnchorContainer(from);
			IAnchorContainer targetContainer = FindAnchorContainer(to);
			return AssociationFor(sourceContainer, targetContainer);
		}
		/// <summary>
		/// A failed tree lookup is swallowed so the id can still be tried as a milestone. A found
		/// entity that is not a Task throws IncorrectEntityTypeException. A null entity falls
		/// through to FindMilestone, which throws EntityNotInProjectException if no milestone
		/// matches.
		/// </summary>
		public IAnchorContainer FindAnchorContainer(Guid id)
		{
			MetaEntity entity = null;
			try {
				entity = FindEntity(id);
			} catch (EntityNotInProjectException) {}
			
			if (entity != null && !(entity is Task)) {
				throw new IncorrectEntityTypeException(string.Format("Te entity {0}({1}) can't be part of a relationship", entity.Name, entity.Id));
			}
			
			if (entity == null) {
				return FindMilestone(id);
			}
			
			return entity as IAnchorContainer;
		}
		
		/// <summary>
		/// Concatenates the outgoing associations of every anchor in the container, in anchor
		/// order, without removing duplicates.
		/// </summary>
		public IList<Association> AssociationsFrom(IAnchorContainer sourceAnchorContainer)
		{
			List<Association> associations = new List<Association>();
			foreach (RelationshipAnchor sourceAnchor in sourceAnchorContainer.GetAnchors()) {
				associations.AddRange(AssociationsFrom(sourceAnchor));
			}
			return associations;
		}
		
		public IList<Association> AssociationsTo(IAnchorContainer targetAnchorContainer)
		{
			List<Association> associations = new List<Association>();
			foreach (RelationshipAnchor targetAnchor in targetAnchorContainer.GetAnchors()) {
				associations.AddRange(AssociationsTo(targetAnchor));
			}
			return associations;
		}
		
		/// <summary>
		/// The result is always a new list holding simple, then conditional, then probabilistic
		/// associations, so callers may modify it.
		/// </summary>
		public IList<Association> AssociationsFrom(RelationshipAnchor sourceAnchor)
		{
			List<Association> associations = new List<Association>();
			
			associations.AddRange(SimpleAssociationsFrom(sourceAnchor));
			associations.AddRange(ConditionalAssociationsFrom(sourceAnchor));
			associations.AddRange(ProbabilisticAssociationsFrom(sourceAnchor));

			return associations;
		}
		
		public IList<Association> AssociationsTo(RelationshipAnchor targetAnchor)
		{
			List<Association> associations = new List<Association>();
			
			associations.AddRange(SimpleAssociationsTo(targetAnchor));
			associations.AddRange(ConditionalAssociationsTo(targetAnchor));
			associations.AddRange(ProbabilisticAssociationsTo(targetAnchor));

			return associations;
		}
		
		/// <summary>
		/// A simple relationship contributes only its first association, To[0]. For every
		/// relationship whose From is sourceAnchor, that association is added in collection order.
		/// </summary>
		public IList<Association> SimpleAssociationsFrom(RelationshipAnchor sourceAnchor)
		{
			List<Association> targetAnchors = new List<Association>();
			foreach (SimpleRelationship rel in Relationships) {
				if (sourceAnchor == rel.From) {
					targetAnchors.Add(rel.To[0]);
				}
			}
			return targetAnchors;
		}
		
		/// <summary>
		/// Matches on the anchor of To[0] but adds the association itself, not the source anchor.
		/// Use RelationshipAnchorsTo to get the sources.
		/// </summary>
		public IList<Association> SimpleAssociationsTo(RelationshipAnchor targetAnchor)
		{
			List<Association> sourceAssociations = new List<Association>();
			foreach (SimpleRelationship rel in Relationships) {
				if (targetAnchor == rel.To[0].Anchor) {
					sourceAssociations.Add(rel.To[0]);
				}
			}
			return sourceAssociations;
		}
		
		/// <summary>
		/// Only the first conditional relationship whose From is sourceAnchor is used. Its To list
		/// is returned as is; with no match, a new empty list is returned.
		/// </summary>
		public IList<Association> ConditionalAssociationsFrom(RelationshipAnchor sourceAnchor)
		{
			ConditionalRelationship rel = ConditionalRelationshipFrom(sourceAnchor);
			if (rel != null) {
				return rel.To;
			}
			return new List<Association>();
		}
		
		/// <summary>
		/// Unlike the From variant, this scans every conditional relationship and every association
		/// in each, collecting all whose Anchor is targetAnchor.
		/// </summary>
		public IList<Association> ConditionalAssociationsTo(RelationshipAnchor targetAnchor)
		{
			List<Association> sourceAssociations = new List<Association>();
			foreach (ConditionalRelationship rel in ConditionalRelationships)
			{
				foreach (ConditionalAssociation assoc in rel.To) {
					if (assoc.Anchor == targetAnchor) {
						sourceAssociations.Add(assoc);
					}
				}
			}
			return sourceAssociations;
		}
		
		/// <summary>
		/// Same shape as ConditionalAssociationsFrom: the first matching probabilistic relationship
		/// supplies its To list, and no match gives an empty list.
		/// </summary>
		public IList<Association> ProbabilisticAssociationsFrom(RelationshipAnchor sourceAnchor)
		{
			ProbabilisticRelationship rel = ProbabilisticRelationshipFrom(sourceAnchor);
			if (rel != null) {
				return rel.To;
			}
			return new List<Association>();
		}
		
		public IList<Association> ProbabilisticAssociationsTo(RelationshipAnchor targetAnchor)
		{
			List<Association> sourceAssociations = new List<Association>();
			foreach (ProbabilisticRelationship rel in ProbabilisticRelationships)
			{
				foreach (ProbabilisticAssociation assoc in rel.To) {
					if (assoc.Anchor == targetAnchor) {
						sourceAssociations.Add(assoc);
					}
				}
			}
			return sourceAssociations;
		}

		/// <summary>
		/// Looks only at simple relationships and returns their ToAnchor values. Conditional and
		/// probabilistic targets are not included.
		/// </summary>
		public IList<RelationshipAnchor> RelationshipAnchorsFrom(RelationshipAnchor sourceAnchor)
		{
			List<RelationshipAnchor> targetAnchors = new List<RelationshipAnchor>();
			foreach (SimpleRelationship rel in Relationships) {
				if (sourceAnchor == rel.From) {
					targetAnchors.Add(rel.ToAnchor);
				}
			}
			return targetAnchors;
		}
		
		/// <summary>
		/// The reverse of RelationshipAnchorsFrom: for each simple relationship ending at
		/// targetAnchor, its From anchor is collected.
		/// </summary>
		public IList<RelationshipAnchor> RelationshipAnchorsTo(RelationshipAnchor targetAnchor)
		{
			List<RelationshipAnchor> sourceAssociations = new List<RelationshipAnchor>();
			foreach (SimpleRelationship rel in Relationships) {
				if (targetAnchor == rel.ToAnchor) {
					sourceAssociations.Add(rel.From);
				}
			}
			return sourceAssociations;
		}
		
		public ConditionalRelationship ConditionalRelationshipFrom(RelationshipAnchor sourceAnchor)
		{
			foreach (ConditionalRelationship rel in ConditionalRelationships) {
				if (sourceAnchor == rel.From) {
					return rel;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Checks the container's anchors in GetAnchors order and returns the relationship of the
		/// first anchor that has one.
		/// </summary>
		public ConditionalRelationship ConditionalRelationshipFrom(IAnchorContainer sourceAnchorContainer)
		{
			foreach (RelationshipAnchor anchor in sourceAnchorContainer.GetAnchors()) {
				ConditionalRelationship rel = ConditionalRelationshipFrom(anchor);
				if (rel != null) {
					return rel;
				}
			}
			return null;
		}

		
		public ProbabilisticRelationship ProbabilisticRelationshipFrom(RelationshipAnchor sourceAnchor)
		{
			foreach (ProbabilisticRelationship rel in ProbabilisticRelationships) {
				if (sourceAnchor == rel.From) {
					return rel;
				}
			}
			return null;
		}
		
		public ProbabilisticRelationship ProbabilisticRelationshipFrom(IAnchorContainer sourceAnchorContainer)
		{
			foreach (RelationshipAnchor anchor in sourceAnchorContainer.GetAnchors()) {
				ProbabilisticRelationship rel = ProbabilisticRelationshipFrom(anchor);
				if (rel != null) {
					return rel;
				}
			}
			return null;
		}

		/// <summary>
		/// Tasks are searched only in the WBS tree and benefits only in the BBS tree. Any other
		/// entity, such as a summary, is searched in the WBS tree first and then in the BBS tree.
		/// </summary>
		public bool Includes(ProjectEntity anEntity)
		{
			if (anEntity is Task) {
				return RecursivelyIncludes(wbsSummaryRoot, anEntity);
			}
			if (anEntity is Benefit) {
				return RecursivelyIncludes(bbsSummaryRoot, anEntity);
			}
			return  RecursivelyIncludes(wbsSummaryRoot, anEntity) ||
				RecursivelyIncludes(bbsSummaryRoot, anEntity);
		}

		/// <summary>
		/// Returns true at once when the summary is the entity itself. Leaf children are compared
		/// by reference. Any child that is not a LeafEntity is cast to Summary and searched
		/// recursively, stopping at the first hit.
		/// </summary>
		private bool RecursivelyIncludes(Summary aSummary, ProjectEntity anEntity)
		{
			if (aSummary != anEntity) {
			
				foreach (ProjectEntity entity in aSummary.Children) {
					if (entity is LeafEntity) {
						if (entity == anEntity) {
							return true;
						} else {
							continue;
						}
					}
					bool result = RecursivelyIncludes((Summary) entity, anEntity);
					if (result) {
						return true;
					}
				}
				return false;
			}
			return true; 
		}
		
		/// <summary>
		/// The CreateTask and CreateSummary overloads, RemoveTask and CreateSummaryAbove all
		/// delegate to projectController. The constructors here never assign that field, so it must
		/// be set before these are called.
		/// </summary>
		public Task CreateTask ()
		{
			return projectController.CreateTask();
		}
		public Task CreateTask (int anIndex)
		{
			return projectController.CreateTask(anIndex);
		}
		
		public Task CreateTask (Summary aSummary)
		{
			return projectController.CreateTask(aSummary);
		}
		public Task CreateTask (Summary aSummary, int anIndex)
		{
			return projectController.CreateTask(aSummary, anIndex);
		}
		
		public void RemoveTask (Task aTask)
		{
			projectController.RemoveTask(aTask);
		}
		
		/// <summary>
		/// Appends a summary as the last child of the WBS root. For example, a root with 2 children
		/// gives index 2.
		/// </summary>
		public Summary CreateSummary ()
		{
			return projectController.CreateSummary(wbsSummaryRoot, project.wbsSummaryRoot.Children.Count);
			
		}
		public Summary CreateSummary (Summary aSummary, int anIndex)
		{
			return projectController.CreateSummary(aSummary, anIndex);
		}
		public Summary CreateSummaryAbove (ProjectEntity anEntity)
		{
			return projectController.CreateSummaryAbove(anEntity);
		}

		/// <summary>
		/// If risk1 and risk2 are equal, the set holds one member and is stored as a one-member
		/// group.
		/// </summary>
		public void CreateExternalRiskCorrelation(ExternalRiskAssociation risk1, ExternalRiskAssociation risk2)
		{
			ISet<ExternalRiskAssociation> toCorrelate = new HashSet<ExternalRiskAssociation>();;
			toCorrelate.Add(risk1);
			toCorrelate.Add(risk2);
			CreateExternalRiskCorrelation (toCorrelate);
		}

		/// <summary>
		/// Throws if the new set shares any member with an existing group, using the set's
		/// equality. For example, with {A,B} stored, adding {B,C} throws and adding {C,D} succeeds.
		/// An empty set never conflicts and is appended.
		/// </summary>
		public void CreateExternalRiskCorrelation(ISet<ExternalRiskAssociation> externalRiskAssociations)
		{
			bool thereAreConflicts = correlatedExternalRisks.Exists( (ISet<ExternalRiskAssociation> extRisks) => {
				return extRisks.Intersect(externalRiskAssociations).Count() > 0; 
			});

			if (thereAreConflicts) {
				throw new ExternalRiskConflictException ("External risk correlation cannot be performed because there are conflicts with other external risks correlations");
			}

			correlatedExternalRisks.Add(externalRiskAssociations);
		}

		/// <summary>
		/// The conflict check runs before any field is set or the association is attached, so on
		/// conflict nothing is added to the entity. ExternalRisk is taken from the pool by id and
		/// is null when the pool has no such risk.
		/// </summary>
		public ExternalRiskAssociation CreateExternalRiskAssociationAt(MetaEntity entity, Guid associationId, ExternalRiskType associationType, Risk risk, Guid externalRiskUniqueId)
		{
			ExternalRiskAssociation externalRiskAssoc = new ExternalRiskAssociation();

			if (ExternalRiskInsertionInConflict(entity, externalRiskUniqueId, associationType)) {
				throw new ExternalRiskConflictException ("External risk insertion cannot be performed because there are conflicts with other external risks");
			}
			externalRiskAssoc.Id = associationId;
			externalRiskAssoc.RiskType = associationType;
			externalRiskAssoc.Muted = false;
			externalRiskAssoc.Risk = risk;
			externalRiskAssoc.ExternalRisk = FindExternalRisk (externalRiskUniqueId);
			entity.ExtarlRisks.Add(externalRiskAssoc);
			return externalRiskAssoc;
		}

		/// <summary>
		/// Removes only associations that match both the external risk id and the association type.
		/// Associations of the same risk with another type are kept.
		/// </summary>
		public void RemoveExternalRiskAssociationsAt(MetaEntity entity, Guid externalRiskUniqueId, ExternalRiskType associationType)
		{
			Tools.RemoveAll(entity.ExtarlRisks, (ExternalRiskAssociation assoc) => {
					return assoc.ExternalRisk.Id.Equals(externalRiskUniqueId) && assoc.RiskType == associationType ; 
					});
		}

		/// <summary>
		/// Strips matching associations from the project itself first, then from the same entities
		/// ExternalRiskInsertionInConflict inspects. For a Project, that is its WBS tree, plus its
		/// BBS tree only for CostRisk. For a Summary, it is its subtree and then BackwardNavigator
		/// from the summary. Any other entity goes only through BackwardNavigator.
		/// </summary>
		public bool RemoveExternalRiskAssociationsInConflict(MetaEntity entity, Guid externalRiskUniqueId, ExternalRiskType associationType)
		{
			bool conflict = false;

			AcceptSummary remove = new AcceptSummary ((Summary s) => {
				RemoveExternalRiskAssociationsAt(s, externalRiskUniqueId, associationType);
				return true;
			});

			ProcessProjectEntity removeProjectEntity = new ProcessProjectEntity ((ProjectEntity p) => {
				RemoveExternalRiskAssociationsAt(p, externalRiskUniqueId, associationType);
			});

			ProcessLeafEntity removeLeafEntity = new ProcessLeafEntity ((LeafEntity l) => {
				RemoveExternalRiskAssociationsAt(l, externalRiskUniqueId, associationType);
			});

			RemoveExternalRiskAssociationsAt(this, externalRiskUniqueId, associationType);
			if (entity is Project) {
				ProjectSummaryNavigator.Navigate (((Project)entity).wbsSummaryRoot, remove, removeLeafEntity, true);
				if (associationType == ExternalRiskType.CostRisk) {
					ProjectSummaryNavigator.Navigate (((Project)entity).bbsSummaryRoot, remove, removeLeafEntity, true);
				}
			} else if (entity is Summary) {
				ProjectSummaryNavigator.Navigate ((Summary) entity, remove, removeLeafEntity, false);
				BackwardNavigator.Navigate ((ProjectEntity)entity, removeProjectEntity, false);
			} else {
				BackwardNavigator.Navigate ((ProjectEntity)entity, removeProjectEntity, false);
			}

			return conflict;
		}

		/// <summary>
		/// All delegates share the captured conflict flag. Once it is true, the "||" short-circuits
		/// the remaining Exists calls, and the summary acceptor returns false.
		/// </summary>
		public bool ExternalRiskInsertionInConflict(MetaEntity entity, Guid externalRiskUniqueId, ExternalRiskType associationType)
		{
			bool conflict = false;
			AcceptSummary detect = new AcceptSummary ((Summary s) => {
				conflict = conflict || Tools.Exists (s.ExtarlRisks, (ExternalRiskAssociation assoc) => {
					return assoc.ExternalRisk.Id.Equals (externalRiskUniqueId) && assoc.RiskType == associationType;
				});
				return !conflict; // leave processing if conflict was found
			});

			ProcessProjectEntity detectProjectEntity = new ProcessProjectEntity ((ProjectEntity p) => {
				conflict = conflict || Tools.Exists (p.ExtarlRisks, (ExternalRiskAssociation assoc) => {
					return assoc.ExternalRisk.Id.Equals (externalRiskUniqueId) && assoc.RiskType == associationType;
				});
			});

			ProcessLeafEntity detectLeafEntity = new ProcessLeafEntity ((LeafEntity l) => {
				conflict = conflict || Tools.Exists (l.ExtarlRisks, (ExternalRiskAssociation assoc) => {
					return assoc.ExternalRisk.Id.Equals (externalRiskUniqueId) && assoc.RiskType == associationType;
				});
			});

			// The project's own associations are checked first, whatever entity is passed. A match
			// there returns true without walking any tree.
			conflict = Tools.Exists (ExtarlRisks, (ExternalRiskAssociation assoc) => {
					return assoc.ExternalRisk.Id.Equals (externalRiskUniqueId) && assoc.RiskType == associationType;
			});

			// check this first
			if (conflict) {
					return true;
			}

			// For a Project, the BBS tree is searched only for CostRisk, and only if the WBS walk
			// found nothing. For a Summary, the subtree is checked before BackwardNavigator is
			// run.
			if (entity is Project) {
				ProjectSummaryNavigator.Navigate (((Project)entity).wbsSummaryRoot, detect, detectLeafEntity, true);
				if(conflict){
					return true;
				}
				if (associationType == ExternalRiskType.CostRisk) {
					ProjectSummaryNavigator.Navigate (((Project)entity).bbsSummaryRoot, detect, detectLeafEntity, true);
				}
			} else if (entity is Summary) {
				ProjectSummaryNavigator.Navigate ((Summary)entity, detect, detectLeafEntity, false);
				if(conflict) {
					return true;
				}
				BackwardNavigator.Navigate ((ProjectEntity)entity, detectProjectEntity, false);
			} else {
				BackwardNavigator.Navigate ((ProjectEntity)entity, detectProjectEntity, false);
			}
			
			return conflict;
		}

		/// <summary>
		/// Linear search of ExternalRiskPool by id. The result is null when absent, so the Rename
		/// and Change methods below throw a NullReferenceException for an unknown id.
		/// </summary>
		public ExternalRisk FindExternalRisk (Guid externalRiskId)
		{
			foreach (ExternalRisk externalRisk in ExternalRiskPool) {
				if (externalRisk.Id == externalRiskId) {
					return externalRisk;
				}
			}
			return null;
		}

		/// <summary>
		/// Searches only the given entity's own associations by association id. The result is null
		/// when absent, which makes RemoveExternalRiskAssociation pass null to Remove.
		/// </summary>
		public ExternalRiskAssociation FindExternalRiskAssociation (MetaEntity entity, Guid externalRiskAssociationId)
		{
			foreach (ExternalRiskAssociation externalRisk in entity.ExtarlRisks) {
				if (externalRisk.Id == externalRiskAssociationId) {
					return externalRisk;
				}
			}
			return null;
		}


		public void UpdateExternalRiskAssociationValues (MetaEntity p, Guid extRiskAssocId, Risk newRiskValues)
		{
			Tools.FindFirst (p.ExtarlRisks, (ExternalRiskAssociation e) => {
				return e.Id.Equals (extRiskAssocId);
			}).Risk = newRiskValues;
		}

		/// <summary>
		/// Clears associations for the risk from the project itself, from every summary and task in
		/// the WBS, and from every summary and benefit in the BBS. Every summary acceptor returns
		/// true, so no subtree is skipped.
		/// </summary>
		public void RemoveExternalRiskAssociationsFor(Guid externalRiskId)
		{
			Tools.RemoveAll(ExtarlRisks, (ExternalRiskAssociation assoc) => {
				return assoc.ExternalRisk.Id.Equals(externalRiskId);
			});
			AcceptSummary removeAssoc = new AcceptSummary(s => {
				Tools.RemoveAll(s.ExtarlRisks, (ExternalRiskAssociation assoc) => {
					return assoc.ExternalRisk.Id.Equals(externalRiskId);
				});
				return true;
			});
			ProcessTask removeAssocT = new ProcessTask (t => {
				Tools.RemoveAll (t.ExtarlRisks, (ExternalRiskAssociation assoc) => {
					return assoc.ExternalRisk.Id.Equals (externalRiskId);
				});
			});
			ProcessBenefit removeAssocB = new ProcessBenefit (b => {
				Tools.RemoveAll (b.ExtarlRisks, (ExternalRiskAssociation assoc) => {
					return assoc.ExternalRisk.Id.Equals (externalRiskId);
				});
			});
			ProjectWbsNavigator.Navigate(this, removeAssoc, removeAssocT);
			ProjectBbsNavigator.Navigate(this, removeAssoc, removeAssocB);
		}

		public void AddExternalRisk(ExternalRisk externalRisk)
		{
			ExternalRiskPool.Add(externalRisk);
		}

		public void RemoveExternalRisk(Guid externalRiskId)
		{
			RemoveExternalRisk (externalRiskId, false);
		}

		public void RemoveExternalRiskAssociation(MetaEntity entity, Guid externalRiskAssociationId)
		{
			entity.ExtarlRisks.Remove(FindExternalRiskAssociation(entity, externalRiskAssociationId));
		}
		
		/// <summary>
		/// With removeAssociations false, the call refuses to remove a risk that is still
		/// referenced anywhere and throws ExternalRiskConflictException. In both cases the
		/// associations are handled before the pool entry is removed.
		/// </summary>
		public void RemoveExternalRisk(Guid externalRiskId, bool removeAssociations)
		{
			if (removeAssociations) {
				RemoveExternalRiskAssociationsFor(externalRiskId);
				} else if (ThereAreAssociationsForExternalRisk (externalRiskId)) {
					throw new ExternalRiskConflictException ("the Event Uncertainty cannot be removed because there are associations which involve it");
				}

			ExternalRiskPool.Remove (Tools.FindFirst ((ICollection<ExternalRisk>)ExternalRiskPool, (ExternalRisk er) => {return er.Id.Equals(externalRiskId);}));
		}

		public void RenameExternalRisk(Guid externalRiskId, string newName)
		{
			FindExternalRisk(externalRiskId).Name = newName;
		}

		public void ChangeExternalRiskColor(Guid externalRiskId, long color)
		{
			FindExternalRisk(externalRiskId).Colour = color;
		}

		public void ChangeExternalRiskMuteStatus(Guid externalRiskId, bool muted)
		{
			FindExternalRisk(externalRiskId).Muted = muted;
		}

		public void ChangeExternalRiskAssociationMuteStatus(MetaEntity entity, Guid externalRiskAssociationId, bool muted)
		{
			FindExternalRiskAssociation(entity, externalRiskAssociationId).Muted = muted;;
		}

		/// <summary>
		/// Checks the project's own associations first, then walks both trees. The shared flag
		/// makes each later Exists call short-circuit once a match is found, and the summary
		/// acceptor returns false from then on.
		/// </summary>
		private bool ThereAreAssociationsForExternalRisk (Guid externalRiskId)
		{
			bool thereAre = Tools.Exists (ExtarlRisks, (ExternalRiskAssociation assoc) => {
				return assoc.ExternalRisk.Id.Equals(externalRiskId);
			});

			if (thereAre) {
				return true;
			}

			AcceptSummary add = new AcceptSummary (delegate(Summary s) {
				thereAre = thereAre || Tools.Exists (s.ExtarlRisks, (ExternalRiskAssociation assoc) => {
					return assoc.ExternalRisk.Id.Equals (externalRiskId);
				});
				return !thereAre;
			});

			ProcessTask tsk = new ProcessTask (delegate(Task t) {
				thereAre = thereAre || Tools.Exists (t.ExtarlRisks, (ExternalRiskAssociation assoc) => {
					return assoc.ExternalRisk.Id.Equals (externalRiskId);
				});
			});

			ProcessBenefit add2 = new ProcessBenefit (delegate(Benefit b) {
				thereAre = thereAre || Tools.Exists (b.ExtarlRisks, (ExternalRiskAssociation assoc) => {
					return assoc.ExternalRisk.Id.Equals (externalRiskId);
				});
			});

			ProjectWbsNavigator.Navigate (this, add, tsk);
			ProjectBbsNavigator.Navigate (this, add, add2);
			
			return thereAre;
		}
		
		/// <summary>
		/// The new start is the earliest of the two root summary starts and every milestone date.
		/// With no milestones, TimePoint.MaxValue never wins.
		/// </summary>
		public TimePoint UpdateProjectStart()
		{
			TimePoint wbsStart = bbsSummaryRoot.UpdateSummaryStart();
			TimePoint bbsStart = wbsSummaryRoot.UpdateSummaryStart();
			TimePoint milestoneStart = TimePoint.MaxValue;
			foreach (Milestone milestone in milestones) {
				if (milestone.EstimatedDate < milestoneStart) {
					milestoneStart = milestone.EstimatedDate;
				}
			}
			
			TimePoint newStart;
			if (wbsStart > bbsStart) {
				newStart = bbsStart;
			} else {
				newStart = wbsStart;
			}
			
			if (milestoneStart < newStart) {
				newStart = milestoneStart;
			}
			
			// A positive project day means the earliest item lies after the current start. The
			// start moves to it, and every dynamic task and benefit start is pulled back by the
			// same number of working days. For example, with dif = 3, a dynamic start at day 5
			// gets AddWorkingDays(-3). Static starts are left alone.
			if (newStart.AsProjectDay () > 0) {
				int dif = newStart.AsProjectDay () ;
				
				start.SetDate (newStart.GetRealDate ());
				
				AcceptSummary accepts = new AcceptSummary ((Summary s) => {
					return true;
				}
				);
				
				ProcessTask processeTask = new ProcessTask ((Task t) => {
					if (t.Start is DynamicTimePoint) {
						t.Start.AddWorkingDays (-dif);
					}

				}
				);
				ProcessBenefit processBenefit = new ProcessBenefit ((Benefit b) => {
					if (b.Start is DynamicTimePoint) {
						b.Start.AddWorkingDays (-dif);
					}

				}
				);
				new ProjectWbsNavigator (this, accepts, processeTask).Navigate ();
				new ProjectBbsNavigator (this, accepts, processBenefit).Navigate ();
			} else if (start != newStart) {
				start.SetDate (newStart.GetRealDate ());
			}
			return this.start;
		}
		
		/// <summary>
		/// Takes the latest task PlannedFinish and the latest milestone date. With neither present,
		/// the result stays DateTime.MinValue. It is stored through WbsPlannedFinish, so the stored
		/// value is the UTC-converted one, while the unconverted value is returned.
		/// </summary>
		private DateTime UpdateWbsFinish()
		{
			DateTime newWbsFinish = DateTime.MinValue;

			AcceptSummary accepts = new AcceptSummary ((Summary s) => {
				return true;
			}
			);

			ProcessTask processeTask = new ProcessTask ((Task t) => {
				DateTime taskFinish = t.PlannedFinish;
				if (taskFinish > newWbsFinish) {
					newWbsFinish = taskFinish;
				}
			}
			);
			new ProjectWbsNavigator (this, accepts, processeTask).Navigate ();
			
			foreach (Milestone milestone in milestones) {
				DateTime milestoneDate = milestone.EstimatedDate.GetRealDate ();
				if (milestoneDate > newWbsFinish) {
					newWbsFinish = milestoneDate;
				}
			}

			WbsPlannedFinish = newWbsFinish;
			return newWbsFinish;
		}

		/// <summary>
		/// Takes the latest benefit PlannedFinish. Milestones are not considered here, only in the
		/// WBS finish.
		/// </summary>
		private DateTime UpdateBbsFinish()
		{
			DateTime newBbsFinish = DateTime.MinValue;
			AcceptSummary accepts = new AcceptSummary ((Summary s) => {
				return true;
			}
			);

			ProcessBenefit processBenefits = new ProcessBenefit ((Benefit t) => {
				DateTime taskFinish = t.PlannedFinish;
				if (taskFinish > newBbsFinish) {
					newBbsFinish = taskFinish;
				}
			}
			);
			new ProjectBbsNavigator (this, accepts, processBenefits).Navigate ();
			BbsPlannedFinish = newBbsFinish;
			return newBbsFinish;
		}
		
		/// <summary>
		/// Recomputes both tree finishes, which also updates WbsPlannedFinish and BbsPlannedFinish.
		/// It then keeps the later of the two; on a tie, the BBS value is taken, which is the same
		/// date.
		/// </summary>
		public DateTime UpdateProjectFinish()
		{
			DateTime wbsFinish = UpdateWbsFinish();
			DateTime bbsFinish = UpdateBbsFinish();
			if ( wbsFinish > bbsFinish) {
				PlannedFinish = wbsFinish;
			} else {
				PlannedFinish = bbsFinish;
			}
			return PlannedFinish;
		}
		
		/// <summary>
		/// Depth-first search with an explicit stack. The root's id is checked too. Children are
		/// pushed in order, so the last child is examined first. If no entity has the id,
		/// EntityNotInProjectException is thrown.
		/// </summary>
		public MetaEntity FindWbsEntity (Guid entityId)
		{
			Stack<MetaEntity> pendingEntities = new Stack<MetaEntity>();
			pendingEntities.Push(WbsSummaryRoot);
			
			while (pendingEntities.Count > 0) {
				MetaEntity entity = pendingEntities.Pop();
				if (entity.Id == entityId) {
					return entity;
				}
				if (entity is Summary) {
					Summary summary = entity as Summary;
					foreach (MetaEntity child in summary.Children) {
						pendingEntities.Push(child);
					}
				}
			}
			
			throw new EntityNotInProjectException("Can't find entity " + entityId);
		}
		
		public MetaEntity FindBbsEntity (Guid entityId)
		{
			Stack<MetaEntity> pendingEntities = new Stack<MetaEntity>();
			pendingEntities.Push(BbsSummaryRoot);
			
			while (pendingEntities.Count > 0) {
				MetaEntity entity = pendingEntities.Pop();
				if (entity.Id == entityId) {
					return entity;
				}
				if (entity is Summary) {
					Summary summary = entity as Summary;
					foreach (MetaEntity child in summary.Children) {
						pendingEntities.Push(child);
					}
				}
			}
			
			throw new EntityNotInProjectException("Can't find entity " + entityId);
		}
		
		/// <summary>
		/// Any exception from the WBS search is swallowed, so the BBS search runs next. Only its
		/// EntityNotInProjectException reaches the caller when neither tree holds the id.
		/// </summary>
		public MetaEntity FindEntity (Guid entityId)
		{
			try
			{
				return FindWbsEntity(entityId);
			}
			catch
			{ 
				// do nothing
			}
			
			return FindBbsEntity(entityId);
		}

		/// <summary>
		/// Searches only the WBS tree. An entity found there that is not a Task turns the cast
		/// failure into IncorrectEntityTypeException.
		/// </summary>
		public Task findTask(Guid taskId)
		{
			try
			{
				return (Task) FindWbsEntity(taskId);
			}
			catch (EntityNotInProjectException)
			{
				throw;
			}
			catch (InvalidCastException)
			{
				throw new IncorrectEntityTypeException ("The ntity " + taskId + " is not a Task");
			}
		}
		public bool TaskExists(Guid id) {
			try {
				findTask(id);
			} catch (EntityNotInProjectException) {
				return false;
			} catch (InvalidCastException) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Unlike findTask and findBenefit, this searches both trees through FindEntity, so
		/// summaries of either tree are found.
		/// </summary>
		public Summary findSummary(Guid summaryId)
		{
			try
			{
				return (Summary) FindEntity(summaryId);
			}
			catch (EntityNotInProjectException)
			{
				throw;
			}
			catch (InvalidCastException)
			{
				throw new IncorrectEntityTypeException ("The entity " + summaryId + " is not a Summary");
			}
		}

		public bool SummaryExists(Guid id) {
			try {
				findSummary(id);
			} catch (EntityNotInProjectException) {
				return false;
			} catch (InvalidCastException) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Searches only the BBS tree. A non-benefit match is reported as
		/// IncorrectEntityTypeException.
		/// </summary>
		public Benefit findBenefit(Guid benefitId)
		{
			try
			{
				return (Benefit) FindBbsEntity(benefitId);
			}
			catch (EntityNotInProjectException)
			{
				throw;
			}
			catch (InvalidCastException)
			{
				throw new IncorrectEntityTypeException ("The entity " + benefitId + " is not a benefit");
			}
		}
		public bool BenefitExists(Guid id) {
			try {
				findBenefit(id);
			} catch (EntityNotInProjectException) {
				return false;
			} catch (InvalidCastException) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Linear search by id that throws rather than returning null, so MilestoneExists relies on
		/// the exception.
		/// </summary>
		public Milestone FindMilestone (Guid milestoneId)
		{
			IEnumerator<Milestone> enumerator = Milestones.GetEnumerator();;
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.Id.Equals(milestoneId))
				{
					return enumerator.Current;
				}
			}
			throw  new EntityNotInProjectException("Can't find milestone " + milestoneId);
		}
		public bool MilestoneExists(Guid id) {
			try {
				FindMilestone(id);
			} catch (EntityNotInProjectException) {
				return false;
			} catch (InvalidCastException) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Only the WBS tree is walked, including its root. The set removes repeated responsible
		/// users, and entities with no responsible user are skipped.
		/// </summary>
		public ISet<User> GetActiveUsers()
		{
			Stack<MetaEntity> pendingEntities = new Stack<MetaEntity>();
			pendingEntities.Push(WbsSummaryRoot);
			ISet<User> users = new HashSet<User>();
			while (pendingEntities.Count > 0) {
				MetaEntity entity = pendingEntities.Pop();
				if (entity.Responsible != null) {
					users.Add(entity.Responsible);
				}
				if (entity is Summary) {
					Summary summary = entity as Summary;
					foreach (MetaEntity child in summary.Children) {
						pendingEntities.Push(child);
					}
				}
			}
			return users;
		}
		
		/// <summary>
		/// The lookup order is probabilistic, then conditional, then simple. The result is null
		/// only when all three collections lack the id.
		/// </summary>
		public Relationship FindRelationship(Guid id)
		{
			Relationship relationship = null;
			relationship = FindProbabilisticRelationship(id);
			if (relationship != null) {
				return relationship;
			}
			relationship = FindConditionalRelationship(id);
			if (relationship != null) {
				return relationship;
			}
			return FindSimpleRelationship(id);
		}
		
		public SimpleRelationship FindSimpleRelationship(Guid id)
		{
			foreach (Relationship relationship in relationships) {
				if (relationship.Id == id) {
					return relationship as SimpleRelationship;
				}
			}
			return null;
		}

		public ProbabilisticRelationship FindProbabilisticRelationship(Guid id) {
			foreach (Relationship relationship in probabilisticRelationships) {
				if (relationship.Id == id) {
					return relationship as ProbabilisticRelationship;
				}
			}
			return null;
		}
		
		public ConditionalRelationship FindConditionalRelationship(Guid id)
		{
			foreach (Relationship relationship in conditionalRelationships) {
				if (relationship.Id == id) {
					return relationship as ConditionalRelationship;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Index 0 is tried against milestones first. If no milestone has the id, or the index is
		/// not 0, the id must name a task, and the index selects one of its step markers. For
		/// example, a task with 3 markers accepts indexes 0 to 2, and index 3 throws
		/// EntityNotInProjectException.
		/// </summary>
		public RelationshipAnchor FindAnchor(Guid entiy, int index)
		{
			if (index == 0) {
				foreach (Milestone milestone in milestones) {
					if (milestone.Id == entiy) {
						return milestone;
					}
				}
			}
			Task task = findTask(entiy);
			if (task.StepMarkers.Count <= index) {
				throw new EntityNotInProjectException("Anchor index out of bounds for entity " + entiy);
			}
			return task.StepMarkers[index];
		}

		/// <summary>
		/// Collects tasks in the order ProjectWbsNavigator visits them. The caller gets a read-only
		/// view.
		/// </summary>
		public IList<Task> GetTasks()
		{
			List<Task> projectTasks = new List<Task>();
			AcceptSummary add = new AcceptSummary ((Summary s) => {
				return true;
			});
			ProcessTask tsk = new ProcessTask ((Task t) => {
				projectTasks.Add(t);
			});
			new ProjectWbsNavigator (project, add, tsk).Navigate() ;
			
			return projectTasks.AsReadOnly();
		}

		public IList<Benefit> GetBenefints()
		{
			List<Benefit> projectBenefits = new List<Benefit>();
			AcceptSummary add = new AcceptSummary ((Summary s) => {
				return true;
			});
			ProcessBenefit bnf = new ProcessBenefit ((Benefit b) => {
				projectBenefits.Add(b);
			});
			new ProjectBbsNavigator (project, add, bnf).Navigate();
			
			return projectBenefits.AsReadOnly();
		}

		/// <summary>
		/// WBS entities come first, then BBS entities. Summaries are added by the acceptor, which
		/// returns true so every subtree is visited.
		/// </summary>
		public IList<ProjectEntity> GetEntities()
		{
			List<ProjectEntity> entities = new List<ProjectEntity>();
			AcceptSummary add = new AcceptSummary ((Summary s) => {
				entities.Add(s);
				return true;
			}
			);
			ProcessBenefit bnf = new ProcessBenefit ((Benefit b) => {
				entities.Add(b);
			}
			);
			ProcessTask tsk = new ProcessTask ((Task t) => {
				entities.Add(t);
			}
			);

			new ProjectWbsNavigator (project, add, tsk).Navigate();
			new ProjectBbsNavigator (project, add, bnf).Navigate();

			return entities.AsReadOnly();
		}
		public IList<ProjectEntity> GetWbsEntities()
		{
			List<ProjectEntity> entities = new List<ProjectEntity>();
			AcceptSummary add = new AcceptSummary ((Summary s) => {
				entities.Add(s);
				return true;
			}
			);

			ProcessTask tsk = new ProcessTask ((Task t) => {
				entities.Add(t);
			}
			);

			new ProjectWbsNavigator (project, add, tsk).Navigate();

			return entities.AsReadOnly();
		}

		public IList<ProjectEntity> GetBbsEntities()
		{
			List<ProjectEntity> entities = new List<ProjectEntity>();
			AcceptSummary add = new AcceptSummary ((Summary s) => {
				entities.Add(s);
				return true;
			}
			);

			ProcessBenefit bnf = new ProcessBenefit ((Benefit b) => {
				entities.Add(b);
			}
			);

			new ProjectBbsNavigator (project, add, bnf).Navigate();

			return entities.AsReadOnly();
		}

		/// <summary>
		/// Marks each unfinished task as Finished and collapses its duration range, so the best and
		/// worst values both equal the probable value. Tasks already finished keep their risk
		/// values unchanged.
		/// </summary>
		public void FinalizeProject ()
		{
			IList<Task> tasks = GetTasks();
			foreach (Task task in tasks) {
				if (task.Tracking.Status != TaskStates.Finished) {
					task.Tracking.Status = TaskStates.Finished;
					task.DurationRisk.Best = task.DurationRisk.Probable;
					task.DurationRisk.Worst = task.DurationRisk.Probable;
				}
			}
		}

	}
}
