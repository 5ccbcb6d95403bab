/*
 * Converts the in-memory project model into the generated XML entity classes used for export. It
 * has one Serialize overload per model type and recurses from a schema or portfolio down through
 * projects, summary trees, leaves, steps, milestones, relationships, resources, calendars and
 * tracking data. The instance keeps maps from model objects to the id strings they were written
 * with. Relationship and association serializers resolve their targets through these maps, so each
 * target must already have been written by the same instance. A project call resets the resource,
 * external-risk and entity maps, but not the entity-id and milestone maps. Documentation,
 * commentary and tracking are gathered afterwards by walking the entity map, and MakeDatetimesUTC
 * is a separate static pass that normalizes exported timestamps in place.
 */
using System;
using XML = Selledor.Baseline.XMLEntities;
using Projects = Selledor.Baseline.ProjectModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using Selledor.Util;
using XMLEntities=Selledor.Baseline.XMLEntities;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Security.Common;
using Selledor.Utils.Time;
using Selledor.Baseline.XMLEntities;
using ProjectModel = Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.Parsers.XMLExport
{
	/// <summary>
	/// Stateful. The dictionaries at the end of the class carry ids from one Serialize call to the
	/// next, so the order of calls matters.
	/// </summary>
	public class PortfolioSerializer{
		/// <summary>
		/// Returns null when there is no documentation or neither text flavour is present. Either
		/// flavour may be null in the result.
		/// </summary>
		public XML.Documentation Serialize(Projects.Documentation doc){
			// A null input gives a null result, which leaves the optional XML element absent.
			if(doc == null){
				return null;
			}
			XML.DocumentationFields plainTextDocumentationFields = null;
			XML.DocumentationFields richTextDocumentationFields = null;
            if (doc.PlainText != null)
            {
                // Fields are copied one by one. A field added to the model type must also be added
                // here and in the rich-text block below, or it will not be exported.
                Projects.DocumentationFields pdf = doc.PlainText;
                plainTextDocumentationFields = new XML.DocumentationFields();
                plainTextDocumentationFields.assumptions = pdf.Assumptions;
                plainTextDocumentationFields.best = pdf.Best;
                plainTextDocumentationFields.challenges = pdf.Challenges;
                plainTextDocumentationFields.corrective_actions = pdf.CorrectiveActions;
                plainTextDocumentationFields.definition = pdf.Definition;
                plainTextDocumentationFields.probable = pdf.Probable;
                plainTextDocumentationFields.situation = pdf.Situation;
                plainTextDocumentationFields.worst = pdf.Worst;
            }
            if (doc.RichText != null)
            {
                Projects.DocumentationFields rdf = doc.RichText;
                richTextDocumentationFields = new XML.DocumentationFields();
                richTextDocumentationFields.assumptions = rdf.Assumptions;
                richTextDocumentationFields.best = rdf.Best;
                richTextDocumentationFields.challenges = rdf.Challenges;
                richTextDocumentationFields.corrective_actions = rdf.CorrectiveActions;
                richTextDocumentationFields.definition = rdf.Definition;
                richTextDocumentationFields.probable = rdf.Probable;
                richTextDocumentationFields.situation = rdf.Situation;
                richTextDocumentationFields.worst = rdf.Worst;
            }
            if ( richTextDocumentationFields != null || plainTextDocumentationFields != null)
            {
                XML.Documentation toReturnDocumentationTextFields = new XML.Documentation();
                toReturnDocumentationTextFields.plain_text = plainTextDocumentationFields;
                toReturnDocumentationTextFields.rich_text = richTextDocumentationFields;

                return toReturnDocumentationTextFields;
            }
            return null;
        }

        /// <summary>
        /// Copies the three estimates as given. A null risk throws NullReferenceException, unlike
        /// the documentation overload, which returns null.
        /// </summary>
        public XML.Risk Serialize(Projects.Risk risk){
            var rv = new XML.Risk();
            rv.best = risk.Best;
            rv.probable = risk.Probable;
            rv.worst = risk.Worst;
            return rv;
        }

        public XML.Distribution Serialize(Projects.Distribution dist)
        {
            var rv = new XML.Distribution();
            
            rv.profile = Serialization.ConvertEnums<Projects.DistributionProfile, XML.DistributionProfile>(dist.Profile);
            rv.percentiles = Serialization.ConvertEnums<Projects.DistributionPercentiles, XML.DistributionPercentiles>(dist.Percentiles);
            rv.probable_weight = Serialization.ConvertEnums<Projects.DistributionProbableWeight, XML.DistributionProbableWeight>(dist.ProbableWeight);

            // custom is copied first, and the same flag then decides below whether the
            // coefficients carry model values.
            rv.custom = dist.Custom;

            // Coefficients are written only for custom distributions. Otherwise they keep the XML
            // type's defaults.
            if (dist.Custom == true)
            {
                rv.best_coefficient = dist.BestCoefficient;
                rv.probable_coefficient = dist.ProbableCoefficient;
                rv.worst_coefficient = dist.WorstCoefficient;
                rv.stdev_coefficient = dist.StdevCoefficient;
            }

            return rv;
        }

        public XML.ExternalRisk Serialize(Projects.ExternalRisk erisk)
        {
            var rv = new XML.ExternalRisk();
            // This id string is what associations later carry as external_risk_unique_id.
            rv.id = erisk.Id.ToString();
            rv.name = erisk.Name;
            rv.colour = erisk.Colour;
            rv.mute = erisk.Muted;
            // The distribution overload reads dist.Profile directly, so a risk without a
            // distribution throws here.
            rv.distribution = Serialize(erisk.Distribution);
            // Registers the risk so that later associations can be resolved to its id. Serializing
            // the same risk twice on one project throws.
            externalRiskPool.Add(erisk, rv.id);
            return rv;
        }

        

        /// <summary>
        /// Static points are written as yyyy-MM-dd, dynamic points as their project day number, and
        /// infinities as the literals "-Inf" and "Inf" with STATIC type. Any other subtype leaves
        /// type at its default and Value unset.
        /// </summary>
        public XML.TimePoint Serialize (Utils.Time.TimePoint tp){
           var rv = new XML.TimePoint();
            if (tp is StaticTimePoint) {
                var stp = tp as StaticTimePoint; 
                rv.type = XML.TimePointType.STATIC;
                // Only the date part is kept, so any time of day on a static point is lost.
                rv.Value = stp.Date.ToString("yyyy-MM-dd");
			}
			else if( tp is DynamicTimePoint){
                var dtp = tp as DynamicTimePoint; 
                rv.type = XML.TimePointType.DYNAMIC;
                // For example, project day 12 is written as the text 12.
                rv.Value = dtp.ProjectDayNumber.ToString();
			}
			else if( tp is NegativeInfTimepoint){
                rv.type = XML.TimePointType.STATIC;
                rv.Value = "-Inf";
            }
            else if (tp is PositiveInfTimepoint)
            {
                rv.type = XML.TimePointType.STATIC;
                rv.Value = "Inf";
            }
            // A null time point also falls through every branch and yields an XML point with a
            // default type and no Value.
            return rv;
		}

		/// <summary>
		/// The call order matters. MetaEntityHelper registers the benefit in serializedIds and
		/// entityMap before StepHelper writes its steps. Its external-risk associations need the
		/// risks already present in externalRiskPool, which the project call fills first.
		/// </summary>
		public  XML.Benefit Serialize (Projects.Benefit benefit){
			var rv = new XML.Benefit ();
			MetaEntityHelper (rv , benefit);
			StepHelper (rv , benefit);
			rv.fixed_start = benefit.FixedStart;
            // fixed_start_date is set only for fixed-start benefits and stays null otherwise.
            if (benefit.FixedStart) {
				rv.fixed_start_date = this.Serialize (benefit.FixedStartDate);
			}

			rv.planned_cost = benefit.GetPlannedCost ();
			rv.planned_duration = benefit.GetPlannedDuration ();
			rv.distribution = Serialize (benefit.Distribution);
			rv.gain_muted = benefit.GainRiskMuted;
			// A benefit carries a single gain risk, where a task carries separate cost and
			// duration risks.
			rv.gain = Serialize (benefit.GetGainRisk ());
			rv.fixed_cost = benefit.FixedCost;
			rv.muted = benefit.Muted;
			rv.dirty = benefit.IsSessionDirty;

			return rv;
		}

        /// <summary>
        /// Same order as the benefit overload: shared entity fields first, then steps, then the
        /// task's own figures.
        /// </summary>
        public XML.Task Serialize(Projects.Task task)
        {
            var rv = new XML.Task();
            MetaEntityHelper(rv, task);
            StepHelper(rv, task);
            rv.fixed_start = task.FixedStart;
            if (task.FixedStart)
            {
                rv.fixed_start_date = this.Serialize(task.FixedStartDate);
            }

            rv.planned_cost = task.GetPlannedCost();
            rv.planned_duration = task.GetPlannedDuration();
            // Invariable cost and the impact-risk fields are exported only for tasks.
            rv.invariable_cost = task.GetInvariableCost();
            rv.distribution = Serialize(task.Distribution);
            rv.cost = Serialize(task.GetCostRisk());
            rv.duration = Serialize(task.GetDurationRisk());
            rv.cost_muted = task.CostRiskMuted;
            rv.duration_muted = task.DurationRiskMuted;
            rv.impact_risk = task.IsImpactRisk;
            rv.impact_risk_probability = task.ImpactRiskProbability;            
            // The resource window ends one day after the planned finish, so a splitter on the
            // finish day itself is still inside it.
            rv.resource_reference = Serialize (task.Resources, task, task.PlannedFinish.AddDays(1));
			rv.fixed_cost = task.FixedCost;
			rv.muted = task.Muted;
			rv.dirty = task.IsSessionDirty;

            return rv;
        }

        /// <summary>
        /// Walks the summary tree depth first, recursing through this overload for nested
        /// summaries. Children are split into three arrays by type, so the order between sibling
        /// tasks, benefits and summaries is lost in this part of the XML. SerializeMetadata writes
        /// that combined order separately.
        /// </summary>
        public XML.Summary Serialize (Projects.Summary summary)
        {
            var rv = new Selledor.Baseline.XMLEntities.Summary();
			MetaEntityHelper (rv, summary);

			// A summary uses its estimated finish plus one day as the resource window end.
			rv.resource_reference = Serialize (summary.Resources, summary as ProjectEntity, summary.EstimateFinishDate().AddDays(1));

			List<Selledor.Baseline.XMLEntities.Task> tasks = new List<Selledor.Baseline.XMLEntities.Task>();
			List<Selledor.Baseline.XMLEntities.Benefit> benefits = new List<Selledor.Baseline.XMLEntities.Benefit> ();
			List<Selledor.Baseline.XMLEntities.Summary> summaries  = new List<Selledor.Baseline.XMLEntities.Summary>();

			// A child that is not a task, benefit or summary is skipped without any error.
			foreach (var child in summary.Children) {
				if( child is Projects.Task){
					tasks.Add(this.Serialize (child as Projects.Task));
				}
				else if( child is Projects.Benefit){
					benefits.Add(this.Serialize (child as Projects.Benefit));
				}
				else if( child is Projects.Summary){
					summaries.Add(this.Serialize (child as Projects.Summary));
				}
			}

			// An empty group leaves its array null, so the element is omitted rather than written
			// empty.
			if (tasks.Count > 0) {
				rv.task = tasks.ToArray ();
			}
			if (benefits.Count > 0) {
				rv.benefit = benefits.ToArray ();
			}
			if (summaries.Count > 0) {
				rv.summary = summaries.ToArray ();
			}
			return rv;
		}

		/// <summary>
		/// Serializing the project first fills entityMap, which the metadata pass below depends on.
		/// Moving the metadata loop before it would emit nothing.
		/// </summary>
		public XML.Schema Serialize (ProjectSchema schema){   
			var rv = new XML.Schema ();
			rv.id = schema.Id.ToString ();
			rv.read_only = schema.ReadOnly;
            // Besides entityMap, this fills milestoneIds and serializedIds. The incoming and
            // outgoing relationship anchors below look up those maps.
            rv.project = Serialize(schema.Project);

            // snapshot_timestampSpecified tells XmlSerializer whether to write the optional value.
            // If it is false, the timestamp is omitted even when one is set.
            if (schema.Snapshot_timestamp != null)
            {
                rv.snapshot_timestamp = schema.Snapshot_timestamp.Value;
                rv.snapshot_timestampSpecified = true;
            }
            else
            {
                rv.snapshot_timestampSpecified = false;
            }

            XML.SchemaMetadata schemaMetadata = new XML.SchemaMetadata();
            rv.metadata = schemaMetadata;

            // 1) Metadata de entidades
            var entitiesMetadataList = new List<XML.LeafMetadata>();
            var summariesMetadataList = new List<XML.SummaryMetadata>();
            // The order of metadata entries follows dictionary enumeration of entityMap, not the
            // tree order.
            foreach (var meta in entityMap.Values)
            {
                // Entities that are neither leaves nor summaries, such as the project itself, get
                // no metadata.
                if (meta is Projects.LeafEntity)
                {
                    XML.LeafMetadata leafMetadata = SerializeMetadata((Projects.LeafEntity)meta);
                    if (leafMetadata != null)
                    {
                        entitiesMetadataList.Add(leafMetadata);
                    }
                }
                else if (meta is Projects.Summary)
                {
                    // Summary metadata is always produced, so the null check here never filters
                    // anything.
                    XML.SummaryMetadata summaryMetadata = SerializeMetadata((Projects.Summary)meta);
                    if (summaryMetadata != null)
                    {
                        summariesMetadataList.Add(summaryMetadata);
                    }
                }
            }
            // The container is created only when it has at least one entry, so a project with no
            // metadata leaves entities_metadata null.
            if (entitiesMetadataList.Count > 0 || summariesMetadataList.Count > 0)
            {
                rv.metadata.entities_metadata = new XML.MetaEntityMetadataCollection();
                if (entitiesMetadataList.Count > 0)
                {
                    rv.metadata.entities_metadata.leaf_metadata = entitiesMetadataList.ToArray();
                }

                if (summariesMetadataList.Count > 0)
                {
                    rv.metadata.entities_metadata.summary_metadata = summariesMetadataList.ToArray();
                }
            }            

            // 2) Metadata de milestones del project file
            var milestonesParentsList = new List<XML.MilestoneParent>();
            // Milestones without a parent are skipped. Each milestone with a parent yields one
            // MilestoneParent entry holding its parent's id and type.
            foreach (var ms in schema.Project.Milestones)
            {
                if (ms.Parent != null)
                {
                    XML.MilestoneParent msParent = new XML.MilestoneParent();
                    msParent.milestone_id = ms.Id.ToString();
                    msParent.parent_entity_id = ms.Parent.Id.ToString();

                    if (ms.Parent is Projects.Task)
                    {
                        msParent.parent_entity_type = XML.LeafEntityType.Task;
                    }
                    else if (ms.Parent is Projects.Benefit)
                    {
                        msParent.parent_entity_type = XML.LeafEntityType.Benefit;
                    }
                    else if (ms.Parent is Projects.Summary)
                    {
                        msParent.parent_entity_type = XML.LeafEntityType.Summary;
                    }
                    else
                    {
                        // A milestone whose parent is not a task, benefit or summary aborts the
                        // whole export.
                        throw new Exception("El Parent no es de ningun tipo conocido, che");
                    }

                    // A milestone with no tracking leaves tracking_info null, because the tracking
                    // overload returns null for null input.
                    msParent.tracking_info = Serialize(ms.Tracking);
                    milestonesParentsList.Add(msParent);
                }
            }
            if (milestonesParentsList.Count > 0)
            {
                schemaMetadata.milestones_parent = milestonesParentsList.ToArray();
            }


            // 3) Relationships
            var projectIncomingRelationshipsList = new List<XML.IncomingRelationship>();
            var projectOutgoingRelationshipsList = new List<XML.OutgoingRelationship>();
            
            // ConvertAll maps each relationship in list order and replaces the empty lists created
            // above. Anchors are resolved through this instance's maps, so every anchor must
            // belong to the project serialized above.
            projectIncomingRelationshipsList = schema.IncomingRelationships.ConvertAll(rel => this.Serialize(rel));
            projectOutgoingRelationshipsList = schema.OutgoingRelationships.ConvertAll(rel => this.Serialize(rel));

            // project_metadata is always created, even when both relationship lists are empty.
            rv.metadata.project_metadata = new XML.SchemaMetadataProject_metadata();
            if (projectIncomingRelationshipsList.Count > 0)
            {
                rv.metadata.project_metadata.incoming_relationships = projectIncomingRelationshipsList.ToArray();
            }
            if (projectOutgoingRelationshipsList.Count > 0)
            {
                rv.metadata.project_metadata.outgoing_relationships = projectOutgoingRelationshipsList.ToArray();
            }

            // Copied directly from the schema, next to the relationship lists.
            rv.metadata.project_metadata.time_earned_value = schema.TimeEarnedValue;

            // ProjectFileSystem is used without a null check, so the schema must always carry one.
            rv.metadata.project_filesystem = Serialize(schema.ProjectFileSystem);

            // 3) Metadata de ProjectProperties
            if (schema.ProjectProperties.Count > 0) {
                rv.metadata.properties = new PropertyElement[schema.ProjectProperties.Count];
                int i = 0;
                // The array index follows dictionary enumeration order, so property order in the
                // output is not guaranteed to be stable.
                foreach (string key in schema.ProjectProperties.Keys) {
                    rv.metadata.properties[i] = new PropertyElement();
                    rv.metadata.properties[i].name = key;
                    rv.metadata.properties[i].value = schema.ProjectProperties[key];
                    i++;
                }
            }

            // 4) Metadata de BinaryData
            if (schema.BinaryData.Count > 0)
            {
                // Same pattern as the properties: one BinaryEntry per key, with the key as name
                // and its data as Value.
                rv.metadata.binary_data = new BinaryEntry[schema.BinaryData.Count];
                int i = 0;
                foreach (string key in schema.BinaryData.Keys)
                {
                    rv.metadata.binary_data[i] = new BinaryEntry();
                    rv.metadata.binary_data[i].name = key;
                    rv.metadata.binary_data[i].Value = schema.BinaryData[key];
                    i++;
                }
            }

			return rv;
		}

        /// <summary>
        /// The source side is given only by project id and anchor id. Only the target anchor is
        /// resolved against the local maps.
        /// </summary>
        public XML.IncomingRelationship Serialize(Projects.IncomingRelationship rel)
        {
            var ir = new XML.IncomingRelationship();
            ir.source_project_id = rel.SourcePojectId.ToString();
            // date is copied as is. MakeDatetimesUTC does not visit relationship dates, so they
            // keep their original kind.
            ir.date = rel.Date;
            ir.at_project_level = rel.AtProjectLevel;
            ir.lag = rel.Lag;
            var sId = rel.SourceAnchorId;
            ir.source_anchor_id = rel.SourceAnchorId.ToString();
            ir.source_anchor_type = GetSerializableAnchorType(rel.SourceAnchorType);
            // The target anchor is optional, and a null one leaves the element out. A present one
            // must have been written by this instance, because it is resolved through milestoneIds
            // or serializedIds.
            if (rel.TargetAnchor != null)
            {
                ir.target_anchor = this.Serialize(rel.TargetAnchor);
            }
            return ir;
        }

        /// <summary>
        /// Mirrors the incoming case with source and target swapped. The remote target is given by
        /// ids, and the local source anchor is resolved.
        /// </summary>
        public XML.OutgoingRelationship Serialize(Projects.OutgoingRelationship rel)
        {
            var otr = new XML.OutgoingRelationship();
            otr.target_project_id = rel.TargetProjectId.ToString();
            otr.at_project_level = rel.AtProjectlevel;
            otr.lag = rel.Lag;
            var tId = rel.TargetAnchorId;
            otr.target_anchor_id = rel.TargetAnchorId.ToString();
            otr.target_anchor_type = GetSerializableAnchorType(rel.TargetAnchorType);
            if (rel.SourceAnchor != null)
            {
                otr.source_anchor = this.Serialize(rel.SourceAnchor);
            }
            return otr;
        }

        /// <summary>
        /// Only milestone and task anchors can be exported. Benefit anchors throw.
        /// </summary>
        private XML.AnchorType GetSerializableAnchorType(Projects.AnchorType modelAnchorType)
        {
            switch (modelAnchorType)
            {
                case Selledor.Baseline.ProjectModel.AnchorType.Milestone:
                    return XML.AnchorType.MILESTONE;
                case Selledor.Baseline.ProjectModel.AnchorType.Task:
                    return XML.AnchorType.TASK;                    
                case Selledor.Baseline.ProjectModel.AnchorType.Benefit:
                default:
                    throw new Exception("inconsistent data in Incoming Relationship: Anchor type not supported.");
            }
        }

        private XML.ExternalRiskAssociationMetadata[] SerializeExternalRiskAssociationMetadata(ICollection<Projects.ExternalRiskAssociation> associations)
        {
            // Null or empty input returns null, so the metadata element is omitted.
            if (associations == null || associations.Count == 0)
            {
                return null;
            }

            var rasMetadataList = new List<XML.ExternalRiskAssociationMetadata>();
            foreach (var ra in associations)
            {
                // An association is exported as metadata only if it has documentation or a
                // non-empty commentary.
                if (ra.RiskDocumentation != null || (ra.Commentary != null && ra.Commentary != ""))
                {
                    var raMetadata = new XML.ExternalRiskAssociationMetadata();
                    raMetadata.commentary = ra.Commentary;
                    raMetadata.external_risk_association_id = ra.Id.ToString();
                    // When only a commentary exists, RiskDocumentation is null here and the
                    // documentation overload returns null for it.
                    raMetadata.risk_documentation = this.Serialize(ra.RiskDocumentation);
                    rasMetadataList.Add(raMetadata);
                }
            }
            if (rasMetadataList.Count > 0)
            {
                return rasMetadataList.ToArray();
            }
            return null;
        }

        private XML.LeafMetadata SerializeMetadata(Projects.LeafEntity leaf)
        {
            XML.ExternalRiskAssociationMetadata[] exRiskMetadata = SerializeExternalRiskAssociationMetadata(leaf.ExtarlRisks);
            XML.Documentation timeDoc = this.Serialize(leaf.TimeRiskDocumentation);
            XML.Documentation costDoc = this.Serialize(leaf.CostRiskDocumentation);
            // All four parts are computed before the check below decides whether the leaf gets any
            // metadata.
            XML.TrackingProperties trackingPropertiesMetadata = Serialize(leaf.Tracking);

            // Leaf metadata is emitted only when at least one of tracking, risk metadata,
            // documentation or a non-empty commentary exists. Otherwise null is returned and the
            // leaf is omitted.
            if(trackingPropertiesMetadata != null || exRiskMetadata != null || timeDoc != null || costDoc != null || (leaf.Commentary != null && leaf.Commentary != "")){
                var leafMetadata = new XML.LeafMetadata();
                leafMetadata.entity_id = leaf.Id.ToString();
                leafMetadata.commentary = leaf.Commentary; 
                leafMetadata.tracking_info = trackingPropertiesMetadata;
                leafMetadata.time_risk_documentation = timeDoc;
                leafMetadata.cost_risk_documentation = costDoc;
                leafMetadata.external_risk_associations_metadata = exRiskMetadata;
                return leafMetadata;
            }            
            return null;
        }

        private XML.SummaryMetadata SerializeMetadata(Projects.Summary summ)
        {
            // Built for every summary, even one that holds only its children list.
            XML.SummaryMetadata summaryMetadata = new XML.SummaryMetadata();
            summaryMetadata.folded = summ.IsFolded;
            summaryMetadata.entity_id = summ.Id.ToString();
            summaryMetadata.time_risk_documentation = this.Serialize(summ.TimeRiskDocumentation);
            summaryMetadata.cost_risk_documentation = this.Serialize(summ.CostRiskDocumentation);
            summaryMetadata.external_risk_associations_metadata = SerializeExternalRiskAssociationMetadata(summ.ExtarlRisks);
            summaryMetadata.commentary = summ.Commentary;
            // Children keep model order. A child of any other type gets a SummaryChildren entry
            // with the default type.
            summaryMetadata.children = new XML.SummaryChildren[summ.Children.Count];
            // Example: a summary whose children are a task, a summary and a benefit, in that
            // order, gets entries typed Task, Summary and Benefit at indexes 0 to 2.
            for (int i = 0; i < summ.Children.Count; i++)
            {
                summaryMetadata.children[i] = new XML.SummaryChildren();
                var child = summ.Children[i];
                summaryMetadata.children[i].id = child.Id.ToString();
                if (child is Projects.Summary)
                {
                    summaryMetadata.children[i].type = XML.LeafEntityType.Summary;
                }
                else if (child is Projects.Task)
                {
                    summaryMetadata.children[i].type = XML.LeafEntityType.Task;
                }
                else if (child is Projects.Benefit)
                {
                    summaryMetadata.children[i].type = XML.LeafEntityType.Benefit;
                }
            }
            return summaryMetadata;
        }

		/// <summary>
		/// Runs in a fixed order: external risks, the project's own fields, the calendar,
		/// resources, the BBS and WBS trees, milestones, then the three kinds of relationships.
		/// Each step depends only on maps filled by the steps before it.
		/// </summary>
		public  XML.Project Serialize (Projects.Project project){
			// Each project resets the resource and external-risk pools and the entity map.
			// Association lookups therefore only resolve against the project being serialized.
			this.resourcePool = new Dictionary<Projects.Resource, string>();
			this.externalRiskPool = new Dictionary<Projects.ExternalRisk, string>();
            // In a portfolio this replaces the map created by the portfolio call, so entityMap
            // only holds the entities of the last project serialized.
            this.entityMap = new Dictionary<string, Projects.MetaEntity>();

			int i;
			var rv =	new Selledor.Baseline.XMLEntities.Project ();
			rv.externalRisk = new Selledor.Baseline.XMLEntities.ExternalRisk [project.ExternalRiskPool.Count];
			
			i = 0;
			// External risks must be serialized before MetaEntityHelper and the trees below.
			// Serializing an association looks up externalRiskPool, and a risk not yet added
			// throws KeyNotFoundException.
			foreach (var item in project.ExternalRiskPool) {
				rv.externalRisk [i++] = Serialize (item);
			}
			
			MetaEntityHelper (rv, project);

			// The calendar proxy is cast to WorkingCalendar, so any other implementation throws
			// InvalidCastException.
			rv.working_calendar = Serialize ((WorkingCalendar)project.CalendarProxy);

			rv.resource = new Selledor.Baseline.XMLEntities.Resource [project.ResourcePool.Count];
			i = 0;
			foreach (var item in project.ResourcePool) {
				rv.resource [i++] = Serialize (item);
			}

			// BBS is written before WBS. Each call walks its whole summary tree and registers
			// every entity it meets.
			rv.bbs = Serialize (project.BbsSummaryRoot);
			rv.wbs = Serialize (project.WbsSummaryRoot);

			// Milestones are registered in milestoneIds here, so relationships that anchor on them
			// must be serialized after this loop.
			var milestones = new Selledor.Baseline.XMLEntities.Milestone[project.Milestones.Count];
			i = 0;
			foreach (var path in project.Milestones) {
				milestones [i++] = Serialize (path);
			}
			rv.milestone = milestones;

			// Relationship arrays are left null when empty, while milestone, resource and
			// external-risk arrays are always set, possibly with zero length.
			if (project.Relationships.Count > 0) {
				var relationships = new Selledor.Baseline.XMLEntities.Relationship[project.Relationships.Count];
				i = 0;
				foreach (var path in project.Relationships) {
					relationships [i++] = Serialize (path);
				}
				rv.relationships = relationships;
			}
				
			if (project.ProbabilisticRelationships.Count > 0) {
				var probabilistic_relationships = new Selledor.Baseline.XMLEntities.ProbabilisticRelationship[project.ProbabilisticRelationships.Count];
				i = 0;
				foreach (var probRel in project.ProbabilisticRelationships) {
					probabilistic_relationships [i++] = Serialize (probRel);
				}
				rv.probabilistic_relationships = probabilistic_relationships;
			}

			if (project.ConditionalRelationships.Count > 0) {
				var conditional_relationships = new Selledor.Baseline.XMLEntities.ConditionalRelationship[project.ConditionalRelationships.Count];
				i = 0;
				foreach (var conRel in project.ConditionalRelationships) {
					conditional_relationships [i++] = Serialize (conRel);
				}
				rv.conditional_relationships = conditional_relationships;
			}               

            // The three finish dates are copied unconverted. MakeDatetimesUTC converts them later
            // if they are not marked UTC.
            rv.planned_finish = project.PlannedFinish;
            rv.wbs_planned_finish = project.WbsPlannedFinish;
            rv.bbs_planned_finish = project.BbsPlannedFinish;

			return rv;
		}

		public  XML.Portfolio Serialize (Projects.ProjectPortfolio portfolio){
			this.entityMap = new Dictionary<string, Projects.MetaEntity>();
			var rv = new Selledor.Baseline.XMLEntities.Portfolio ();
			MetaEntityHelper (rv, portfolio);

			// Both arrays are sized to the full subproject count, so each holds trailing null
			// slots for entries of the other kind.
			var portfolios = new Selledor.Baseline.XMLEntities.Portfolio[portfolio.Subprojects.Count];
			var projects = new Selledor.Baseline.XMLEntities.Project[portfolio.Subprojects.Count];
			// Two counters fill each array from index 0. For example, subprojects [project A,
			// portfolio P, project B] give projects [A, B, null] and portfolios [P, null, null].
			int indexPortfolio = 0, indexProject = 0;

			// A subproject of any other type is skipped and takes no slot.
			foreach (var child in portfolio.Subprojects) {
				if( child is Projects.ProjectPortfolio){
					portfolios [indexPortfolio++] = this.Serialize (child as Projects.ProjectPortfolio);
				}
				else if( child is Projects.Project){
					projects [indexProject++] = this.Serialize (child as Projects.Project);
				}
			}

			rv.portfolio = portfolios;
			rv.project = projects;

			return rv;
		}

		/// <summary>
		/// Writes the fields every entity shares and registers the entity in the id maps. Each
		/// entity overload calls this first, before anything that looks the entity up.
		/// </summary>
		private void MetaEntityHelper (XML.MetaEntity rv, Projects.MetaEntity entity){
			rv.name = entity.Name;
			rv.id = entity.Id.ToString ();
			// Throws on a duplicate entity. entityMap, by contrast, silently overwrites entries
			// that share an id string.
			this.serializedIds.Add (entity, rv.id);
			entityMap[entity.Id.ToString()] = entity;
			if (entity.Responsible != null) {
				// The responsible user is written by Sid, not by name.
				rv.responsible = entity.Responsible.Sid.ToString();
			}

			var externalRiskAssociations = new List<XML.ExternalRiskAssociation>();
			// External risk associations need their ExternalRisk already in externalRiskPool.
			foreach (var ra in entity.ExtarlRisks) {
				externalRiskAssociations.Add (this.Serialize (ra));
			}
			if (externalRiskAssociations.Count > 0) { 
				rv.external_risk_association = externalRiskAssociations.ToArray ();
			}
			// start is written last, through the TimePoint overload, so a null start yields an
			// empty point.
			rv.start = this.Serialize (entity.Start);
		}

		private void StepHelper (XML.LeafEntity rv, Projects.LeafEntity entity){
            // Steps keep model order, which the anchor index in relationships relies on.
            XML.Step[] steps = new XML.Step[entity.StepMarkers.Count];
			int i = 0;
			foreach (var step in entity.StepMarkers) {
				steps [i++] = this.Serialize (step);
			}
			// An entity with no step markers gets an empty step array, not null.
			rv.step = steps;
		}

        private XML.Step Serialize(Projects.StepMarker step)
        {
            var rv = new XML.Step();
            rv.name = step.Name;
            // Position and cost percent come from the marker's getter methods, and no range is
            // enforced here.
            rv.end_position = step.GetPosition();
            rv.cost_percent = step.GetCostPercent();
            return rv;
        }

        private XML.Milestone Serialize (Projects.Milestone ms){
            var rv = new XML.Milestone();
			// The exported date is the estimated date, not the fixed start date.
			rv.date = this.Serialize (ms.EstimatedDate);
            rv.id = ms.Id.ToString();
            rv.name = ms.Name;
            rv.fixed_start = ms.FixedStart;
            // The fixed start date is only written when the milestone has a fixed start.
            rv.fixed_start_date =  rv.fixed_start ? this.Serialize(ms.FixedStartDate): null;
            // This registration is the only thing that lets the milestone be resolved later as a
            // relationship anchor.
            milestoneIds.Add (ms, rv.id);
            return rv;
        }
        
        private XML.ProbabilisticRelationship Serialize(Projects.ProbabilisticRelationship rel)
        {
            var rv = new XML.ProbabilisticRelationship();
            rv.from = this.Serialize(rel.From);
            rv.to = new XML.ProbabilisticAnchorReference[rel.To.Count];
            int i = 0;
            foreach (var to in rel.To)
            {
                // Each target is cast to ProbabilisticAssociation, so a target of another type
                // throws InvalidCastException.
                rv.to[i++] = this.Serialize((Projects.ProbabilisticAssociation)to);
            }
            rv.id = rel.Id.ToString();
            return rv;
        }

        private XML.ProbabilisticAnchorReference Serialize (Projects.ProbabilisticAssociation anc)
        {
            var rv = new XML.ProbabilisticAnchorReference();
            var outerAnchor = this.Serialize (anc.Anchor);
            rv.anchor = outerAnchor;
            // Probability and lag are copied as given, with no range check.
            rv.probability = anc.Probability;
            rv.lag = anc.Lag;
            rv.tracking_state = Serialization.ConvertEnums<BranchState, TrackingBranchState>(anc.TrackingBranchSatate);
            return rv;
        }

        private XML.ConditionalRelationship Serialize(Projects.ConditionalRelationship rel)
        {
            var rv = new XML.ConditionalRelationship();
            rv.from = this.Serialize(rel.From);
            rv.to = new XML.ConditionalAnchorReference[rel.To.Count];
            int i = 0;
            foreach (var to in rel.To)
            {
                // Same cast rule as for probabilistic targets: any other association type throws.
                rv.to[i++] = this.Serialize((Projects.ConditionalAssociation)to);
            }
            rv.id = rel.Id.ToString();
            return rv;
        }

        private XML.ConditionalAnchorReference Serialize(Projects.ConditionalAssociation anc)
        {
            var rv = new XML.ConditionalAnchorReference();
            var outerAnchor = this.Serialize(anc.Anchor);
            rv.anchor = outerAnchor;
            rv.limit_superior = this.Serialize(anc.LimitSuperior);
            rv.limit_inferior = this.Serialize(anc.LimitInferior);
            rv.lag = anc.Lag;
            rv.tracking_state = Serialization.ConvertEnums<BranchState, TrackingBranchState>(anc.TrackingBranchSatate);
            return rv;
        }

        private XML.Relationship Serialize(Projects.SimpleRelationship rel)
        {
            var rv = new XML.Relationship();
            // From and ToAnchor both resolve through milestoneIds or serializedIds. Unlike the
            // probabilistic and conditional forms, there is only one target anchor.
            rv.from = this.Serialize(rel.From);
            rv.to = this.Serialize(rel.ToAnchor);
            rv.id = rel.Id.ToString();
            // Lag is copied as given, and tracking state comes from the first entry of To.
            rv.lag = rel.Lag;
            // Only the tracking state of the first target is exported. This throws if To is empty.
            rv.tracking_state = Serialization.ConvertEnums<BranchState, TrackingBranchState>(rel.To[0].TrackingBranchSatate);
            return rv;
        }

        private XML.AnchorReference Serialize (Projects.RelationshipAnchor anc)
        {
            // An anchor of none of the handled types, including null, returns a reference with
            // default type, target and anchor.
            XML.AnchorReference rv  = new AnchorReference();
			if (anc is Projects.Milestone) {
                rv.type = XML.AnchorReferenceType.MILESTONE;
                // Throws KeyNotFoundException if the milestone was not first serialized by this
                // instance.
                rv.target_id = this.milestoneIds[(Projects.Milestone)anc];
                // A milestone reference always carries anchor index 0.
                rv.anchor = 0;
			}
            else if (anc is Projects.StepMarker) {
                rv.type = XML.AnchorReferenceType.LEAF;
                // The leaf must already be serialized, which holds when the WBS/BBS trees are
                // serialized before relationships.
                rv.target_id = this.serializedIds[((Projects.StepMarker)anc).Leaf];
                // The anchor is the step's zero-based position in its leaf's StepMarkers list. It
                // is -1 if the step is not in that list.
                rv.anchor = ((Projects.StepMarker)anc).Leaf.StepMarkers.IndexOf((Projects.StepMarker)anc);
            }            
            else if (anc is Projects.ProjectStepMarker) {
                throw new Exception("Still not implemented!");
            }
            return rv;
        }

		public XML.Calendar Serialize (WorkingCalendar calendar){
            var nwd = calendar.DefinedNonWorkingDaysAsIntervals();
            var wd = calendar.DefinedWorkingDaysAsIntervals();
		    var nwwd = calendar.DefinedDaysOff ();

            var rv = new XML.Calendar ();
            // An empty interval list leaves its array null, so the element is omitted.
            if (nwd.Count > 0) { 
				rv.non_working_days = new Selledor.Baseline.XMLEntities.TimeInterval[nwd.Count];
                int i = 0;
                foreach (var interval in nwd){
                    rv.non_working_days[i] = new XML.TimeInterval();
                    // Interval bounds are copied unconverted, and MakeDatetimesUTC converts them
                    // later.
                    rv.non_working_days[i].from = interval.Start;
                    rv.non_working_days[i].to = interval.End;
                    i++;
				}
			}
			if (wd.Count > 0) { 
                rv.working_days = new Selledor.Baseline.XMLEntities.TimeInterval[wd.Count];
                int i = 0;
                foreach (var interval in wd){
                    rv.working_days[i] = new XML.TimeInterval();
                    rv.working_days[i].from = interval.Start;
                    rv.working_days[i].to = interval.End;
                    i++;
				}
			}
		    // The weekday name is parsed case-insensitively into the XML weekday enum. The parse
		    // throws if the names do not match.
		    if (calendar.DefinedDaysOff ().Count > 0) {
				rv.non_working_week_days = new Selledor.Baseline.XMLEntities.week_day_type[calendar.DefinedDaysOff ().Count];
				int i = 0;
                foreach (var dw in calendar.DefinedDaysOff ()) {
					// Example: DayOfWeek.Sunday gives the name Sunday, which is parsed, ignoring
					// case, into the week_day_type member with that name.
					rv.non_working_week_days [i++] = (XML.week_day_type)Enum.Parse (typeof(week_day_type), Enum.GetName (typeof(System.DayOfWeek), dw), true);
				}
			}
			return rv;
		}
		private XML.TrackingProperties Serialize(Projects.Tracking.TrackingProperties p){
			if (p == null) { 
				return null;
			}
			// The status, previous and next report states and the request kind go through
			// ConvertEnums into the XML enums. The DateTime fields are copied unconverted and are
			// fixed later by MakeDatetimeUTC.
			return new XML.TrackingProperties(){
				actual_cost = p.ActualCost,
				cost_earned_value = p.CostEarnedValue,
				cummulated_delay = p.CummulatedDelay,
				cummulated_working_hours = p.CummulatedWorkingHours,
				current_step = p.CurrentStep,
				discared = p.Discared,
				finish_reported = p.FinishReported,
				last_report = p.LastReport,
				last_report_post_status = Serialization.ConvertEnums<Selledor.Baseline.Tracking.Common.TaskStates, XML.TaskStates>(p.LastReportPostStatus),
				last_report_prev_status = Serialization.ConvertEnums<Selledor.Baseline.Tracking.Common.TaskStates, XML.TaskStates>(p.LastReportPrevStatus),
				last_request_date = p.LastRequestDate,
                last_request_kind = Serialization.ConvertEnums<TrackingEventKind, XML.TrackingEvent>(p.LastRequestKind),				
				last_requested_step = p.LastRequestedStep,
				start_reported = p.StartReported,
                status = Serialization.ConvertEnums<Selledor.Baseline.Tracking.Common.TaskStates, XML.TaskStates>(p.Status),
				time_earned_value = p.TimeEarnedValue
            };
		}

		private XML.Resource Serialize (Projects.Resource res)
		{
            var rv = new XML.Resource ();
			rv.id = res.Id.ToString ();
			rv.colour = res.Colour;
			rv.max_units = res.MaxUnits;
			rv.name = res.Name;
			rv.cost = res.Cost;
			rv.local = res.Local;
			rv.cost_per_use = res.CostPerUse;
			// USE is the fallback for a time unit not listed in the switch.
			rv.time = XML.ResourceTime.USE; //hack
            switch (res.Time)
            {
                case Projects.Resource.TimeUnit.Use : rv.time = XML.ResourceTime.USE;break;
                case Projects.Resource.TimeUnit.Hour : rv.time = XML.ResourceTime.HOUR;break;
                case Projects.Resource.TimeUnit.Day : rv.time = XML.ResourceTime.DAY;break;
                case Projects.Resource.TimeUnit.Week : rv.time = XML.ResourceTime.WEEK;break;
                case Projects.Resource.TimeUnit.Month : rv.time = XML.ResourceTime.MONTH;break;
                case Projects.Resource.TimeUnit.Year : rv.time = XML.ResourceTime.YEAR;break;
            }
            // Added after the element is built. The same resource twice within one project throws
            // from Dictionary.Add, because the pool is reset only per project.
            resourcePool.Add(res, rv.id);
            return rv;
		}

		/// <summary>
		/// Builds resource references whose splitters are clipped to the window from the entity
		/// start to dateEnd. Returns null when there are no associations at all.
		/// </summary>
		private XML.ResourceReference[] Serialize (IList<Projects.ResourceAssociation> references, Projects.ProjectEntity projectEntity, DateTime dateEnd)
		{
			List<XML.ResourceReference> referencesXML = new List<XML.ResourceReference> ();
			foreach (var reference in references) {
				XML.ResourceReference referenceXML = new XML.ResourceReference ();
				// The reference uses the resource's own id and does not look it up in
				// resourcePool.
				referenceXML.resource_unique_id = reference.Resource.Id.ToString ();
				List<XML.ResourceSplitter> splittersXML = new List<Selledor.Baseline.XMLEntities.ResourceSplitter> ();
                // Sorts a copy, so the model's splitter order is left unchanged while emitted
                // times ascend.
                var splitters = new List<Projects.ResourceSplitter>(reference.Splitters);
                splitters.Sort((a, b) => a.Time.CompareTo(b.Time));
				// Example: with splitters at days -2, 3, 8 and 15, the start at day 0 and dateEnd
				// at day 10, the output is day 3, day 8, then day 10 carrying the units of the
				// day-15 splitter, and the loop stops there.
				for (int i = 0; i < splitters.Count; i++) {					
					// Splitters before the entity start are dropped.
					if (splitters[i].Time.CompareTo (projectEntity.Start) >= 0) {
						var splitterXML = new XML.ResourceSplitter ();
						splitterXML.units = splitters[i].Units;						
						// The first splitter at or beyond dateEnd is emitted with its time clamped
						// to dateEnd, and the rest are skipped.
						if (splitters[i].Time.GetRealDate () >= dateEnd) { 
							splitterXML.time = Serialize (projectEntity.Start.NewTimePoint(dateEnd));
							splittersXML.Add (splitterXML);
							break;
						} else { 
							// The last splitter is always stamped with dateEnd rather than its own
							// time. For example, splitters at day 0 and day 5 with dateEnd at day
							// 10 emit times day 0 and day 10.
							if (i == splitters.Count - 1) {
								splitterXML.time = Serialize (projectEntity.Start.NewTimePoint(dateEnd));
								splittersXML.Add (splitterXML);
							} else { 
								splitterXML.time = Serialize (splitters[i].Time);
								splittersXML.Add (splitterXML);
							}
						}
					}						

				}
				// A reference whose splitters all fall before the start still gets an entry, with
				// an empty splitters array.
				referenceXML.splitters = splittersXML.ToArray ();
				referencesXML.Add (referenceXML);
			}
			if (referencesXML.Count == 0) {
				return null;
			}
			return referencesXML.ToArray ();
		}

		private XML.ResourceSplitter[] Serialize (ICollection<Projects.ResourceSplitter> splitters)
		{
			// Writes every splitter unclipped and in the collection's own order, unlike the
			// windowed overload above.
			var op = new XML.ResourceSplitter[splitters.Count];
			int i = 0;
			foreach (var s in splitters) {
                var re = new XML.ResourceSplitter();
				re.time = Serialize (s.Time);
				re.units = s.Units;

				op [i++] = re;
			}
			return op;
		}

		private XML.ExternalRiskAssociation Serialize (Projects.ExternalRiskAssociation externalRiskAssoc)
		{
			var xmlExternalRiskAssoc = new XML.ExternalRiskAssociation ();
			// The id is taken from the pool, not from the risk, so it is exactly the string
			// written on the risk's own element.
			xmlExternalRiskAssoc.external_risk_unique_id = this.externalRiskPool[externalRiskAssoc.ExternalRisk];
			xmlExternalRiskAssoc.risk = this.Serialize (externalRiskAssoc.getRisk ());
			xmlExternalRiskAssoc.mute = externalRiskAssoc.Muted;
			xmlExternalRiskAssoc.id = externalRiskAssoc.Id.ToString();
			xmlExternalRiskAssoc.is_converted = externalRiskAssoc.IsConverted;
            // Risk types other than cost and time leave external_risk_type at its default.
            switch (externalRiskAssoc.RiskType){
                case Projects.ExternalRiskType.CostRisk: xmlExternalRiskAssoc.external_risk_type = XML.ExternalRiskAssociationExternal_risk_type.CostRisk; break;
                case Projects.ExternalRiskType.TimeRisk: xmlExternalRiskAssoc.external_risk_type = XML.ExternalRiskAssociationExternal_risk_type.TimeRisk; break;
            }

			return xmlExternalRiskAssoc;
		}

        private XML.ProjectFileSystem Serialize(Projects.ProjectFileSystem fileSystem)
        {
            var projectFilesList = fileSystem.Files;
            var rv = new Selledor.Baseline.XMLEntities.ProjectFileSystem();
            var projectFilesXml = new Selledor.Baseline.XMLEntities.ProjectFile[projectFilesList.Count];
            int i = 0;
            foreach (var projectFile in projectFilesList)
            {
                projectFilesXml[i++] = this.Serialize(projectFile);
            }
            rv.ProjectFile = projectFilesXml;
            // File-system and per-file timestamps are copied as is and converted later by
            // MakeDatetimesUTC.
            rv.timestamp = fileSystem.TimeStamp;
            return rv;
        }

        private XML.ProjectFile Serialize(ProjectModel.ProjectFile projectFile)
        {
            var rv = new XML.ProjectFile();
            rv.name = projectFile.Name;
            rv.group = projectFile.Group;
            rv.timestamp = projectFile.TimeStamp;
            rv.Contents = new ProjectFileContents();
            // File contents are read into memory in full during serialization.
            rv.Contents.Item = projectFile.ReadAsBytes();
            return rv;
        }

        /// <summary>
        /// Converts in place every exported timestamp that is not already UTC and returns the same
        /// schema. Values already marked UTC are left as is. Expects project to be non-null.
        /// </summary>
        public static XML.Schema MakeDatetimesUTC(Selledor.Baseline.XMLEntities.Schema schema)
        {
            // The Specified flag is checked first, so an unset snapshot timestamp is left alone.
            if (schema.snapshot_timestampSpecified && schema.snapshot_timestamp.Kind != System.DateTimeKind.Utc)
            {
                schema.snapshot_timestamp = Timestamp.ToUTC(schema.snapshot_timestamp);
            }
            if (schema.project.planned_finish.Kind != System.DateTimeKind.Utc)
            {
                schema.project.planned_finish = Timestamp.ToUTC(schema.project.planned_finish);
            }
            if (schema.project.bbs_planned_finish.Kind != System.DateTimeKind.Utc)
            {
                schema.project.bbs_planned_finish = Timestamp.ToUTC(schema.project.bbs_planned_finish);
            }            
            if (schema.project.wbs_planned_finish.Kind != System.DateTimeKind.Utc)
            {
                schema.project.wbs_planned_finish = Timestamp.ToUTC(schema.project.wbs_planned_finish);
            }

            // In the metadata, only tracking data in leaf and milestone-parent entries is visited,
            // plus the file-system timestamps.
            if (schema.metadata != null){
                if (schema.metadata.entities_metadata != null && schema.metadata.entities_metadata.leaf_metadata != null)
                {
                    foreach (var leafMetadata in schema.metadata.entities_metadata.leaf_metadata)
                    {
                        if (leafMetadata.tracking_info != null)
                        {
                            MakeDatetimeUTC(leafMetadata.tracking_info);
                        }
                    }
                }

                if (schema.metadata.milestones_parent != null)
                {
                    foreach (var msMetadata in schema.metadata.milestones_parent)
                    {
                        if (msMetadata.tracking_info != null)
                        {
                            MakeDatetimeUTC(msMetadata.tracking_info);
                        }
                    }
                }

                if (schema.metadata.project_filesystem != null)
                {
                    if (schema.metadata.project_filesystem.timestamp.Kind != System.DateTimeKind.Utc)
                    {
                        schema.metadata.project_filesystem.timestamp = Timestamp.ToUTC(schema.metadata.project_filesystem.timestamp);
                    }

                    if (schema.metadata.project_filesystem.ProjectFile != null)
                    {
                        foreach (var projectFile in schema.metadata.project_filesystem.ProjectFile)
                        {
                            if (projectFile.timestamp.Kind != System.DateTimeKind.Utc)
                            {
                                projectFile.timestamp = Timestamp.ToUTC(projectFile.timestamp);
                            }
                        }
                    }
                }
            }

            // Calendar bounds are converted one by one, so a from already in UTC is kept while its
            // to may still be converted.
            if(schema.project.working_calendar != null){
                if (schema.project.working_calendar.working_days != null)
                {
                    foreach (var wd in schema.project.working_calendar.working_days)
                    {
                        if (wd.from.Kind != System.DateTimeKind.Utc)
                        {
                            wd.from = Timestamp.ToUTC(wd.from);
                        }
                        if (wd.to.Kind != System.DateTimeKind.Utc)
                        {
                            wd.to = Timestamp.ToUTC(wd.to);
                        }
                    }
                }

                if (schema.project.working_calendar.non_working_days != null)
                {
                    foreach (var nwd in schema.project.working_calendar.non_working_days)
                    {
                        if (nwd.from.Kind != System.DateTimeKind.Utc)
                        {
                            nwd.from = Timestamp.ToUTC(nwd.from);
                        }
                        if (nwd.to.Kind != System.DateTimeKind.Utc)
                        {
                            nwd.to = Timestamp.ToUTC(nwd.to);
                        }
                    }
                }
            }

            return schema;
        }

        /// <summary>
        /// All four tracking dates are converted, including ones that were never set.
        /// </summary>
        private static void MakeDatetimeUTC(TrackingProperties trackingProperties)
        {
            if (trackingProperties.finish_reported.Kind != System.DateTimeKind.Utc)
            {
                trackingProperties.finish_reported = Timestamp.ToUTC(trackingProperties.finish_reported);
            }
            if (trackingProperties.last_report.Kind != System.DateTimeKind.Utc)
            {
                trackingProperties.last_report = Timestamp.ToUTC(trackingProperties.last_report);
            }
            if (trackingProperties.last_request_date.Kind != System.DateTimeKind.Utc)
            {
                trackingProperties.last_request_date = Timestamp.ToUTC(trackingProperties.last_request_date);
            }
            if (trackingProperties.start_reported.Kind != System.DateTimeKind.Utc)
            {
                trackingProperties.start_reported = Timestamp.ToUTC(trackingProperties.start_reported);
            }
        }
                
        /// <summary>
        /// Keyed by id string and rebuilt by each project and portfolio call. The schema overload
        /// walks its values for the metadata pass.
        /// </summary>
        private Dictionary<string, Projects.MetaEntity> entityMap;
        /// <summary>
        /// Per-instance caches shared across every Serialize call. serializedIds and milestoneIds
        /// are never reset, so serializing the same entity or milestone twice on one instance
        /// throws from Dictionary.Add; use a new serializer per export.
        /// </summary>
        private Dictionary<Projects.MetaEntity, string> serializedIds = new Dictionary<Projects.MetaEntity, string>();
		private Dictionary<Projects.Milestone, string> milestoneIds = new Dictionary<Projects.Milestone, string>();
		/// <summary>
		/// Maps each written resource to its id. The Resource overload fills it, and the project
		/// call resets it.
		/// </summary>
		private Dictionary<Projects.Resource, string> resourcePool = new Dictionary<Projects.Resource, string>();
        /// <summary>
        /// Maps each written external risk to its id. Association serialization reads it, so risks
        /// must be added before any entity is written.
        /// </summary>
        private Dictionary<Projects.ExternalRisk, string> externalRiskPool = new Dictionary<Projects.ExternalRisk, string>();
	}
}
