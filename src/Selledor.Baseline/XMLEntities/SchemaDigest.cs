/*
 * Indexes a deserialized Schema so its entities can be looked up by id. The constructor walks the
 * WBS and BBS summary trees recursively, filing each node into a per-type map and into the
 * combined entities map. For each child it also records the parent summary and a sibling list.
 * Resources, external risks and milestones go into flat maps, relationships are copied into a
 * list, and the project's working calendar is deserialized once.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.XMLEntities;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Utils.Time;

namespace Selledor.Baseline.XMLEntities
{
	// Created for fast lookup of XMLEntity, including the parent of each MetaEntity
	public class SchemaDigest
	{
		public Dictionary<string, Task> task;
		public Dictionary<string, Benefit> benefit;
		public Dictionary<string, Summary> summary;
		public Dictionary<string, Resource> resource;
		public Dictionary<string, ExternalRisk> externalRisk;
		public Dictionary<string, Milestone> milestone;
		public List<Relationship> relationship;
		public Dictionary<string, MetaEntity> entities;
		public Dictionary<string, Summary> parent;	// parent of each MetaEntity
		/// <summary>
		/// The list stored for an id contains that entity itself. It is shared by the children of
		/// one kind under one summary: a summary with tasks A and B maps both "A" and "B" to [A,
		/// B], while its benefits and sub-summaries get separate lists.
		/// </summary>
		public Dictionary<string, List<MetaEntity>> siblings;	// each sibling of each MetaEntity
		public WorkingCalendar calendar;

		public SchemaDigest(Schema input)
		{
			// This deserializer has no default calendar and is used here only to read the
			// project's working calendar.
			PortfolioDeserializer d = new PortfolioDeserializer(null, new IntervalBasedWorkingCalendarFactory());
			
			task = new Dictionary<string, Task>();
			benefit = new Dictionary<string, Benefit>();
			summary = new Dictionary<string, Summary>();
			resource = new Dictionary<string, Resource>();
			externalRisk = new Dictionary<string, ExternalRisk>();
			milestone = new Dictionary<string, Milestone>();
			entities = new Dictionary<string, MetaEntity>();
			// Because the project is indexed here, entities covers the project and every WBS/BBS
			// node, but not resources, external risks or milestones.
			entities[input.project.id] = input.project;
			if (input.project.relationships != null) {
				// The array is copied into a new list, and a missing array yields an empty list
				// rather than null.
				relationship = new List<Relationship>(input.project.relationships);
			} else {
				relationship = new List<Relationship>();
			}
			parent = new Dictionary<string, Summary>();
			siblings = new Dictionary<string, List<MetaEntity>>();
			
			calendar = d.Deserialize(input.project.working_calendar);

			if (input.project.wbs != null) {
				DigestProjectEntities(input.project.wbs);
			}

			if (input.project.bbs != null) {
				DigestProjectEntities(input.project.bbs);
			}

			if (input.project.resource != null) {
				DigestResources(input.project.resource);
			}

			if (input.project.externalRisk != null) {
				DigestExternalRisks(input.project.externalRisk);
			}

			if (input.project.milestone != null) {
				DigestMilestones(input.project.milestone);
			}
		}

		void DigestProjectEntities(MetaEntity input)
		{
			// Indexer assignment lets a repeated id overwrite the earlier entry in entities. The
			// typed maps use Add, which throws ArgumentException on a duplicate id.
			entities[input.id] = input;

			// Task and Benefit are leaves and are only filed. Only a Summary recurses into its
			// children, and any other type throws.
			if (input is Task) {
				task.Add(input.id, (Task)input);
			} else if (input is Benefit) {
				benefit.Add(input.id, (Benefit)input);
			} else if (input is Summary) {
				Summary s = (Summary)input;
				summary.Add(input.id, s);
				if (s.task != null) {
					List<MetaEntity> z = new List<MetaEntity>();
					foreach (MetaEntity i in s.task) {
						// The parent and sibling list are recorded before recursing, so the
						// child's entries exist while its own subtree is being digested.
						parent[i.id] = s;
						z.Add(i);
						siblings[i.id] = z;
						DigestProjectEntities(i);
					}
				}
				if (s.benefit != null) {
					List<MetaEntity> y = new List<MetaEntity>();
					foreach (MetaEntity i in s.benefit) {
						parent[i.id] = s;
						y.Add(i);
						siblings[i.id] = y;
						DigestProjectEntities(i);
					}
				}
				if (s.summary != null) {
					List<MetaEntity> x = new List<MetaEntity>();
					foreach (MetaEntity i in s.summary) {
						parent[i.id] = s;
						x.Add(i);
						siblings[i.id] = x;
						DigestProjectEntities(i);
					}
				}
			} else {
				throw new Exception("Unexpected entity class: " + input.GetType().Name);
			}
		}
		
		void DigestResources(Resource[] r)
		{
			foreach (Resource i in r) {
				// As with the other flat maps, two items sharing an id make Add throw.
				resource.Add(i.id, i);
			}
		}
		
		void DigestExternalRisks(ExternalRisk[] r)
		{
			foreach (ExternalRisk i in r) {
				externalRisk.Add(i.id, i);
			}
		}
		
		void DigestMilestones(Milestone[] m)
		{
			foreach (Milestone i in m) {
				milestone.Add(i.id, i);
			}
		}
	}
}
