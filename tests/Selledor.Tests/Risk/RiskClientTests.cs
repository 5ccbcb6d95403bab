/*
 * Exercises the risk engine end to end through its native clients. ProjectXml builds the sample
 * project, puts custom distributions on every task, summary child and external risk, refits it and
 * serializes it. Run hands that XML and an optional config string to a client, starts one
 * simulation kind and polls until a result is marked finished or two minutes pass. The tests check
 * time, cost and cashflow results of the Monte Carlo and Lichtenberg engines against bounds taken
 * from the sample's ranges. They also check error reporting, the remote server, refused starts,
 * config round-trips and pareto stability.
 */
using System;
using System.Linq;
using System.Threading;
using Selledor.Baseline.Client;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk;
using Selledor.Baseline.Risk.Result;
using Selledor.Tests.Model;
using Selledor.Util;
using Xunit;

namespace Selledor.Tests.Simulation
{
    public class RiskClientTests
    {
        /// <summary>
        /// Every test that needs a runnable project calls this. SampleSchema requires the
        /// controller out parameter, which is not used further here.
        /// </summary>
        internal static string ProjectXml()
        {
            ProjectController controller;
            ProjectSchema schema = ProjectXmlTests.SampleSchema(out controller);
            // The engine draws only from custom distributions: the weights of best, probable and
            // worst, and the spread that makes one standard deviation (a normal's 1/99 values).
            foreach (LeafEntity leaf in schema.Project.GetTasks().Cast<LeafEntity>().Concat(schema.Project.BbsSummaryRoot.Children.Cast<LeafEntity>()))
            {
                leaf.Distribution = new Distribution { Custom = true, BestCoefficient = 1, ProbableCoefficient = 1, WorstCoefficient = 1, StdevCoefficient = 4.6527 };
            }
            foreach (ExternalRisk risk in schema.Project.ExternalRiskPool)
            {
                risk.Distribution = new Distribution { Custom = true, BestCoefficient = 1, ProbableCoefficient = 1, WorstCoefficient = 1, StdevCoefficient = 4.6527 };
            }
            // RefitWbs runs on the finished schema just before serialization, after every
            // distribution is set; ProjectWithBenefitXml follows the same order of steps.
            new DefaultRefiter().RefitWbs(schema);
            return Serialization.SerializeToString(new PortfolioSerializer().Serialize(schema));
        }

        /// <summary>
        /// The config string defaults to empty and goes to CreateSimulator along with the project
        /// and engine type; the start delegate chooses which simulation kind runs. Polling every 50
        /// ms deserializes each new result and keeps only the latest. If two minutes pass without a
        /// finished result, a TimeoutException is thrown, even when partial results did arrive.
        /// </summary>
        internal static ResultCollection Run(NativeRiskClient client, string project, SimulationType type, Action<NativeRiskClient> start, string config = "")
        {
            client.CreateSimulator(project, type, config);
            start(client);
            DateTime limit = DateTime.Now.AddMinutes(2);
            ResultCollection result = null;
            while (DateTime.Now < limit)
            {
                Thread.Sleep(50);
                if (client.NewResultAvailable())
                {
                    string xml = client.GetResult();
                    result = Serialization.DeserializeFromString<ResultCollection>(xml);
                    // Completion is found by a plain text search of the raw XML, so intermediate
                    // snapshots are parsed but never returned.
                    if (xml.Contains("finished=\"true\""))
                    {
                        return result;
                    }
                }
            }
            throw new TimeoutException("The simulation did not finish.");
        }

        // Design 4..8 days, Build 8..15 days stretched by a supplier factor of 0.9..1.3, then Test
        // or Rework of one day.
        private const double BestCase = 4 + 8 * 0.9 + 1;
        /// <summary>
        /// Worked example: best is 4 + 7.2 + 1 = 12.2 days and worst is 8 + 19.5 + 1 = 28.5 days;
        /// every time mean and percentile must lie between them.
        /// </summary>
        private const double WorstCase = 8 + 15 * 1.3 + 1;

        /// <summary>
        /// Expects exactly 99 entries, each no lower than the one before. Because the sequence
        /// never falls, checking only the first and last entries against the bounds covers every
        /// entry.
        /// </summary>
        private static void AssertRisingWithin(RiskResultPercentile[] percentiles, double low, double high)
        {
            Assert.Equal(99, percentiles.Length);
            for (int i = 1; i < percentiles.Length; i++)
            {
                Assert.True(percentiles[i].value >= percentiles[i - 1].value);
            }
            Assert.InRange(percentiles[0].value, low, high);
            Assert.InRange(percentiles[98].value, low, high);
        }

