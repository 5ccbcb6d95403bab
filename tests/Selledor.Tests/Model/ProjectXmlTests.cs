/*
 * Builds a small sample project and checks that an XML export and import gives it back unchanged.
 * SampleSchema sets up a calendar with one extra non-working day and four tasks carrying duration,
 * cost and external risks. It links them with relationships, an 80/20 probabilistic branch and a
 * milestone, and returns the controller that made them so the risk tests can reuse and extend it.
 * The round-trip test checks the pieces of the imported copy and then requires that exporting the
 * copy gives the very same text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selledor.Baseline.Parsers;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Baseline.ProjectModel;
using Selledor.Util;
using Selledor.Utils.Time;
using Xunit;
using XML = Selledor.Baseline.XMLEntities;

namespace Selledor.Tests.Model
{
    public class ProjectXmlTests
    {
        internal static ProjectSchema SampleSchema(out ProjectController controller)
        {
            var schema = new ProjectSchema();
            Project project = schema.Project;
            project.Calendar = new StandardIntervalBasedWorkingCalendarFactory().NewCalendar();
            // 6 March 2026 is a Friday, so this adds a non-working day the standard week wouldn't
            // have; the round-trip test checks it survives.
            project.Calendar.AddAsNonWorkingDay(new DateTime(2026, 3, 6));
            var editor = new ProjectController(project);
            controller = editor;
            controller.ModifyStartDate(new DateTime(2026, 3, 2));

            // The schema's WBS root already holds one task, which becomes Design; created tasks
            // follow it, giving the order Design, Build, Test, Rework that the tests expect.
            Task design = (Task)project.WbsSummaryRoot.Children[0];
            design.Name = "Design";
            // The 4 and 8 here are the bounds the risk tests use for Design's best and worst case.
            controller.ChangeTaskDurationWithRisk(design, 5, 4, 5, 8, false);
            // As the editor does, new tasks start on the project's first day, on its calendar.
            Func<string, Task> create = name =>
            {
                Task task = editor.CreateTask();
                task.Name = name;
                task.Start = project.Start.NewTimePoint(0);
                return task;
            };
            Task build = create("Build");
            controller.ChangeTaskDurationWithRisk(build, 10, 8, 10, 15, false);
            Task test = create("Test");
            // Test and Rework keep their default duration, which the risk tests take as one day.
            Task rework = create("Rework");
            // Best, probable and worst cost: the round trip checks 1000, and the cost tests use
            // all three for a mean of 1133.33.
            build.CostRisk = new Risk(900, 1000, 1500);

            var risk = new ExternalRisk(Guid.NewGuid(), "Supplier late", 255);
            project.ExternalRiskPool.Add(risk);
            // A time risk, so the 0.9..1.3 factor stretches Build's duration rather than its cost.
            build.ExtarlRisks.Add(new ExternalRiskAssociation(risk, new Risk(0.9m, 1, 1.3m)) { RiskType = ExternalRiskType.TimeRisk });

            controller.CreateRelationship(design.StepMarkers.Last(), build.StepMarkers[0]);
            // The casts are needed because AddProbabilisticBranching takes SimpleRelationship, and
            // both branches leave Build's last step marker.
            var toTest = (SimpleRelationship)controller.CreateRelationship(build.StepMarkers.Last(), test.StepMarkers[0]);
            var toRework = (SimpleRelationship)controller.CreateRelationship(build.StepMarkers.Last(), rework.StepMarkers[0]);
            // The probabilities pair with the relationships by position: Test 0.8, Rework 0.2.
            controller.AddProbabilisticBranching(new List<SimpleRelationship> { toTest, toRework }, new List<double> { 0.8, 0.2 });
            Milestone done = controller.CreateMilestone("Done", project.Start.NewTimePoint(30), test);
            controller.CreateRelationship(test.StepMarkers.Last(), done);
            return schema;
        }

        [Fact]
        public void ProjectSurvivesXmlExportAndImport()
        {
            ProjectController controller;
            ProjectSchema schema = SampleSchema(out controller);

            // The round trip goes through the text form, so both the writer and the reader of the
            // XML are exercised.
            string xml = Serialization.SerializeToString(new PortfolioSerializer().Serialize(schema));
            ProjectSchema copy = new IntervalBasedCalendarPortfolioSerializationFactory().NewDeserializer()
                .Deserialize(Serialization.DeserializeFromString<XML.Schema>(xml));

            Project p = copy.Project;
            Assert.Equal(schema.Id, copy.Id);
            Assert.Equal(new[] { "Design", "Build", "Test", "Rework" }, p.WbsSummaryRoot.Children.Select(c => c.Name));
            Task build = (Task)p.WbsSummaryRoot.Children[1];
            Assert.Equal(15m, build.DurationRisk.Worst);
            Assert.Equal(1000m, build.CostRisk.Probable);
            Assert.Equal("Supplier late", build.ExtarlRisks.Single().ExternalRisk.Name);
            Assert.Equal(schema.Project.WbsSummaryRoot.Children[1].Start.GetRealDate(), build.Start.GetRealDate());
            // Of the four relationships made, the two Build branches come back inside one
            // probabilistic relationship, leaving Design to Build and Test to Done here.
            Assert.Equal(2, p.Relationships.Count);
            Assert.Equal(new[] { 0.8, 0.2 }, p.ProbabilisticRelationships.Single().To.Cast<ProbabilisticAssociation>().Select(a => a.Probability));
            Milestone done = p.Milestones.Single();
            Assert.Equal("Test", done.Parent.Name);
            Assert.False(p.Calendar.IsWorkingDay(new DateTime(2026, 3, 6)));
            // 7 March 2026 is a Saturday, so this checks that the calendar's standard week also
            // survives.
            Assert.False(p.Calendar.IsWorkingDay(new DateTime(2026, 3, 7)));
            // Exporting the copy must give identical text, so any field lost or reordered on
            // import fails here.
            Assert.Equal(Serialization.SerializeToString(new PortfolioSerializer().Serialize(copy)), xml);
        }

        [Fact]
        public void ProjectWithoutProjectMetadataStillLoads()
        {
            ProjectController controller;
            XML.Schema xml = new PortfolioSerializer().Serialize(SampleSchema(out controller));
            // Drops only the project metadata; the rest of the export stays intact.
            xml.metadata.project_metadata = null;

            ProjectSchema copy = new IntervalBasedCalendarPortfolioSerializationFactory().NewDeserializer()
                .Deserialize(Serialization.DeserializeFromString<XML.Schema>(Serialization.SerializeToString(xml)));

            Assert.Equal(new[] { "Design", "Build", "Test", "Rework" }, copy.Project.WbsSummaryRoot.Children.Select(c => c.Name));
        }
    }
}
