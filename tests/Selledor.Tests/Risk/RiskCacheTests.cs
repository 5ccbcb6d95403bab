/*
 * Runs the risk service end to end on one project: NonCaheRiskCacheService loads the project from
 * a repository, simulates it with a Monte Carlo simulator and returns a result per target. The
 * test first simulates with no upstream results or portfolio links. It then adds a link from
 * another project's milestone to design's first step marker, together with an upstream result for
 * that milestone, and checks that the project finishes later. Without the upstream result, the
 * same link makes the service throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selledor.Baseline.Parsers;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Repository;
using Selledor.Baseline.Risk;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.Risk.RiskCache;
using Selledor.Util;
using Xunit;
using XML = Selledor.Baseline.XMLEntities;
using Task = Selledor.Baseline.ProjectModel.Task;
using Milestone = Selledor.Baseline.ProjectModel.Milestone;

namespace Selledor.Tests.Simulation
{
    public class RiskCacheTests
    {
        // The repository the program hands in: here, one saved version of one project.
        private class OneProjectRepository : IRepository
        {
            public string Xml;

            /// <summary>
            /// Ignores the id and timestamp and deserializes Xml again on each call, so every
            /// snapshot is a new schema.
            /// </summary>
            public XML.Schema Snapshot(Guid projectId, DateTime timestamp)
            {
                return Serialization.DeserializeFromString<XML.Schema>(Xml);
            }
        }

        [Fact]
        public void ResultsComeOutPerTargetAndAPortfolioLinkHoldsTheProjectBack()
        {
            // The same XML feeds both the local schema, used only for ids, and the repository the
            // service reads.
            string xml = RiskClientTests.ProjectXml();
            ProjectSchema schema = new IntervalBasedCalendarPortfolioSerializationFactory().NewDeserializer()
                .Deserialize(Serialization.DeserializeFromString<XML.Schema>(xml));
            Project project = schema.Project;
            Task design = (Task)project.WbsSummaryRoot.Children[0];
            Task build = (Task)project.WbsSummaryRoot.Children[1];
            Milestone done = project.Milestones.First();

            var service = new NonCaheRiskCacheService
            {
                ProjectRepository = new OneProjectRepository { Xml = xml },
                SerializationFactory = new IntervalBasedCalendarPortfolioSerializationFactory(),
                Simulator = new RestrictedProjectSimulator { Simulator = new MonteCarloRiskSimulator() },
            };
            var config = new RiskConfig { time_simulation = new TimeSimulation { iterations = 2000, paretto_size = 5, base_config = new SimulationConfig() } };
            var projectTarget = new Target(project.Id, TargetType.Project, project.Id);
            var buildTarget = new Target(project.Id, TargetType.Task, build.Id);
            var doneTarget = new Target(project.Id, TargetType.Milestone, done.Id);
            // Each target pairs the project id with the entity to report on: the project itself,
            // build, and the milestone.
            var targets = new HashSet<Target> { projectTarget, buildTarget, doneTarget };

            IMultiTargetResult free = service.GetProjectTimeRiskResults(project.Id, DateTime.Now, targets, new MultiTargetResult(), config, new List<PortfolioRelationship>());

            // With no link, the project mean lies between 17 and 20, build ends before the
            // project, and the milestone ends after build.
            Assert.InRange(free[projectTarget].mean, 17, 20);
            Assert.True(free[buildTarget].mean < free[projectTarget].mean);
            Assert.True(free[doneTarget].mean > free[buildTarget].mean);

            // Another project's milestone, expected 30 working days after this start, comes before
            // Design.
            Guid other = Guid.NewGuid(), otherMilestone = Guid.NewGuid();
            var link = new AnchorToAnchorRelationship
            {
                SourceProjectId = other,
                TargetProjectId = project.Id,
                SourceAnchor = new Anchor { EntityId = otherMilestone, AnchorType = Selledor.Baseline.Portfolio.AnchorType.MILESTONE },
                TargetAnchor = new Anchor { EntityId = design.Id, AnchorIndex = 0, AnchorType = Selledor.Baseline.Portfolio.AnchorType.STEP_MARKER },
                SourcePlannedDate = project.Start.GetRealDate(),
            };
            var upstream = new MultiTargetResult();
            var milestoneDate = new Selledor.Utils.Statistics.NormalDist(30, 1);
            // The upstream result for the other project's milestone has mean 30 and variance 1
            // from the project's start. It carries 99 percentiles, the p-th taken from the normal
            // distribution's inverse CDF at p/100.
            upstream.Add(new Target(other, TargetType.Milestone, otherMilestone), new RiskResult
            {
                mean = 30,
                variance = 1,
                base_date = project.Start.GetRealDate(),
                percentiles = Enumerable.Range(1, 99).Select(p => new RiskResultPercentile { value = milestoneDate.InvCDF(p / 100.0) }).ToArray(),
            });

            IMultiTargetResult held = service.GetProjectTimeRiskResults(project.Id, DateTime.Now, targets, upstream, config, new List<PortfolioRelationship> { link });

            // The upstream milestone, at around 30 after the start, now holds design back, so the
            // project mean rises by 25 to 35.
            Assert.InRange(held[projectTarget].mean, free[projectTarget].mean + 25, free[projectTarget].mean + 35);
            // The link's source has no result in an empty upstream set, and the service refuses to
            // simulate.
            Assert.Throws<SimulationException>(() => service.GetProjectTimeRiskResults(project.Id, DateTime.Now, targets, new MultiTargetResult(), config, new List<PortfolioRelationship> { link }));
        }
    }
}