        [Fact]
        public void MonteCarloTimeSimulationGivesRisingPercentilesWithinBestAndWorstCase()
        {
            RiskResult project = Run(new NativeLocalRiskClient(), ProjectXml(), SimulationType.Montecarlo, c => c.StartTimeSimulation())
                .time_risk_result.project_duration;

            AssertRisingWithin(project.percentiles, BestCase, WorstCase);
            Assert.InRange(project.mean, BestCase, WorstCase);
            Assert.Equal(CalculationMethod.WorkingDays, project.calculation_method);
            // Build has the widest day range in the sample and is stretched by the supplier
            // factor, and the test expects it to head the pareto; the supplier risk must also
            // appear, typed as External.
            Assert.Equal("Build", project.entity_pareto[0].name);
            Assert.Contains(project.entity_pareto, e => e.name == "Supplier late" && e.type == Selledor.Baseline.Risk.Result.EntityType.External);
        }

        [Fact]
        public void LichtenbergTimeSimulationWeighsTheBranchesAndAgreesWithMonteCarlo()
        {
            // Both engines read the same serialized project, so their results can be compared.
            string xml = ProjectXml();
            RiskResult analytic = Run(new NativeLocalRiskClient(), xml, SimulationType.Lichtenberg, c => c.StartTimeSimulation())
                .time_risk_result.project_duration;
            RiskResult sampled = Run(new NativeLocalRiskClient(), xml, SimulationType.Montecarlo, c => c.StartTimeSimulation())
                .time_risk_result.project_duration;

            // The analytic result holds one partial result per branch, weighted 0.8 and 0.2 in
            // that order.
            Assert.Equal(new[] { 0.8, 0.2 }, analytic.partial_results.Select(r => r.probability));
            // The engines agree when the means are within 0.3 days of each other and the analytic
            // variance is within 20 percent of the sampled one, since the sampled figures vary
            // from run to run.
            Assert.InRange(analytic.mean, sampled.mean - 0.3, sampled.mean + 0.3);
            Assert.InRange(analytic.variance, sampled.variance * 0.8, sampled.variance * 1.2);
        }

        [Fact]
        public void CostAndCashflowSimulationsAddUpTheCostRisks()
        {
            string xml = ProjectXml();
            // Build's cost is 900, 1000 or 1500; the weights 1, 1, 1 give a mean of 1133.33.
            RiskResult sampled = Run(new NativeLocalRiskClient(), xml, SimulationType.Montecarlo, c => c.StartCostSimulation())
                .cost_risk_result.project_cost;
            RiskResult analytic = Run(new NativeLocalRiskClient(), xml, SimulationType.Lichtenberg, c => c.StartCostSimulation())
                .cost_risk_result.project_cost;
            RiskResult cashflow = Run(new NativeLocalRiskClient(), xml, SimulationType.Montecarlo, c => c.StartCashflowSimulation())
                .cashflow_risk_result.project_cashflow;

            // A tolerance of 15 around 1133.33 absorbs sampling noise, while the analytic mean
            // below must match to two decimal places.
            Assert.InRange(sampled.mean, 1133.33 - 15, 1133.33 + 15);
            // These bounds, 800 and 1600, are wider than Build's 900 to 1500 cost range.
            AssertRisingWithin(sampled.percentiles, 800, 1600);
            Assert.Equal(1133.33, analytic.mean, 2);
            // The cashflow curve must start at 0, move to strictly later working days and never
            // rise. It ends near minus the expected cost, about -1133.33.
            CashflowValue[] curve = cashflow.cashflow_function;
            Assert.Equal(0, curve[0].mean);
            for (int i = 1; i < curve.Length; i++)
            {
                Assert.True(curve[i].working_day > curve[i - 1].working_day && curve[i].mean <= curve[i - 1].mean);
            }
            Assert.InRange(curve.Last().mean, -1133.33 - 15, -1133.33 + 15);
        }

        [Fact]
        public void AnErrorInsideASimulationReachesTheCaller()
        {
            ProjectController controller;
            // Without custom distributions the engine can't draw a duration.
            string xml = Serialization.SerializeToString(new PortfolioSerializer().Serialize(ProjectXmlTests.SampleSchema(out controller)));
            // The engine failure must come out of Run as a SimulationException rather than a
            // timeout, and its message must name the missing custom distribution.
            var error = Assert.Throws<Selledor.Baseline.Risk.SimulationException>(
                () => Run(new NativeLocalRiskClient(), xml, SimulationType.Montecarlo, c => c.StartTimeSimulation()));
            Assert.Contains("custom distribution", error.Message);
        }

