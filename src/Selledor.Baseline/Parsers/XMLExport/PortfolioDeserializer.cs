/*
 * Turns the object graph produced by XML deserialization of the export format into live project
 * model objects. A call to Deserialize on a Schema first builds the whole Project. That step
 * creates the calendar, the resource and external risk pools, then the project's own meta fields,
 * then the WBS and BBS trees, milestones and relationships. A second pass then applies the schema
 * metadata to entities found again by their XML id. The instance keeps lookup tables between
 * calls: entities and milestones by id for the life of the instance, and resources and external
 * risks by id for the current project only. Because of this, pools must be read before the
 * entities that reference them, and relationships and metadata must be read after the entities and
 * milestones they point to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selledor.Utils.Time;
using SelleDor.Baseline.Security.Common;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Tracking.Common;
using System.Xml.Serialization;
using Selledor.Utils;
using Selledor.Util;
using Selledor.Baseline.Parsers.XMLExport;

namespace Selledor.Baseline.Parsers.XMLExport
{
    /// <summary>
    /// One instance carries the id tables and the current calendar and start date through a whole
    /// load, so the Deserialize overloads only resolve references correctly when called through the
    /// project and schema entry points.
    /// </summary>
    public class PortfolioDeserializer
    {
        /// <summary>
        /// Deserialize(Project) replaces this with the project's CalendarProxy, so a value set here
        /// only affects time points read before a project is deserialized.
        /// </summary>
        public WorkingCalendar DefaultCalendar { get { return defaultCalendar; } set { defaultCalendar = value; } }
        public WorkingCalendarFactory CalendarFactory { get { return calendarFactory; } set { calendarFactory = value; } }
        /// <summary>
        /// Every entity passed to MetaEntityHelper is added here under its XML id string. The table
        /// is never cleared, so ids must be unique across everything one instance loads;
        /// Dictionary.Add throws on a repeat.
        /// </summary>
        private Dictionary<string, MetaEntity> serializedIds = new Dictionary<string, MetaEntity>();
        /// <summary>
        /// Recreated at the start of each Deserialize(Project), so resource references resolve only
        /// against the pool of the project being read.
        /// </summary>
        private Dictionary<string, Resource> resourcesIds; 
        /// <summary>
        /// Recreated per project like resourcesIds; external risk associations look their risk up
        /// here by unique id.
        /// </summary>
        private Dictionary<string, ExternalRisk> externalRiskIds;
        /// <summary>
        /// Filled by the milestone overload and read by anchor resolution and the milestones_parent
        /// metadata; never cleared, so milestone ids must also be unique per instance.
        /// </summary>
        private Dictionary<string, Milestone> milestonesIds = new Dictionary<string, Milestone>();
        private WorkingCalendar defaultCalendar;
        /// <summary>
        /// Base for every time point read through the one-argument overload; Deserialize(Project)
        /// holds it at null while reading the project's own start, then sets it to that start.
        /// </summary>
        private TimePoint projectStartDate;
        private WorkingCalendarFactory calendarFactory;
        /// <summary>
        /// Set at the start of Deserialize(Project) so MetaEntityHelper can give every entity a
        /// back reference to its project.
        /// </summary>
        private Project currentProject;

        public PortfolioDeserializer(WorkingCalendar defaultCalendar, WorkingCalendarFactory calendarFactory){
            this.defaultCalendar=defaultCalendar;
            this.calendarFactory = calendarFactory;
        }

        /// <summary>
        /// Plain-text fields go through CorrectString, while rich-text fields are copied unchanged.
        /// A null element, or one with neither part, yields null rather than an empty
        /// Documentation.
        /// </summary>
        public Documentation Deserialize(XMLEntities.Documentation doc){
            if (doc == null) return null;
            DocumentationFields plaindoc = null;
            DocumentationFields richdoc = null;
            if (doc.plain_text != null){
                XMLEntities.DocumentationFields plaintext = doc.plain_text;
                plaindoc = new DocumentationFields();
                plaindoc.Assumptions = CorrectString(plaintext.assumptions);
                plaindoc.Best = CorrectString(plaintext.best);
                plaindoc.Challenges = CorrectString(plaintext.challenges);
                plaindoc.CorrectiveActions = CorrectString(plaintext.corrective_actions);
                plaindoc.Definition = CorrectString(plaintext.definition);
                plaindoc.Probable = CorrectString(plaintext.probable);
                plaindoc.Situation = CorrectString(plaintext.situation);
                plaindoc.Worst = CorrectString(plaintext.worst);
            }
            if (doc.rich_text != null){
                XMLEntities.DocumentationFields richtext = doc.rich_text;
                richdoc = new DocumentationFields();
                richdoc.Assumptions = richtext.assumptions;
                richdoc.Best = richtext.best;
                richdoc.Challenges = richtext.challenges;
                richdoc.CorrectiveActions = richtext.corrective_actions;
                richdoc.Definition = richtext.definition;
                richdoc.Probable = richtext.probable;
                richdoc.Situation = richtext.situation;
                richdoc.Worst = richtext.worst;
            }
            if (plaindoc != null || richdoc != null) 
                return new Documentation(){PlainText = plaindoc, RichText = richdoc};
            else 
                return null;
        }

 

	    /// <summary>
	    /// The three XML values are passed positionally as best, probable and worst; a null element
	    /// is not handled here.
	    /// </summary>
	    public ProjectModel.Risk Deserialize(XMLEntities.Risk risk){
            return new ProjectModel.Risk(risk.best, risk.probable, risk.worst);
        }

        /// <summary>
        /// Always returns an object: a null element gives a default Distribution. The four
        /// coefficients are copied only when custom is set; otherwise they keep whatever default
        /// Distribution has.
        /// </summary>
        public Distribution Deserialize(XMLEntities.Distribution dist){
            Distribution d = new Distribution();
            if (dist != null) {
                d.Custom = dist.custom;
                d.Profile = Util.Serialization.ConvertEnums<XMLEntities.DistributionProfile, DistributionProfile>(dist.profile);
                d.Percentiles = Util.Serialization.ConvertEnums<XMLEntities.DistributionPercentiles, DistributionPercentiles>(dist.percentiles);
                d.ProbableWeight = Util.Serialization.ConvertEnums<XMLEntities.DistributionProbableWeight, DistributionProbableWeight>(dist.probable_weight);
                if (dist.custom) {
                    d.BestCoefficient = dist.best_coefficient;
                	d.ProbableCoefficient = dist.probable_coefficient;
                    d.WorstCoefficient = dist.worst_coefficient;
                    d.StdevCoefficient = dist.stdev_coefficient;
                }
            }
            return d;
        }

        public ExternalRisk Deserialize(XMLEntities.ExternalRisk erisk){
            // The XML id is parsed with new Guid, which throws FormatException on text that is not
            // a GUID. The name is cleaned with CorrectString, and the distribution is read through
            // the null-tolerant overload.
            return new ExternalRisk(new Guid(erisk.id), CorrectString(erisk.name), erisk.colour, erisk.mute) { Distribution = Deserialize(erisk.distribution) };
        }


        /// <summary>
        /// DYNAMIC values are integers parsed with Int32.Parse and tied to projectStartDate; for
        /// example DYNAMIC "5" becomes DynamicTimePoint(5, defaultCalendar, projectStartDate). The
        /// "-Inf" and "Inf" markers are checked only for non-dynamic points and map to
        /// TimePoint.MinValue and MaxValue.
        /// </summary>
        public TimePoint Deserialize(XMLEntities.TimePoint tp){
            if (tp.type == XMLEntities.TimePointType.DYNAMIC)
                return new DynamicTimePoint(Int32.Parse(tp.Value), defaultCalendar, projectStartDate);
            if (tp.Value == "-Inf"){
                return TimePoint.MinValue;
            }
            if (tp.Value == "Inf"){
                return TimePoint.MaxValue;
            }
            // DateTime.Parse uses the current thread culture, so the stored date text must be
            // readable in that culture.
            return new StaticTimePoint(DateTime.Parse(tp.Value), defaultCalendar, projectStartDate);
        }


        /// <summary>
        /// Same rules as the one-argument overload, but the caller supplies the base point; entity
        /// starts and milestone dates use this with project.Start.
        /// </summary>
        public TimePoint Deserialize(XMLEntities.TimePoint tp, TimePoint baseTimepoint){
            if (tp.type == XMLEntities.TimePointType.DYNAMIC)
                return new DynamicTimePoint(Int32.Parse(tp.Value), defaultCalendar, baseTimepoint);
            if (tp.Value == "-Inf")
                return TimePoint.MinValue;
            if (tp.Value == "Inf")
                return TimePoint.MaxValue;
            return new StaticTimePoint(DateTime.Parse(tp.Value), defaultCalendar, baseTimepoint);
        }

        /// <summary>
        /// Builds a task and registers it through MetaEntityHelper. Resource references resolve
        /// through resourcesIds, so this must run inside Deserialize(Project) after the resource
        /// pool is read.
        /// </summary>
        public Task Deserialize(XMLEntities.Task task, Project project){
            Task t = new Task();
            MetaEntityHelper(task, t);
            // Replaces the Start that MetaEntityHelper set from projectStartDate with one based on
            // the project's Start.
            t.Start = Deserialize(task.start, project.Start);
            t.FixedStart = task.fixed_start;
            if (task.fixed_start_date != null)
                t.FixedStartDate = Deserialize(task.fixed_start_date);
            t.Distribution = Deserialize(task.distribution);
            t.PlannedCost = task.planned_cost;
            t.InvariableCost = task.invariable_cost;
            t.PlannedDuration = task.planned_duration;

            StepHelper(task, t);

            t.CostRisk = Deserialize(task.cost);
            t.DurationRisk = Deserialize(task.duration);

            t.CostRiskMuted = task.cost_muted;
            t.DurationRiskMuted = task.duration_muted;

            t.IsImpactRisk = task.impact_risk;
            t.ImpactRiskProbability = task.impact_risk_probability;


            // Resources stay at the Task default when the element has no resource_reference; any
            // reference listed must name a resource of this project, or the lookup throws
            // KeyNotFoundException.
            if (task.resource_reference != null) t.Resources = Deserialize(task.resource_reference, t);

            t.FixedCost = task.fixed_cost;

            t.Muted = task.muted;
            // Carries the stored session dirty flag over, so a loaded task keeps the dirty state
            // it was saved with.
            t.Internal_SetSessionDirtyTo(task.dirty);
            return t;
        }

        /// <summary>
        /// Follows the same sequence as the task overload, but reads a single gain risk and has no
        /// resource references.
        /// </summary>
        public Benefit Deserialize(XMLEntities.Benefit benefit, Project project){
            Benefit b = new Benefit();
            MetaEntityHelper(benefit, b);
            b.Start = Deserialize(benefit.start, project.Start);
            b.FixedStart = benefit.fixed_start;
            if (benefit.fixed_start_date != null)
                b.FixedStartDate = Deserialize(benefit.fixed_start_date);
            b.Distribution = Deserialize(benefit.distribution);
            b.PlannedCost = benefit.planned_cost;
            b.PlannedDuration = benefit.planned_duration;

            StepHelper(benefit, b);

            b.GainRisk = Deserialize(benefit.gain);
            b.GainRiskMuted = benefit.gain_muted;

            b.FixedCost = benefit.fixed_cost;
            b.Muted = benefit.muted;
            b.Internal_SetSessionDirtyTo(benefit.dirty);
            return b;
        }

        /// <summary>
        /// Recursive: each child is built, given this summary as ParentSummary, and appended.
        /// Children go in the order nested summaries, then tasks, then benefits, whatever their
        /// order in the XML; summary_metadata in the schema can later replace that order.
        /// </summary>
        public Summary Deserialize(XMLEntities.Summary summary, Project project){
            Summary s = new Summary();
            MetaEntityHelper(summary, s);
            s.Start = Deserialize(summary.start, project.Start);
            if (summary.summary != null){
                foreach (XMLEntities.Summary child in summary.summary){
                    Summary sumchild = Deserialize(child, project);
                    sumchild.ParentSummary = s;
                    s.Children.Add(sumchild);
                }
            }
            if (summary.task != null){
                foreach (XMLEntities.Task child in summary.task){
                    Task tchild = Deserialize(child, project);
                    tchild.ParentSummary = s;
                    s.Children.Add(tchild);
                }
            }
            if (summary.benefit != null){
                foreach (XMLEntities.Benefit child in summary.benefit){
                    Benefit bchild = Deserialize(child, project);
                    bchild.ParentSummary = s;
                    s.Children.Add(bchild);
                }
            }
            // Summary resource splitters are built as SummaryResourceSplitter so they refer back
            // to this summary.
            if (summary.resource_reference != null)
                s.Resources = Deserialize(summary.resource_reference, s);
            return s;
        }


        /// <summary>
        /// Attaches documentation and commentary from metadata to associations already created by
        /// MetaEntityHelper. Nothing happens when metadata is null, and associations without a
        /// matching entry are left as they are.
        /// </summary>
        public void ExternalRiskAssociationMetadataHelper(XMLEntities.ExternalRiskAssociationMetadata[] metadata, ICollection<ExternalRiskAssociation> riskAssoc)
        {
            if(metadata != null)
            {
                Dictionary<String, XMLEntities.ExternalRiskAssociationMetadata> dicExternalRiskMetadata = new Dictionary<String, XMLEntities.ExternalRiskAssociationMetadata>();

                foreach(XMLEntities.ExternalRiskAssociationMetadata met in metadata)
                {
                    // When two entries share an association id, the later one wins.
                    dicExternalRiskMetadata[met.external_risk_association_id] = met;
                }

                foreach(ExternalRiskAssociation riA in riskAssoc)
                {
                    // Matching uses Guid.ToString(), the lowercase hyphenated form, with an
                    // ordinal string key, so the XML id must be written in exactly that form to
                    // match.
                    if(dicExternalRiskMetadata.ContainsKey(riA.Id.ToString()))
                    {
                        riA.RiskDocumentation = Deserialize(dicExternalRiskMetadata[riA.Id.ToString()].risk_documentation);
                        riA.Commentary = dicExternalRiskMetadata[riA.Id.ToString()].commentary;
                    }
                }
            }
        }

        /// <summary>
        /// The project is read first because the metadata pass finds entities through serializedIds
        /// and milestonesIds. An id there that is unknown throws KeyNotFoundException, and an
        /// entity of the wrong kind fails its cast.
        /// </summary>
        public ProjectSchema Deserialize(XMLEntities.Schema schema){
            Project project = Deserialize(schema.project);

            List<IncomingRelationship> incomingRelations = new List<IncomingRelationship>();
            List<OutgoingRelationship> outgoingRelations = new List<OutgoingRelationship>();

            ProjectFileSystem loadedDataFiles = null;

            ProjectSchema result = new ProjectSchema();
            if (schema.metadata != null){
                if (schema.metadata.entities_metadata != null){
                    if ((schema.metadata.entities_metadata.leaf_metadata != null)){
                        foreach(XMLEntities.LeafMetadata elem in schema.metadata.entities_metadata.leaf_metadata){
                            // Leaf metadata adds risk documentation, commentary, tracking data and
                            // association metadata to the task or benefit already built with that
                            // id.
                            LeafEntity me = (LeafEntity)serializedIds[elem.entity_id];
                            me.TimeRiskDocumentation = Deserialize(elem.time_risk_documentation);
                            me.CostRiskDocumentation = Deserialize(elem.cost_risk_documentation);
                            me.Commentary = elem.commentary;
                            me.Tracking = Deserialize(elem.tracking_info);

                            ExternalRiskAssociationMetadataHelper(elem.external_risk_associations_metadata, me.ExtarlRisks);
                        }
                    }

                    if (schema.metadata.entities_metadata.summary_metadata != null){
                        foreach (XMLEntities.SummaryMetadata elem in schema.metadata.entities_metadata.summary_metadata){
                            // The cast requires the id to belong to a summary; a leaf id here
                            // throws InvalidCastException.
                            Summary me = (Summary)serializedIds[elem.entity_id];
                            me.IsFolded = elem.folded;
                            me.TimeRiskDocumentation = Deserialize(elem.time_risk_documentation);
                            me.CostRiskDocumentation = Deserialize(elem.cost_risk_documentation);
                            me.Commentary = elem.commentary;

                            ExternalRiskAssociationMetadataHelper(elem.external_risk_associations_metadata, me.ExtarlRisks);
                            // When the metadata lists children, they replace the child list built
                            // from the tree, in the listed order; ParentSummary on those children
                            // is not changed here.
                            if (elem.children != null){
                                me.Children.Clear();
                                for (int j = 0; j < elem.children.Length; j++){
                                    me.Children.Add((ProjectEntity)serializedIds[elem.children[j].id]);
                                }
                            }
                        }
                    }
                }

                if (schema.metadata.milestones_parent != null){
                    foreach (XMLEntities.MilestoneParent elem in schema.metadata.milestones_parent){
                        // Milestones get their parent entity and tracking only from this metadata;
                        // milestones not listed keep no parent.
                        milestonesIds[elem.milestone_id].Parent = (ProjectEntity)serializedIds[elem.parent_entity_id];
                        milestonesIds[elem.milestone_id].Tracking = Deserialize(elem.tracking_info);
                    }
                }

                if (schema.metadata.project_metadata != null){
                    // Cross-project links: each relationship resolves its local anchor right away,
                    // which is safe only because the project's milestones and leaves are already
                    // registered.
                    if (schema.metadata.project_metadata.incoming_relationships != null)
                        for (int j = 0; j < schema.metadata.project_metadata.incoming_relationships.Length; j++)
                            incomingRelations.Add(Deserialize(schema.metadata.project_metadata.incoming_relationships[j]));
                    if (schema.metadata.project_metadata.outgoing_relationships != null)
                        for (int j = 0; j < schema.metadata.project_metadata.outgoing_relationships.Length; j++)
                            outgoingRelations.Add(Deserialize(schema.metadata.project_metadata.outgoing_relationships[j]));
                }
                if(schema.metadata.project_filesystem != null)
                {
                    loadedDataFiles = Deserialize(schema.metadata.project_filesystem);
                }
                // Checked separately from the relationship block above, but under the same
                // project_metadata condition.
                if (schema.metadata.project_metadata != null)
                    result.TimeEarnedValue = schema.metadata.project_metadata.time_earned_value;
                if(schema.metadata.properties != null)
                {
                    foreach(XMLEntities.PropertyElement property in schema.metadata.properties)
                    {
                        // Property values are cleaned with CorrectString; a repeated property name
                        // keeps the last value.
                        result.ProjectProperties[property.name] = CorrectString(property.value);
                    }
                }
                if(schema.metadata.binary_data != null)
                {
                    foreach(var binaryEntry in schema.metadata.binary_data)
                    {
                        result.BinaryData[binaryEntry.name] = binaryEntry.Value;
                    }
                }
            }
            result.Project = project;
            result.ReadOnly = schema.read_only;
            result.Id = new Guid(schema.id);
            // XmlSerializer sets the Specified flag only when the optional timestamp was present,
            // so an absent timestamp becomes null instead of a default date.
            if (schema.snapshot_timestampSpecified)
                result.Snapshot_timestamp = schema.snapshot_timestamp;
            else
                result.Snapshot_timestamp =  null;
            result.IncomingRelationships = incomingRelations;
            result.OutgoingRelationships = outgoingRelations;
            // The schema always has a file system: an empty one when the metadata had none.
            result.ProjectFileSystem = loadedDataFiles != null ? loadedDataFiles : new ProjectFileSystem();
            return result;
        }

        /// <summary>
        /// The source project and anchor belong to another project, so they are stored only as ids.
        /// The target anchor is local and is resolved to a model object. Source anchor type must be
        /// TASK or MILESTONE when an id is present.
        /// </summary>
        public IncomingRelationship Deserialize(XMLEntities.IncomingRelationship rel){
            IncomingRelationship result = new IncomingRelationship();
            result.SourcePojectId = new Guid(rel.source_project_id);
            result.Date = rel.date;
            result.AtProjectLevel = rel.at_project_level;
            result.Lag = rel.lag;
            if(rel.source_anchor_id != null)
            {
                result.SourceAnchorId = new Guid(rel.source_anchor_id);
                result.SourceAnchorType = GetModelAnchorType(rel.source_anchor_type);
            }

            if (rel.target_anchor != null)
                result.TargetAnchor = Deserialize(rel.target_anchor);
            return result;
        }

        /// <summary>
        /// Mirror of the incoming case: the target side is kept as ids and the local source anchor
        /// is resolved.
        /// </summary>
        public OutgoingRelationship Deserialize(XMLEntities.OutgoingRelationship rel){
            OutgoingRelationship result = new OutgoingRelationship();
            result.TargetProjectId = new Guid(rel.target_project_id);
            result.AtProjectlevel = rel.at_project_level;
            result.Lag = rel.lag;
            if(rel.target_anchor_id != null)
            {
                result.TargetAnchorId = new Guid(rel.target_anchor_id);
                result.TargetAnchorType = GetModelAnchorType(rel.target_anchor_type);
            }

            if (rel.source_anchor != null)
                result.SourceAnchor = Deserialize(rel.source_anchor);
            return result;
        }

        /// <summary>
        /// Builds one project in a fixed order. The calendar comes first, then the resource and
        /// external risk pools, then the project's own fields, then the WBS and BBS trees and
        /// milestones, and finally relationships, whose anchors refer to those entities. It then
        /// removes resource associations that repeat the parent summary's resources.
        /// </summary>
        public Project Deserialize(XMLEntities.Project project){
            Project newproject = new Project();

            currentProject = newproject;

            if (project.working_calendar != null)
                newproject.Calendar = Deserialize(project.working_calendar);
            // The project's CalendarProxy becomes the calendar for every time point read later,
            // including those with no explicit calendar in the XML.
            defaultCalendar = newproject.CalendarProxy;

            resourcesIds = new Dictionary<string, Resource>();
            externalRiskIds = new Dictionary<string, ExternalRisk>();
            if (project.resource != null){
                foreach (XMLEntities.Resource elem in project.resource){
                    Resource resource_obj = Deserialize(elem);
                    // Dictionary.Add throws when two resources share an id.
                    resourcesIds.Add(elem.id, resource_obj);
                    newproject.ResourcePool.Add(resource_obj);
                }
            }
            if (project.externalRisk != null)
            {
                foreach (XMLEntities.ExternalRisk elem in project.externalRisk)
                {
                    ExternalRisk resource_obj = Deserialize(elem);
                    externalRiskIds.Add(elem.id, resource_obj);
                    newproject.ExternalRiskPool.Add(resource_obj);
                }
            }
            // Clearing the base first means the project's own start is built with a null base;
            // entity starts read afterwards are based on it.
            projectStartDate = null;
            MetaEntityHelper(project, newproject);
            projectStartDate = newproject.Start;


            if (project.wbs != null) newproject.WbsSummaryRoot = this.Deserialize(project.wbs, newproject); 
            if (project.bbs != null) newproject.BbsSummaryRoot = this.Deserialize(project.bbs, newproject);
            if (project.milestone != null)
                foreach (XMLEntities.Milestone elem in project.milestone) newproject.Milestones.Add(Deserialize(elem, newproject));
            // Read after milestones and both trees because relationship anchors resolve through
            // milestonesIds and serializedIds.
            if (project.relationships != null)
                foreach (XMLEntities.Relationship elem in project.relationships) newproject.Relationships.Add(Deserialize(elem));
            if (project.probabilistic_relationships != null)
                foreach (XMLEntities.ProbabilisticRelationship elem in project.probabilistic_relationships) newproject.ProbabilisticRelationships.Add(Deserialize(elem));
            if (project.conditional_relationships != null)
                foreach (XMLEntities.ConditionalRelationship elem in project.conditional_relationships) newproject.ConditionalRelationships.Add(Deserialize(elem));

            newproject.PlannedFinish = project.planned_finish;
            newproject.WbsPlannedFinish = project.wbs_planned_finish;
            newproject.BbsPlannedFinish = project.bbs_planned_finish;

            // Fiilter bad resource association
            Dictionary<ProjectEntity, List<ResourceAssociation>> dicAssociationsToRemove = new Dictionary<ProjectEntity,List<ResourceAssociation>>();
            // First pass only records what to remove. For each summary with a parent, and for each
            // task, it collects the associations whose resource id also appears on the parent
            // summary's associations. Because removal waits for the second pass, every comparison
            // sees lists as loaded. For example, with resource R on the root, a child summary and
            // a task under that child, both the child and the task lose R.
            ProjectWbsNavigator.Navigate(newproject, delegate (Summary s)
            {
                if (s.ParentSummary != null)
                {
                    List<Guid> parentResources = new List<Guid>();
                    List<ResourceAssociation> resourcesToRemove = new List<ResourceAssociation>();
                    foreach (ResourceAssociation ra in s.ParentSummary.Resources)
                        parentResources.Add(ra.Resource.Id);
                    foreach (ResourceAssociation ra in s.Resources)
                    {
                        if (parentResources.Contains(ra.Resource.Id))
                            resourcesToRemove.Add(ra);
                    }

                    dicAssociationsToRemove[s] = resourcesToRemove;
                }
                return true;
            }
            , delegate (Task t)
            {
                // Tasks are taken to always have a parent summary; only the summary delegate
                // checks for a missing parent.
                Summary parent = t.ParentSummary;
                List<Guid> parentResources = new List<Guid>();
                List<ResourceAssociation> resourcesToRemove = new List<ResourceAssociation>();
                foreach (ResourceAssociation ra in parent.Resources)
                    parentResources.Add(ra.Resource.Id);
                foreach (ResourceAssociation ra in t.Resources)
                {
                    if (parentResources.Contains(ra.Resource.Id))
                        resourcesToRemove.Add(ra);
                }

                dicAssociationsToRemove[t] = resourcesToRemove;
            });

            // Second pass deletes the recorded associations. Entities without an entry, such as
            // the root summary, are skipped.
            ProjectWbsNavigator.Navigate(newproject, delegate (Summary s)
            {
                if (!dicAssociationsToRemove.ContainsKey(s))
                    return true;

                foreach (ResourceAssociation ra in dicAssociationsToRemove[s])
                {
                    s.Resources.Remove(ra);
                }

                return true;
            }
            , delegate (Task t)
            {
                if (!dicAssociationsToRemove.ContainsKey(t))
                    return;

                foreach (ResourceAssociation ra in dicAssociationsToRemove[t])
                {
                    t.Resources.Remove(ra);
                }
            });

            return newproject;
        }

        /// <summary>
        /// Recursive: nested portfolios are added to Subprojects before projects. Each project
        /// resets the resource and risk tables and the default calendar, but the entity id table is
        /// shared, so ids must be unique across the whole portfolio.
        /// </summary>
        public ProjectPortfolio Deserialize(XMLEntities.Portfolio projectPortfolio) {
            ProjectPortfolio result = new ProjectPortfolio();
            MetaEntityHelper(projectPortfolio, result);
            if (projectPortfolio.portfolio != null) {
                foreach (XMLEntities.Portfolio port in projectPortfolio.portfolio){
                    result.Subprojects.Add(this.Deserialize(port));
                }
            }
            if (projectPortfolio.project != null) {
                foreach (XMLEntities.Project proj in projectPortfolio.project) {
                    result.Subprojects.Add(this.Deserialize(proj));
                }
            }
            return result;
        }

        /// <summary>
        /// Only TASK and MILESTONE map to model anchor types; any other value throws.
        /// </summary>
        private AnchorType GetModelAnchorType(XMLEntities.AnchorType serializableAnchorType)
        {
            switch(serializableAnchorType)
            {
                case XMLEntities.AnchorType.TASK:
                    return AnchorType.Task;
                case XMLEntities.AnchorType.MILESTONE:
                    return AnchorType.Milestone;
                default:
                    throw new Exception("inconsistent data in Incoming Relationship: Anchor type not supported.");
            }
        }

        /// <summary>
        /// Fills the fields every meta entity shares and registers the entity under its XML id
        /// before its associations and start are read. Responsible must be a SID string in a form
        /// SecurityIdentifier accepts; an empty or missing value leaves no responsible user.
        /// </summary>
        private void MetaEntityHelper(XMLEntities.MetaEntity entity, MetaEntity rv){
            rv.Project = currentProject;
            rv.Name = CorrectString(entity.name);
            rv.Id = new Guid(entity.id);
            // Time risk documentation starts empty; the schema metadata pass supplies it for
            // leaves and summaries.
            rv.TimeRiskDocumentation = null;
            if (entity.responsible != null && entity.responsible != "")
                rv.Responsible = new User(new System.Security.Principal.SecurityIdentifier(entity.responsible));
            serializedIds.Add(entity.id, rv);
            if (entity.external_risk_association != null)
                foreach (XMLEntities.ExternalRiskAssociation extralRiskAssoc in entity.external_risk_association) {
                    // Each association looks up its external risk in externalRiskIds, so the
                    // project's external risk pool must already be read.
                    rv.ExtarlRisks.Add(Deserialize(extralRiskAssoc));
                }
            // Uses projectStartDate as base. Task, benefit and summary overloads then overwrite
            // this Start with one based on project.Start.
            rv.Start = Deserialize(entity.start);
        }

        /// <summary>
        /// Rebuilds the step markers of a leaf from its step elements, sorted by end position, and
        /// needs at least one step. The code indexes markers as if each StepSplit appends the next
        /// marker.
        /// </summary>
        private void StepHelper(XMLEntities.LeafEntity entity, LeafEntity rv){
            XMLEntities.Step[] steps = entity.step;

            // Sorting the steppers
            Array.Sort(steps, delegate (XMLEntities.Step x, XMLEntities.Step y)
            {
                return (int)(x.end_position - y.end_position);
            });
            
            // If the first step ends after zero, marker 0 stays as it was. Each step but the last
            // splits at its end and fills marker j+1. For example, ends 2, 5 and 8 split at 2 and
            // 5, fill markers 1 and 2, and name marker 3 from the last step.
            if (steps[0].end_position > 0)
            {
                for (int j = 0; j < steps.Length - 1; j++)
                {
                    XMLEntities.Step step = steps[j];
                    rv.StepSplit(step.end_position);
                    rv.StepMarkers[j + 1].CostPercent = step.cost_percent;
                    rv.StepMarkers[j + 1].Name = CorrectString(step.name);
                }
                rv.StepMarkers[steps.Length].Name = CorrectString(steps[steps.Length - 1].name);
            }
            else
            {
                // A first step ending at zero describes marker 0 itself. Middle steps split and
                // fill marker j. For example, ends 0, 4 and 9 give marker 0 from the first, a
                // split at 4 for marker 1, and marker 2 named from the last step.
                rv.StepMarkers[0].Name = CorrectString(steps[0].name);
                rv.StepMarkers[0].CostPercent = steps[0].cost_percent;
                for (int j = 1; j < steps.Length - 1; j++)
                {
					XMLEntities.Step step = steps[j];
                    rv.StepSplit(step.end_position);
                    rv.StepMarkers[j].CostPercent = step.cost_percent;
                    rv.StepMarkers[j].Name = CorrectString(step.name);
                }
                rv.StepMarkers[steps.Length - 1].Name = CorrectString(steps[steps.Length - 1].name);
            }

            // Called once, after all splits and marker data are set.
            rv.UpdateStepsOrder();
        }

        /// <summary>
        /// The milestone is registered before its fields are read, and a repeated id throws. Both
        /// dates are based on project.Start. Without a fixed start date, the estimated date object
        /// is reused as the fixed date.
        /// </summary>
        private Milestone Deserialize(XMLEntities.Milestone ms, Project project){
            Milestone m = new Milestone();
            milestonesIds.Add(ms.id, m);
            m.EstimatedDate = Deserialize(ms.date, project.Start);
            m.Id = new Guid(ms.id);
            m.Name = CorrectString(ms.name);
            if (ms.fixed_start_date != null)
                m.FixedStartDate = Deserialize(ms.fixed_start_date, project.Start);
            else
                m.FixedStartDate = m.EstimatedDate;
            m.FixedStart = ms.fixed_start;
            return m;
        }

        /// <summary>
        /// A MILESTONE reference returns the milestone itself. A LEAF reference returns the step
        /// marker at index anchor of that leaf, so anchor must be a valid marker index. PROJECT and
        /// unknown types throw.
        /// </summary>
        private RelationshipAnchor Deserialize(XMLEntities.AnchorReference anc){
            switch(anc.type){
                case XMLEntities.AnchorReferenceType.PROJECT:
                    throw new Exception("Still not implemented!");
                case XMLEntities.AnchorReferenceType.MILESTONE:
                    return milestonesIds[anc.target_id];
                case XMLEntities.AnchorReferenceType.LEAF:
                    LeafEntity le = (LeafEntity)serializedIds[anc.target_id];
                    return le.StepMarkers[anc.anchor];
                default:
                    throw new Exception("Incorrect XML format.");
            }
        }

        /// <summary>
        /// The tracking state is written to the first entry of To, which is read only after
        /// ToAnchor has been assigned.
        /// </summary>
        private SimpleRelationship Deserialize(XMLEntities.Relationship rel){
            SimpleRelationship result = new SimpleRelationship();
            result.Id = new Guid(rel.id);
            result.From = Deserialize(rel.from);
            result.ToAnchor = Deserialize(rel.to);
            result.Lag = rel.lag;
            result.To[0].TrackingBranchSatate = Util.Serialization.ConvertEnums<XMLEntities.TrackingBranchState, BranchState>(rel.tracking_state);
            return result;
        }

        /// <summary>
        /// Each target becomes an association built with this relationship, so every branch keeps
        /// its own probability, lag and tracking state.
        /// </summary>
        private ProbabilisticRelationship Deserialize(XMLEntities.ProbabilisticRelationship rel){
            ProbabilisticRelationship result = new ProbabilisticRelationship();
            result.Id = new Guid(rel.id);
            result.From = Deserialize(rel.from);
            foreach(XMLEntities.ProbabilisticAnchorReference anc in rel.to){
                result.To.Add(Deserialize(anc, result));
            }
            return result;
        }

        private ProbabilisticAssociation Deserialize(XMLEntities.ProbabilisticAnchorReference anc, ProbabilisticRelationship rel){
            ProbabilisticAssociation result = new ProbabilisticAssociation(rel);
            result.Anchor = Deserialize(anc.anchor);
            result.Probability = anc.probability;
            result.Lag = anc.lag;
            result.TrackingBranchSatate = Util.Serialization.ConvertEnums<XMLEntities.TrackingBranchState, BranchState>(anc.tracking_state);
            return result;
        }

        private ConditionalRelationship Deserialize(XMLEntities.ConditionalRelationship rel) {
            ConditionalRelationship result = new ConditionalRelationship();
            result.Id = new Guid(rel.id);
            result.From = Deserialize(rel.from);
            foreach (XMLEntities.ConditionalAnchorReference anc in rel.to) {
                result.To.Add(Deserialize(anc, result));
            }
            return result;
        }

        /// <summary>
        /// The lower and upper limits use the one-argument time point overload, so dynamic limits
        /// are based on the project start.
        /// </summary>
        private ConditionalAssociation Deserialize(XMLEntities.ConditionalAnchorReference anc, ConditionalRelationship rel) {
            ConditionalAssociation result = new ConditionalAssociation(rel);
            result.Anchor = Deserialize(anc.anchor);
            result.LimitInferior = Deserialize(anc.limit_inferior);
            result.LimitSuperior = Deserialize(anc.limit_superior);
            result.Lag = anc.lag;
            result.TrackingBranchSatate = Util.Serialization.ConvertEnums<XMLEntities.TrackingBranchState, BranchState>(anc.tracking_state);
            return result;
        }

        /// <summary>
        /// Starts from a calendar made by the factory, so the factory must be set before any
        /// project with a calendar is read. Day-off weekdays, non-working intervals and working
        /// intervals are applied in that order.
        /// </summary>
        public WorkingCalendar Deserialize(XMLEntities.Calendar cal) {
            WorkingCalendar calendar = calendarFactory.NewCalendar();
            if (cal.non_working_week_days != null) {
                foreach (XMLEntities.week_day_type nonWorkingDay in cal.non_working_week_days) {
                    // The weekday enum value is matched to DayOfWeek by name, ignoring case, so
                    // each XML weekday name must spell a DayOfWeek member; otherwise Enum.Parse
                    // throws.
                    calendar.AddDayOff((DayOfWeek)Enum.Parse(typeof(DayOfWeek), nonWorkingDay.ToString(), true));
                }
            }
            if (cal.non_working_days != null) {
                foreach (XMLEntities.TimeInterval interval in cal.non_working_days) {
                    calendar.AddAsNonWorkingDay(new Interval<DateTime>(interval.from, interval.to));
                }
            }
            if (cal.working_days != null) {
                foreach (XMLEntities.TimeInterval interval in cal.working_days) {
                    calendar.AddAsWorkingDay(new Interval<DateTime>(interval.from, interval.to));
                }
            }
            return calendar;
        }

        private Resource Deserialize(XMLEntities.Resource res){
            Resource rv = new Resource();
            rv.Id = new Guid(res.id);
            rv.Name = CorrectString(res.name);
            rv.MaxUnits = res.max_units;
            rv.Cost = res.cost;
            rv.CostPerUse = res.cost_per_use;
            rv.Colour = res.colour;
            rv.Local = res.local;
            // A time value outside the six listed cases leaves Time at the Resource default.
            switch(res.time){
                case XMLEntities.ResourceTime.USE:
                    rv.Time = Resource.TimeUnit.Use;
                    break;
                case XMLEntities.ResourceTime.HOUR:
                    rv.Time = Resource.TimeUnit.Hour;
                    break;
                case XMLEntities.ResourceTime.DAY:
                    rv.Time = Resource.TimeUnit.Day;
                    break;
                case XMLEntities.ResourceTime.WEEK:
                    rv.Time = Resource.TimeUnit.Week;
                    break;
                case XMLEntities.ResourceTime.MONTH:
                    rv.Time = Resource.TimeUnit.Month;
                    break;
                case XMLEntities.ResourceTime.YEAR:
                    rv.Time = Resource.TimeUnit.Year;
                    break;
            }
            return rv;
        }

        /// <summary>
        /// A missing tracking element gives a default TrackingProperties instead of null. The three
        /// enum fields are converted with the shared ConvertEnums helper.
        /// </summary>
        private ProjectModel.Tracking.TrackingProperties Deserialize(XMLEntities.TrackingProperties p){
            if(p == null)
                return new ProjectModel.Tracking.TrackingProperties(); 
            return new ProjectModel.Tracking.TrackingProperties(){
                ActualCost = p.actual_cost,
                CostEarnedValue = p.cost_earned_value,
                CummulatedDelay = p.cummulated_delay,
                ReportedDelay = p.cummulated_delay,
                CummulatedWorkingHours = p.cummulated_working_hours,
                CurrentStep = p.current_step,
                Discared = p.discared,
                FinishReported = p.finish_reported,
                LastReport = p.last_report,
                LastReportPostStatus = Util.Serialization.ConvertEnums<XMLEntities.TaskStates, Tracking.Common.TaskStates>(p.last_report_post_status),
                LastReportPrevStatus = Util.Serialization.ConvertEnums<XMLEntities.TaskStates, Tracking.Common.TaskStates>(p.last_report_prev_status),
                LastRequestDate = p.last_request_date,
                LastRequestKind = Util.Serialization.ConvertEnums<XMLEntities.TrackingEvent, Tracking.Common.TrackingEventKind>(p.last_request_kind),
                LastRequestedStep = p.last_requested_step,
                StartReported = p.start_reported,
                Status = Util.Serialization.ConvertEnums<XMLEntities.TaskStates, Tracking.Common.TaskStates>(p.status),
                TimeEarnedValue = p.time_earned_value,
            };
        }

        /// <summary>
        /// Task variant: splitters become TaskResourceSplitter instances bound to the task. The
        /// resource id must already be in resourcesIds.
        /// </summary>
        private IList<ResourceAssociation> Deserialize(XMLEntities.ResourceReference[] resources, Task task){
            IList<ResourceAssociation> result = new List<ResourceAssociation>();
            foreach (XMLEntities.ResourceReference resource in resources){
                ResourceAssociation asoc = new ResourceAssociation(resourcesIds[resource.resource_unique_id]);
                if (resource.splitters != null)
                    asoc.Splitters = Deserialize(resource.splitters, task);
                result.Add(asoc);
            }
            return result;
        }

        /// <summary>
        /// Summary variant of the overload above; only the splitter type differs.
        /// </summary>
        private IList<ResourceAssociation> Deserialize(XMLEntities.ResourceReference[] resources, Summary summary)
        {
            IList<ResourceAssociation> result = new List<ResourceAssociation>();
            foreach (XMLEntities.ResourceReference resource in resources)
            {
                ResourceAssociation asoc = new ResourceAssociation(resourcesIds[resource.resource_unique_id]);
                if (resource.splitters != null)
                    asoc.Splitters = Deserialize(resource.splitters, summary);
                result.Add(asoc);
            }
            return result;
        }

        private ICollection<ResourceSplitter> Deserialize(XMLEntities.ResourceSplitter[] splitters, Summary summary){
            // A LinkedList keeps the splitters in XML order. Splitter times use the one-argument
            // overload, so they are based on the project start.
            ICollection<ResourceSplitter> result = new LinkedList<ResourceSplitter>();
            foreach (XMLEntities.ResourceSplitter splitter in splitters){
                result.Add(new SummaryResourceSplitter(summary, Deserialize(splitter.time), splitter.units));
            }
            return result;
        }

        private ICollection<ResourceSplitter> Deserialize(XMLEntities.ResourceSplitter[] splitters, Task task){
            ICollection<ResourceSplitter> result = new LinkedList<ResourceSplitter>();
            foreach (XMLEntities.ResourceSplitter splitter in splitters){
                result.Add(new TaskResourceSplitter(task, Deserialize(splitter.time), splitter.units));
            }
            return result;
        }

        /// <summary>
        /// The referenced external risk must be in the current project's pool, or the lookup
        /// throws. A risk type other than the two listed leaves RiskType at its default.
        /// </summary>
        private ExternalRiskAssociation Deserialize(XMLEntities.ExternalRiskAssociation extralRiskAssoc)
        {
            ExternalRiskAssociation result = new ExternalRiskAssociation();
            result.ExternalRisk = externalRiskIds[extralRiskAssoc.external_risk_unique_id];
            result.Risk = Deserialize(extralRiskAssoc.risk);
            result.Muted = extralRiskAssoc.mute;
            result.Id = new Guid(extralRiskAssoc.id);
            result.IsConverted = extralRiskAssoc.is_converted;
           
            switch (extralRiskAssoc.external_risk_type)
            {
                case XMLEntities.ExternalRiskAssociationExternal_risk_type.CostRisk:
                    result.RiskType = ExternalRiskType.CostRisk;
                    break;
                case XMLEntities.ExternalRiskAssociationExternal_risk_type.TimeRisk:
                    result.RiskType = ExternalRiskType.TimeRisk;
                    break;
            }
            return result;
        }

        private ProjectFileSystem Deserialize(XMLEntities.ProjectFileSystem xmlFileSystem)
        {
            // The file system keeps the stored timestamp, and each file element is converted and
            // added in order.
            ProjectFileSystem loadedDataFiles = new ProjectFileSystem(xmlFileSystem.timestamp);
            if(xmlFileSystem.ProjectFile!=null) {
                foreach(var xmlFile in xmlFileSystem.ProjectFile) {
                    loadedDataFiles.Internal_AddFile(Deserialize(xmlFile));
                }
            }
            return loadedDataFiles;
        }

        private ProjectFile Deserialize(XMLEntities.ProjectFile xmlDataFile)
        {
            // Only byte array contents produce a file; any other content type returns null.
            if(xmlDataFile.Contents.Item is Byte[]) {
                return new ProjectFile(xmlDataFile.name, xmlDataFile.group, xmlDataFile.timestamp, (byte[])xmlDataFile.Contents.Item);
            }
            return null;
        }


        /// <summary>
        /// Round-trips the text through UTF-16 little-endian bytes and clears every high byte equal
        /// to 0xFF. For example, U+FF41 is stored as bytes 41 FF and becomes 41 00, which is U+0041
        /// 'A'. Characters without a 0xFF high byte are unchanged.
        /// </summary>
        private String CorrectString(String str)
        {
            byte[] strData = Encoding.Unicode.GetBytes(str);
            for (int i = 1; i < strData.Length;i+=2 )
            {
                if(strData[i]==0xff) strData[i] = 0;
            }
            return Encoding.Unicode.GetString(strData);
        }
    }
}
