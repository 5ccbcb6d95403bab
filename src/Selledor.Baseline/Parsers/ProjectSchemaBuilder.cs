/*
 * Builds an in-memory project from the embedded empty template, lets callers append tasks, and
 * writes the result out as XML. The constructor puts the given ids into the raw template,
 * deserializes it, and sets an interval-based calendar, today's start date, and the name and
 * duration of the template's first task. AddTask and the constructor both work through the same
 * ProjectController, and SaveTo serializes whatever state the project has reached.
 */
using System;
using Selledor.Util;
using Selledor.Baseline.XMLEntities;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Utils.Time;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.ProjectModel.Tracking;
using Task = Selledor.Baseline.ProjectModel.Task;
using Project = Selledor.Baseline.ProjectModel.Project;
using TrackingProperties = Selledor.Baseline.ProjectModel.Tracking.TrackingProperties;

namespace Selledor.Baseline.Parsers
{
	public class ProjectSchemaBuilder
	{
		/// <summary>
		/// With no arguments, the schema and project ids are random and placeholder names are used.
		/// </summary>
		public ProjectSchemaBuilder() : this(Guid.NewGuid(), Guid.NewGuid(), "a project", "a task") { }
		public ProjectSchemaBuilder(string projectName, string taskName) : this(Guid.NewGuid(), Guid.NewGuid(), projectName, taskName) { }

		private ProjectSchema projectSchema;
		private ProjectController controller;

		private PortfolioSerializer serializer = new PortfolioSerializer();
		private PortfolioDeserializer deserializer = new PortfolioDeserializer(new IntervalBasedWorkingCalendar(), new IntervalBasedWorkingCalendarFactory());

		public ProjectSchemaBuilder(Guid schemaId, Guid projectId, string projectName, string taskName)
		{

			Schema projectTemplate = DefaultProjectSchema.EmptyProjectTemplate();
			// The ids are written into the raw template before deserialization, so the resulting
			// ProjectSchema is built with them.
			projectTemplate.id = schemaId.ToString();
			projectTemplate.project.id = projectId.ToString();
			projectSchema = deserializer.Deserialize(projectTemplate);
			projectSchema.ChangeProjectGuids();
			projectSchema.Project.Calendar = new IntervalBasedWorkingCalendar();
			projectSchema.Project.WbsSummaryRoot.Name = projectName;
			controller = new ProjectController(projectSchema.Project);
			controller.ModifyStartDate(DateTime.Now);
			// This relies on the template's first WBS child being a Task. Its duration is set to 1
			// for all four values, with the flag false, before it is renamed.
			controller.ChangeTaskDurationWithRisk(projectSchema.Project.WbsSummaryRoot.Children[0] as Task, 1, 1, 1, 1, false);
			projectSchema.Project.WbsSummaryRoot.Children[0].Name = taskName;
			((Task)projectSchema.Project.WbsSummaryRoot.Children[0]).Tracking = new TrackingProperties();
		}

		public Project Project { get { return projectSchema.Project; } }

		/// <summary>
		/// The task defaults to a five-day duration.
		/// </summary>
		public void AddTask(string name) { AddTask(name, 5); }
		/// <summary>
		/// New tasks get the project calendar, a fresh tracking object and the given duration.
		/// </summary>
		public void AddTask(string name, int durationInDays)
		{
			Task task = controller.CreateTask();
			task.Name = name;
			// The new task's start is tied to the project's working calendar.
			task.Start.WorkingCalendar = projectSchema.Project.Calendar;
			task.Tracking = new TrackingProperties();
			// All four duration values equal durationInDays, so an argument of 3 passes 3, 3, 3,
			// 3.
			controller.ChangeTaskDurationWithRisk(task, durationInDays, durationInDays, durationInDays, durationInDays, false);
		}

		public void SaveTo(string filename)
		{
			// Each call converts the live model back into a Schema and writes it to filename.
			Util.Serialization.SerializeToFile<Schema>(serializer.Serialize(projectSchema), filename);
		}
	}
}