        [Fact]
        public void RemoteClientRunsTheSimulationOnTheServer()
        {
            // Starts the remote server on port 7080 and gets back its remoting channel; the
            // finally block unregisters that channel even when the assertion fails.
            var channel = RiskRemoteServer.RiskRemoteServer.Start(7080);
            try
            {
                RiskResult project = Run(new NativeRemoteRiskClient(), ProjectXml(), SimulationType.Lichtenberg, c => c.StartTimeSimulation())
                    .time_risk_result.project_duration;
                Assert.InRange(project.mean, BestCase, WorstCase);
            }
            finally
            {
                System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(channel);
            }
        }

        [Fact]
        public void PercentilesOfTwoDrawsRiseFromTheLowerToTheHigher()
        {
            // With only two iterations the percentiles must still rise from the lower draw to the
            // higher one. The percentiles flag is set only on the cost simulation, which is the
            // one started.
            const string twoDraws = "<risk_config xmlns=\"http://tempuri.org/RiskConfig.xsd\">"
                + "<time_simulation iterations=\"2\" partial_iterations=\"0\"><base_config /></time_simulation>"
                + "<cost_simulation iterations=\"2\" partial_iterations=\"0\"><base_config percentiles=\"true\" /></cost_simulation>"
                + "</risk_config>";
            RiskResult cost = Run(new NativeLocalRiskClient(), ProjectXml(), SimulationType.Montecarlo, c => c.StartCostSimulation(), twoDraws)
                .cost_risk_result.project_cost;

            Assert.True(cost.percentiles[0].value < cost.percentiles[98].value);
        }

        [Fact]
        public void AStartWithoutATargetIsReportedAtTheNextPoll()
        {
            // Neither controller gets a target or a configuration, so the start returns. The
            // missing target must then surface as a SimulationException from a later
            // NewResultAvailable poll within 30 seconds; reaching the limit without one fails the
            // test.
            foreach (SimulationController controller in new SimulationController[] { new MontecarloSimulationController(), new LichtenbergSimulationController() })
            {
                controller.StartTimeSimulation();
                DateTime limit = DateTime.Now.AddSeconds(30);
                Assert.Throws<SimulationException>(() => { while (!controller.NewResultAvailable() && DateTime.Now < limit) Thread.Sleep(20); });
            }
        }

        [Fact]
        public void AStartRefusedWhileACostRunIsGoingLeavesThatRunsResults()
        {
            MontecarloSimulationController controller = new MontecarloSimulationController();
            // The same object is used through the NativeSimulationController view, which offers
            // SetTarget and SetConfiguration.
            NativeSimulationController native = controller;
            native.SetTarget(ProjectXml());
            // The cost run asks for 2,000,000 iterations with a snapshot every 1000, so the test
            // expects it to be still running when the first result appears.
            native.SetConfiguration("<risk_config xmlns=\"http://tempuri.org/RiskConfig.xsd\">"
                + "<time_simulation iterations=\"2\" partial_iterations=\"0\"><base_config /></time_simulation>"
                + "<cost_simulation iterations=\"2000000\" partial_iterations=\"1000\"><base_config /></cost_simulation>"
                + "</risk_config>");
            controller.StartCostSimulation();
            DateTime limit = DateTime.Now.AddMinutes(1);
            while (!controller.NewResultAvailable() && DateTime.Now < limit)
            {
                Thread.Sleep(5);
            }
            // A second start during the running cost simulation must be refused, and GetResult
            // must still return that run's result with between 1000 and 2,000,000 iterations done.
            Assert.Throws<SimulationException>(() => controller.StartCostSimulation());
            ResultCollection kept = controller.GetResult();
            controller.StopSimulation();

            Assert.NotNull(kept);
            Assert.InRange(kept.cost_risk_result.iterations, 1000, 2000000);
        }

        [Fact]
        public void ConfigWithNormalGlobalDistributionReadsBackNormal()
        {
            // Round-trips a config whose time simulation uses a Normal global distribution through
            // the XML serializer and checks that the profile survives.
            var config = new Selledor.Baseline.Risk.Config.RiskConfig
            {
                time_simulation = new Selledor.Baseline.Risk.Config.TimeSimulation
                {
                    global_distribution = new Selledor.Baseline.Risk.Config.Distribution { profile = Selledor.Baseline.Risk.Config.DistributionProfile.Normal }
                }
            };
            var read = Serialization.DeserializeFromString<Selledor.Baseline.Risk.Config.RiskConfig>(Serialization.SerializeToString(config));
            Assert.Equal(Selledor.Baseline.Risk.Config.DistributionProfile.Normal, read.time_simulation.global_distribution.profile);
        }

