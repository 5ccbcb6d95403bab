/*
 * Tests the project and portfolio model through its controllers and BPM commands. Most tests start
 * from ProjectXmlTests.SampleSchema, which returns a project together with the ProjectController
 * that owns it. They pick tasks out of the WBS summary root by position and change them with
 * controller calls or commands that get Project and ProjectController set before Execute. The
 * model is then checked for refused cycles, tracking status from earned value, start dates after
 * DefaultRefiter refits the WBS, shifted branch limits, and failed commands that leave the model
 * as it was. Other tests cover a portfolio of project links, a starter project file read back from
 * disk, and duplicate project files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selledor.Baseline.Parsers;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.ProjectModel.Commands;
using Selledor.Baseline.ProjectModel.Tracking;
using Selledor.Baseline.Tracking.Common;
using Selledor.Util;
using Xunit;
using XML = Selledor.Baseline.XMLEntities;

namespace Selledor.Tests.Model
{
    public class ModelJobsTests
    {
        [Fact]
        public void RelationshipClosingACycleIsRefused()
        {
            ProjectController controller;
            Project project = ProjectXmlTests.SampleSchema(out controller).Project;
            // Children[0] is the design task and Children[2] the test task of the sample project.
            Task design = (Task)project.WbsSummaryRoot.Children[0];
            Task test = (Task)project.WbsSummaryRoot.Children[2];
            int before = project.Relationships.Count;

            Assert.Throws<Selledor.Baseline.ProjectModel.RelationshipCreatesCycleException>(
                () => controller.CreateRelationship(test.StepMarkers.Last(), design.StepMarkers[0]));
            Assert.Throws<Selledor.Baseline.ProjectModel.ContainersAlreadyRelatedException>(
                () => controller.CreateRelationship(design.StepMarkers[0], ((Task)project.WbsSummaryRoot.Children[1]).StepMarkers[0]));
            // Neither refused call adds a relationship.
            Assert.Equal(before, project.Relationships.Count);
        }

        [Fact]
        public void CommandsEditTheProjectTheyAreGiven()
        {
            ProjectController controller;
            Project project = ProjectXmlTests.SampleSchema(out controller).Project;
            Guid id = Guid.NewGuid();
            var edit = new BpmCommandComposite { Project = project, ProjectController = controller };
            // Creates a task under the summary root with the given id, so it can be found by that
            // id afterwards.
            edit.RegisterCommand(new CreateOrEditTaskBpmCommand(id, project.WbsSummaryRoot.Id, "Deploy") { PlannedDuration = 3 });
            // The controller learns of entities added behind its back only when refreshed.
            edit.RegisterCommand(new RefreshProjectControllerBpmCommand());

            Assert.True(edit.Execute());
            // findTask looks the new task up by the id handed to the create command.
            Task deploy = project.findTask(id);
            Assert.Equal("Deploy", deploy.Name);
            Assert.Equal(3, deploy.PlannedDuration);

            var remove = new RemoveTaskBpmCommand(id) { Project = project, ProjectController = controller };
            Assert.True(remove.Execute());
            Assert.DoesNotContain(project.WbsSummaryRoot.Children, c => c.Id == id);
            // No BPM command keeps what it changed, so neither it nor a composite of them undoes.
            Assert.False(remove.CanBeUndone);
            Assert.Throws<InvalidOperationException>(() => edit.Undo());
        }

        [Fact]
        public void EarnedValueDrivesTaskStatusAndMilestones()
        {
            ProjectController controller;
            Project project = ProjectXmlTests.SampleSchema(out controller).Project;
            Task design = (Task)project.WbsSummaryRoot.Children[0];
            Task test = (Task)project.WbsSummaryRoot.Children[2];
            Milestone done = project.Milestones.Single();
            // Runs one tracking report for a task with the given earned value and returns the
            // status it leads to.
            Func<Task, double, TaskStates> report = (task, value) =>
            {
                new UpdateTaskTrackingStatusBpmCommand(task.Id, value) { Project = project, ProjectController = controller }.Execute();
                return task.Tracking.Status;
            };

            Assert.Equal(TaskStates.InProgress, report(design, 0.5));
            Assert.Equal(0.5, design.Tracking.TimeEarnedValue);
            // A value above 1 finishes the task, and the stored earned value is capped: 1.7
            // becomes 1.
            Assert.Equal(TaskStates.Finished, report(design, 1.7));
            Assert.Equal(1, design.Tracking.TimeEarnedValue);
            // Reporting 0 sends a finished task back to Pending.
            Assert.Equal(TaskStates.Pending, report(design, 0));

            var reached = new List<Milestone>();
            // The milestone is not reached while the test task is unfinished, and the callback is
            // not called.
            Assert.False(TrackingHelper.AnalizeMilestoneStatus(project, done, reached.Add));
            report(test, 1);
            // Once the test task is reported at 1, the analysis returns true and passes the
            // milestone to the callback exactly once.
            Assert.True(TrackingHelper.AnalizeMilestoneStatus(project, done, reached.Add));
            Assert.Equal(new[] { done }, reached);
            Assert.Equal(TaskStates.Finished, done.Tracking.Status);
        }

        [Fact]
        public void RefitMovesSuccessorsAfterADurationChange()
        {
            ProjectController controller;
            ProjectSchema schema = ProjectXmlTests.SampleSchema(out controller);
            Project project = schema.Project;
            Task design = (Task)project.WbsSummaryRoot.Children[0];
            Task build = (Task)project.WbsSummaryRoot.Children[1];
            new DefaultRefiter().RefitWbs(schema);
            // Design takes five working days from Monday 2 March, Friday 6 March being a holiday.
            Assert.Equal(new DateTime(2026, 3, 10), build.Start.GetRealDate());

            // Lengthening design to eight working days adds the 10th, 11th and 12th of March, so
            // build moves from the 10th to Friday the 13th.
            controller.ChangeTaskDuration(design, 8);
            new DefaultRefiter().RefitWbs(schema);

            Assert.Equal(new DateTime(2026, 3, 13), build.Start.GetRealDate());
        }

        [Fact]
        public void StarterProjectFileReadsBack()
        {
            // A temporary file is used for the round trip and deleted before the assertions run.
            string file = Path.GetTempFileName();
            // The builder gets the project name and its first task; the second task gets a planned
            // duration of 3.
            var builder = new ProjectSchemaBuilder("Starter", "First task");
            builder.AddTask("Second task", 3);
            builder.SaveTo(file);

            // Reads the file back through the portfolio deserializer, which needs a working
            // calendar factory to build the schedule.
            ProjectSchema read = new PortfolioSerializationFactory
            {
                CalendarFactory = new Selledor.Utils.Time.IntervalBasedWorkingCalendarFactory()
            }.NewDeserializer().Deserialize(Serialization.DeserializeFromFile<XML.Schema>(file));
            File.Delete(file);

            Assert.Equal("Starter", read.Project.WbsSummaryRoot.Name);
            // Task order is preserved, and the summary root carries the project name.
            Assert.Equal(new[] { "First task", "Second task" }, read.Project.WbsSummaryRoot.Children.Select(c => c.Name));
            Assert.Equal(3, ((Task)read.Project.WbsSummaryRoot.Children[1]).PlannedDuration);
        }

        [Fact]
        public void PortfolioRelationshipClosingACycleIsRefused()
        {
            var root = new Selledor.Baseline.Portfolio.Portfolio { Id = Guid.NewGuid(), Name = "All", Children = new List<PortfolioEntity>() };
            var schema = new PortfolioSchema { Root = root, Relationships = new List<PortfolioRelationship>() };
            var controller = new PortfolioSchemaController(schema);
            DateTime start = new DateTime(2026, 3, 2);
            ProjectLink a = controller.CreateProject(Guid.NewGuid(), Guid.NewGuid(), start, start.AddDays(30), start.AddDays(30), start.AddDays(30), start, start, "A");
            ProjectLink b = controller.CreateProject(Guid.NewGuid(), Guid.NewGuid(), start, start.AddDays(30), start.AddDays(30), start.AddDays(30), start, start, "B");
            ProjectLink c = controller.CreateProject(Guid.NewGuid(), Guid.NewGuid(), start, start.AddDays(30), start.AddDays(30), start.AddDays(30), start, start, "C");
            // Sets up the chain A to B to C, so a link from C to A would close a loop.
            controller.CreateProjectToProjectRelationship(a, b, start.AddDays(30));
            controller.CreateProjectToProjectRelationship(b, c, start.AddDays(30));

            Assert.Throws<Selledor.Baseline.Portfolio.RelationshipCreatesCycleException>(
                () => controller.CreateProjectToProjectRelationship(c, a, start.AddDays(30)));
            // The refused link leaves the topological order A, B, C and only the two accepted
            // relationships.
            Assert.Equal(new[] { "A", "B", "C" }, controller.GetPortfolioProjectsInTopologicalOrder().Select(p => p.Name));
            Assert.Equal(2, schema.Relationships.Count);
        }

        [Fact]
        public void RefitKeepsAStartedTaskOnItsStart()
        {
            ProjectController controller;
            ProjectSchema schema = ProjectXmlTests.SampleSchema(out controller);
            Task design = (Task)schema.Project.WbsSummaryRoot.Children[0];
            Task build = (Task)schema.Project.WbsSummaryRoot.Children[1];
            new DefaultRefiter().RefitWbs(schema);
            // Marking build as started at step 1 pins it, so the second refit does not move it.
            build.Tracking.Status = TaskStates.InProgress;
            build.Tracking.CurrentStep = 1;
            controller.ChangeTaskDuration(design, 8);
            new DefaultRefiter().RefitWbs(schema);
            // Build keeps the 10 March start it had before design was lengthened.
            Assert.Equal(new DateTime(2026, 3, 10), build.Start.GetRealDate());
        }

        [Fact]
        public void RetargetedLinkTakesPartInTheCycleCheck()
        {
            ProjectController controller;
            Project project = ProjectXmlTests.SampleSchema(out controller).Project;
            Task design = (Task)project.WbsSummaryRoot.Children[0];
            Task extra = controller.CreateTask();
            // The link that ran from design to build now ends at the new task's first marker. A
            // link from the new task back to design must therefore be seen as a cycle.
            controller.ChangeAssociationTarget(project.AssociationFor(design, (Task)project.WbsSummaryRoot.Children[1]), extra.StepMarkers[0]);
            Assert.Throws<Selledor.Baseline.ProjectModel.RelationshipCreatesCycleException>(
                () => controller.CreateRelationship(extra.StepMarkers.Last(), design.StepMarkers[0]));
        }

        [Fact]
        public void MovingTheStartShiftsEachBranchLimitOnce()
        {
            ProjectController controller;
            Project project = ProjectXmlTests.SampleSchema(out controller).Project;
            Task design = (Task)project.WbsSummaryRoot.Children[0];
            // Two links leave design's end, one to Children[2] and one to Children[3], and become
            // the two arms of one conditional branching.
            var toTest = (SimpleRelationship)controller.CreateRelationship(design.StepMarkers.Last(), ((Task)project.WbsSummaryRoot.Children[2]).StepMarkers[0]);
            var toRework = (SimpleRelationship)controller.CreateRelationship(design.StepMarkers.Last(), ((Task)project.WbsSummaryRoot.Children[3]).StepMarkers[0]);
            ConditionalRelationship branching = controller.AddConditionalBranching(new List<SimpleRelationship> { toTest, toRework },
                new List<Selledor.Utils.Time.TimePoint> { project.Start.NewTimePoint(new DateTime(2026, 4, 1)) });
            controller.ModifyStartDate(new DateTime(2026, 3, 9));
            // Moving the project start moves the limit by seven days, from 1 April to 8 April,
            // even though two links share that limit.
            Assert.Equal(new DateTime(2026, 4, 8), ((ConditionalAssociation)branching.To[0]).LimitSuperior.GetRealDate());
        }

        [Fact]
        public void StepMarkersBeforeTheCurrentStepAreFinished()
        {
            ProjectController controller;
            Task design = (Task)ProjectXmlTests.SampleSchema(out controller).Project.WbsSummaryRoot.Children[0];
            // Splitting design into three steps gives three markers, and current step 2 then marks
            // the first two as finished.
            design.StepSplit(3);
            design.Tracking.Status = TaskStates.InProgress;
            design.Tracking.CurrentStep = 2;
            Assert.Equal(new[] { true, true, false }, design.StepMarkers.Select(m => m.IsFinished()));
        }

        [Fact]
        public void ATaskSentBackRecordsTheStatusItHadBefore()
        {
            ProjectController controller;
            Project project = ProjectXmlTests.SampleSchema(out controller).Project;
            Task design = (Task)project.WbsSummaryRoot.Children[0];
            // Reports a value for design and returns the status that design had before that
            // report.
            Func<double, TaskStates> report = value =>
            {
                new UpdateTaskTrackingStatusBpmCommand(design.Id, value) { Project = project, ProjectController = controller }.Execute();
                return design.Tracking.LastReportPrevStatus;
            };

            report(0.5);
            // Going from 0.5 to 0 records InProgress as the earlier status.
            Assert.Equal(TaskStates.InProgress, report(0));
            report(1);
            // Going from 1 back to 0.5 records Finished.
            Assert.Equal(TaskStates.Finished, report(0.5));
        }

        [Fact]
        public void ABranchingIntoThreeEqualThirdsIsAccepted()
        {
            ProjectController controller;
            Project project = ProjectXmlTests.SampleSchema(out controller).Project;
            Task design = (Task)project.WbsSummaryRoot.Children[0];
            // Three links from design's end, each to the first marker of a newly created task.
            List<SimpleRelationship> links = Enumerable.Range(0, 3)
                .Select(i => (SimpleRelationship)controller.CreateRelationship(design.StepMarkers.Last(), controller.CreateTask().StepMarkers[0])).ToList();

            ProbabilisticRelationship branching = controller.AddProbabilisticBranching(links, new List<double> { 1.0 / 3, 1.0 / 3, 1.0 / 3 });

            Assert.Equal(3, branching.To.Count);
        }

        [Fact]
        public void ReorderingWithAnIdThatIsNoChildKeepsTheSummarysChildren()
        {
            ProjectController controller;
            Project project = ProjectXmlTests.SampleSchema(out controller).Project;
            List<ProjectEntity> before = project.WbsSummaryRoot.Children.ToList();
            // The new order lists one real child and one id that is not a child of the summary.
            var reorder = new ReorderSummaryChildrenBpmCommand(project.WbsSummaryRoot.Id, new List<Guid> { before[1].Id, Guid.NewGuid() }) { Project = project, ProjectController = controller };

            Assert.Throws<ArgumentException>(() => reorder.Execute());
            // The failed reorder keeps both the set of children and their order.
            Assert.Equal(before, project.WbsSummaryRoot.Children);
        }

        [Fact]
        public void ASecondFileWithTheSameGroupAndNameIsRefusedAndNotListed()
        {
            ProjectController controller;
            ProjectFileSystem files = ProjectXmlTests.SampleSchema(out controller).ProjectFileSystem;
            ProjectFileController fileController = new ProjectFileController(files);
            fileController.CreateFile("notes", "Team");
            int count = files.Files.Count;

            // A second file with the same name and group is refused, and the file list keeps its
            // count.
            Assert.Throws<ArgumentException>(() => fileController.CreateFile("notes", "Team"));
            Assert.Equal(count, files.Files.Count);
        }
    }
}
