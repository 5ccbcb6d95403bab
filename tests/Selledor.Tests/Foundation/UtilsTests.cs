/*
 * Exercises the shared utility library: XML and binary round trips, ordered and order-free deep
 * equality, value-keyed pairs, normal-distribution math checked against a streaming quantile
 * estimator, a list that keeps a shared dictionary in step, and a single-command worker thread.
 * Each test builds its own data, and SampleResult returns a fresh graph on every call, so no test
 * can disturb another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Selledor.Baseline.Risk.Result;
using Selledor.Util;
using Selledor.Utils;
using Selledor.Utils.Statistics;
using Xunit;
using System.Threading;
using System.Xml.Serialization;

namespace Selledor.Tests.Foundation
{
    public class UtilsTests
    {
        /// <summary>
        /// Builds a nested result with scalars, an enum, object arrays, a random id and a task
        /// result whose pareto array is empty, so a round trip must carry each kind of member for
        /// deep equality to hold.
        /// </summary>
        private static ResultCollection SampleResult()
        {
            var project = new RiskResult
            {
                mean = 12.5,
                variance = 4,
                calculation_method = CalculationMethod.WorkingDays,
                percentiles = new[] { new RiskResultPercentile { value = 9 }, new RiskResultPercentile { value = 16 } },
                histogram = new[] { new Interval { from = 8, to = 12, frequency = 40 }, new Interval { from = 12, to = 16, frequency = 60 } },
                entity_pareto = new[] { new Entity { id = Guid.NewGuid().ToString(), name = "Design", type = EntityType.Task, percentage = 0.7 } },
            };
            return new ResultCollection
            {
                time_risk_result = new TimeRiskResult
                {
                    project_duration = project,
                    tasks_duration = new[] { new TaskResult { id = "t1", result = new RiskResult { mean = 3, entity_pareto = new Entity[0] } } },
                    iterations = 100,
                    finished = true,
                }
            };
        }

        [Fact]
        public void ResultSurvivesXmlRoundTripAndDeepEqualitySeesADifference()
        {
            ResultCollection original = SampleResult();

            string xml = Serialization.SerializeToString(original);
            Assert.Contains("result_collection", xml);
            Assert.Contains("http://resources.selledor.com/xml/BaselineRiskResult.xsd", xml);
            ResultCollection copy = Serialization.DeserializeFromString<ResultCollection>(xml);

            Assert.True(Equality.Check(original, copy));
            // Changes one frequency from 60 to 61 two levels down inside an array, so the false
            // result shows the comparison reaches nested array elements.
            copy.time_risk_result.project_duration.histogram[1].frequency = 61;
            Assert.False(Equality.Check(original, copy));
            Assert.Throws<EqualityException>(() => Equality.CheckThrowExceptionOnInequality(original, copy));
        }

        [Fact]
        public void EqualityAsBagIgnoresOrderOnlyWhenAsked()
        {
            var a = new List<int> { 1, 2, 3 };
            var b = new List<int> { 3, 1, 2 };
            // Plain Check compares element by element in order, so the same values reordered
            // differ; the bag form counts each value, so {1, 2, 2} fails against {1, 2, 3}.
            Assert.False(Equality.Check(a, b));
            Assert.True(Equality.CheckEnumerablesAsBag(a, b));
            Assert.False(Equality.CheckEnumerablesAsBag(a, new List<int> { 1, 2, 2 }));
        }

        [Fact]
        public void PairKeysADictionaryByValueAfterBinaryRoundTrip()
        {
            var map = new Dictionary<Pair<string, int>, bool> { { new Pair<string, int>("a", 1), true } };
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, map);
            stream.Position = 0;
            var copy = (Dictionary<Pair<string, int>, bool>)formatter.Deserialize(stream);

            // Both lookups use newly built pairs, so a hit proves equality and hashing go by both
            // values, and still do after the binary round trip.
            Assert.True(copy.ContainsKey(new Pair<string, int>("a", 1)));
            Assert.False(copy.ContainsKey(new Pair<string, int>("a", 2)));
            Assert.NotEqual(new Triplet<int, int, int>(1, 2, 3), new Triplet<int, int, int>(1, 2, 4));
        }

        [Fact]
        public void NormalDistributionAndQuantileEstimatorAgree()
        {
            var dist = new NormalDist(10, 4);
            // These asserts fix the second argument's meaning: CDF(10 + 1.959964 * 2) is 0.975
            // only if the standard deviation is 2, so 4 is the variance.
            Assert.Equal(0.5, dist.CDF(10), 9);
            Assert.Equal(0.975, dist.CDF(10 + 1.959964 * 2), 5);
            Assert.Equal(10 + 2.326348 * 2, dist.InvCDF(0.99), 4);

            var random = new Random(7);
            var estimator = new StochasticMultiQuantilesEstimator(new[] { 0.1, 0.5, 0.9 });
            for (int i = 0; i < 20000; i++)
            {
                // Box–Muller: u1 is 1 - NextDouble, in (0, 1], so Math.Log never sees zero, and
                // each sample is normal with mean 10 and standard deviation 2, matching dist.
                double u1 = 1.0 - random.NextDouble(), u2 = random.NextDouble();
                estimator.RegisterObservation(10 + 2 * Math.Sqrt(-2 * Math.Log(u1)) * Math.Cos(2 * Math.PI * u2));
            }
            // The fixed seed makes the 20000 draws repeatable, so the ±0.1 bands cannot fail at
            // random.
            Assert.InRange(estimator.Estimation(0), dist.InvCDF(0.1) - 0.1, dist.InvCDF(0.1) + 0.1);
            Assert.InRange(estimator.Estimation(1), 9.9, 10.1);
            Assert.InRange(estimator.Estimation(2), dist.InvCDF(0.9) - 0.1, dist.InvCDF(0.9) + 0.1);
        }

        [Fact]
        public void HashSyncListReplaceKeepsTheDictionaryInStep()
        {
            var dictionary = new ListSyncDictionary<string, Pair<string, int>>("A");
            HashSyncList<string, Pair<string, int>> first = dictionary.NewList();
            HashSyncList<string, Pair<string, int>> second = dictionary.NewList();
            first.Add(new Pair<string, int>("x", 1));
            second.Add(new Pair<string, int>("y", 2));

            first[0] = new Pair<string, int>("z", 3);
            Assert.False(dictionary.ContainsKey("x"));
            Assert.Equal(3, dictionary["z"].B);
            Assert.Same(first, dictionary.GetContainer("z"));

            // y already belongs to the second list, so the replacement is refused, and both the
            // list slot and the dictionary entry keep the pair holding 3.
            Assert.Throws<ArgumentException>(() => first[0] = new Pair<string, int>("y", 4));
            Assert.Equal(3, first[0].B);
            Assert.Equal(3, dictionary["z"].B);
        }
        /// <summary>
        /// The indexer needs an argument to be read, so deep equality has to pass over it and
        /// decide on Name alone.
        /// </summary>
        public class Indexed
        {
            public string Name { get; set; }
            public int this[int i] { get { return i; } }
        }

        [Fact]
        public void DeepEqualitySkipsIndexers()
        {
            Assert.True(Equality.Check(new Indexed { Name = "a" }, new Indexed { Name = "a" }));
            Assert.False(Equality.Check(new Indexed { Name = "a" }, new Indexed { Name = "b" }));
        }

        /// <summary>
        /// The dictionary is followed by another member so the test can see that reading the
        /// dictionary does not swallow what comes after it.
        /// </summary>
        public class DictionaryHolder
        {
            public SerializableDictionary<string, int> Map = new SerializableDictionary<string, int>();
            public string After;
        }

        [Fact]
        public void SerializableDictionaryMemberLeavesTheNextMemberReadable()
        {
            var holder = new DictionaryHolder { After = "x" };
            holder.Map["a"] = 1;
            var serializer = new XmlSerializer(typeof(DictionaryHolder));
            var writer = new StringWriter();
            serializer.Serialize(writer, holder);
            var copy = (DictionaryHolder)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(1, copy.Map["a"]);
            Assert.Equal("x", copy.After);
        }

        [Fact]
        public void ACommandDispatchedWhileAnotherRunsIsRefusedNotLost()
        {
            using (var executer = new CommandThreadExecuter<int>("test"))
            {
                var gate = new ManualResetEvent(false);
                // The handler blocks on the gate, so command 1 is still running when command 2 is
                // dispatched, and the executer throws instead of queuing it.
                executer.CommandAvailableToBeExecuted += (s, e) => gate.WaitOne();
                executer.Start();
                executer.DispatchCmd(1);
                Assert.Throws<ArgumentException>(() => executer.DispatchCmd(2));
                // Opens the gate so the blocked handler returns before the using block disposes
                // the executer.
                gate.Set();
            }
        }
    }
}