        /// <summary>
        /// Prepares the project as ProjectXml does, plus a Sales benefit with planned cost 2000 and
        /// gains of 1500, 2000 or 2600. A Market external risk is tied to the benefit as a cost
        /// risk with factors 0.8, 1 and 1.1. Market joins the pool before the distribution loop
        /// runs, so it gets the custom distribution too.
        /// </summary>
        private static string ProjectWithBenefitXml()
        {
            ProjectController controller;
            ProjectSchema schema = ProjectXmlTests.SampleSchema(out controller);
            Project project = schema.Project;
            Benefit sales = controller.CreateBenefit();
            sales.Name = "Sales";
            sales.Start = project.Start.NewTimePoint(0);
            sales.PlannedCost = 2000;
            sales.GainRisk = new Selledor.Baseline.ProjectModel.Risk(1500, 2000, 2600);
            var market = new ExternalRisk(Guid.NewGuid(), "Market", 255);
            project.ExternalRiskPool.Add(market);
            sales.ExtarlRisks.Add(new ExternalRiskAssociation(market, new Selledor.Baseline.ProjectModel.Risk(0.8m, 1, 1.1m)) { RiskType = ExternalRiskType.CostRisk });
            foreach (LeafEntity leaf in project.GetTasks().Cast<LeafEntity>().Concat(project.BbsSummaryRoot.Children.Cast<LeafEntity>()))
                leaf.Distribution = new Distribution { Custom = true, BestCoefficient = 1, ProbableCoefficient = 1, WorstCoefficient = 1, StdevCoefficient = 4.6527 };
            foreach (ExternalRisk risk in project.ExternalRiskPool)
                risk.Distribution = new Distribution { Custom = true, BestCoefficient = 1, ProbableCoefficient = 1, WorstCoefficient = 1, StdevCoefficient = 4.6527 };
            new DefaultRefiter().RefitWbs(schema);
            return Serialization.SerializeToString(new PortfolioSerializer().Serialize(schema));
        }

        [Fact]
        public void PartialSnapshotsDoNotInflateABenefitRiskInTheCashflowPareto()
        {
            string xml = ProjectWithBenefitXml();
            // Runs a cashflow simulation with the given config and returns Market's
            // cost_or_duration from the pareto; Single requires exactly one Market entry.
            Func<string, double> market = config =>
                Run(new NativeLocalRiskClient(), xml, SimulationType.Montecarlo, c => c.StartCashflowSimulation(), config)
                    .cashflow_risk_result.project_cashflow.entity_pareto.Single(e => e.name == "Market").cost_or_duration;
            string noSnapshots = "<risk_config xmlns=\"http://tempuri.org/RiskConfig.xsd\">"
                + "<time_simulation iterations=\"5000\"><base_config /></time_simulation>"
                + "<cashflow_simulation iterations=\"5000\" partial_iterations=\"0\"><base_config entity_pareto=\"true\" /></cashflow_simulation>"
                + "</risk_config>";
            // Only partial_iterations changes: with 5000 iterations and a snapshot every 1000,
            // four partial results come before the final one.
            string fourSnapshots = noSnapshots.Replace("partial_iterations=\"0\"", "partial_iterations=\"1000\"");

            double once = market(noSnapshots);
            // With snapshots, the Market figure must stay between 0.8 and 1.25 times the figure
            // without them; these limits are equal ratios either way, since 1.25 is 1/0.8.
            Assert.InRange(market(fourSnapshots), once * 0.8, once * 1.25);
        }
        [Fact]
        public void CostParetoOfRisklessTasksHasNoNaN()
        {
            RiskResult cost = Run(new NativeLocalRiskClient(), ProjectXml(), SimulationType.Montecarlo, c => c.StartCostSimulation())
                .cost_risk_result.project_cost;
            // Every pareto entry's positive and negative stddev percentages must be numbers, even
            // for tasks without cost risk; the entry's name serves as the failure message.
            Assert.All(cost.entity_pareto, e => Assert.False(double.IsNaN(e.lars_stddev_positive_percentage) || double.IsNaN(e.lars_stddev_negative_percentage), e.name));
        }
    }
}
