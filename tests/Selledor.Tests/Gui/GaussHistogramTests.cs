/*
 * Runs the sample project's time simulation once with Monte Carlo and once with Lichtenberg,
 * caches both results for the class, and feeds them into the Gauss curve, the histogram and the
 * combined revision control. A subclass exposes the curve's indicators and ruler, and private
 * fields are read through ChartTestData, so the tests check what the charts hold rather than what
 * they paint. Every control gets a fixed size before it loads a result. The cached results are
 * shared by every test, so none may change them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Selledor.Baseline.Client;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.FunctionDefinition;
using Selledor.Baseline.GUI.Common.ValueHandlers;
using Selledor.Baseline.GUI.Gauss;
using Selledor.Baseline.GUI.Gauss.GenericControl;
using Selledor.Baseline.GUI.GaussHistogram;
using Selledor.Baseline.GUI.Histogram;
using Selledor.Baseline.Risk.Result;
using Selledor.Tests.Simulation;
using Selledor.Util;
using Xunit;
using Risk = Selledor.Baseline.GUI.Common.GenericBaselineResultControl.TypeOfRisk;

namespace Selledor.Tests.Gui
{
    public class GaussHistogramTests
    {
        /// <summary>
        /// Lazy runs the simulation on first use and keeps its result for every later test, so each
        /// method costs at most one run per test session.
        /// </summary>
        private static readonly Lazy<ResultCollection> MonteCarloTime = new Lazy<ResultCollection>(() =>
            RiskClientTests.Run(new NativeLocalRiskClient(), RiskClientTests.ProjectXml(), SimulationType.Montecarlo, c => c.StartTimeSimulation()));

        private static readonly Lazy<ResultCollection> LichtenbergTime = new Lazy<ResultCollection>(() =>
            RiskClientTests.Run(new NativeLocalRiskClient(), RiskClientTests.ProjectXml(), SimulationType.Lichtenberg, c => c.StartTimeSimulation()));

        /// <summary>
        /// The Gauss chart as a subclass sees it: its percentile indicators and its ruler.
        /// </summary>
        private class ProbeGauss : GaussCurve
        {
            /// <summary>
            /// Returns the base's own list object, so changes made by ClearIndicators and
            /// AddQuantiles are seen here without reloading.
            /// </summary>
            public List<Indicator> Indicators { get { return _indicators; } }
            public RulerComponent Ruler { get { return _ruler; } }
        }

        private static ProbeGauss Gauss()
        {
            return new ProbeGauss { Size = new Size(600, 400) };
        }

        private static RiskResult Shown(GenericBaselineResultControl control)
        {
            return ChartTestData.Field<RiskResult>(control, "_riskResult");
        }

        [Fact]
        public void TimeResultLoadedAsXmlPutsTheIndicatorsWhereItsPercentilesAre()
        {
            ResultCollection collection = MonteCarloTime.Value;
            RiskResultPercentile[] percentiles = collection.time_risk_result.project_duration.percentiles;
            ProbeGauss gauss = Gauss();

            // Loads from the collection's XML text rather than the object, so the serialized form
            // is what has to place the indicators.
            gauss.LoadResultCollection(Serialization.SerializeToString(collection), (int)Risk.Time, "");

            // The default indicators sit at 10%, 50% and 90%; percentiles holds percentile p at
            // index p - 1, so the 10% indicator is checked against percentiles[9].
            Assert.Equal(new[] { 0.1, 0.5, 0.9 }, gauss.Indicators.Select(i => Math.Round(i.LeftIndicatorValue, 4)));
            Assert.Equal(percentiles[9].value, gauss.Indicators[0].BottomIndicatorValue, 4);
            Assert.Equal(percentiles[49].value, gauss.Indicators[1].BottomIndicatorValue, 4);
            Assert.Equal(percentiles[89].value, gauss.Indicators[2].BottomIndicatorValue, 4);

            // The host adds percentiles as a quantiles list and reads them back.
            gauss.AddQuantiles("<quantiles><quantile percentile=\"25\" /><quantile percentile=\"75\" /></quantiles>");
            Assert.Equal(percentiles[24].value, gauss.Indicators[3].BottomIndicatorValue, 4);
            Assert.Equal(percentiles[74].value, gauss.Indicators[4].BottomIndicatorValue, 4);
            var read = new XmlDocument();
            read.LoadXml(gauss.GetQuantiles());
            // The list comes back in the order the indicators were made, defaults first and added
            // ones after, not sorted by percentile.
            Assert.Equal(new[] { "10", "50", "90", "25", "75" },
                read.GetElementsByTagName("quantile").Cast<XmlElement>().Select(q => q.GetAttribute("percentile")));

            // Printing gives the chart as a PNG image.
            byte[] png = gauss.PrintCurve();
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));

            // A deleted indicator leaves the chart and its list.
            gauss.ClearIndicators();
            Assert.Empty(gauss.Indicators);
        }

        [Fact]
        public void WithoutPercentilesTheCurveComesFromPartialResultsElseFromMeanAndVariance()
        {
            // Lichtenberg gives partial results only: their mixture's median is the common mean.
            RiskResult partial = LichtenbergTime.Value.time_risk_result.project_duration;
            // Lichtenberg leaves percentiles null, which sends the curve to its partial results;
            // Indicators[1] below is the median.
            Assert.Null(partial.percentiles);
            ProbeGauss gauss = Gauss();
            gauss.LoadResultCollection(LichtenbergTime.Value, Risk.Time, Guid.Empty);
            Assert.Equal(partial.partial_results[0].mean, gauss.Indicators[1].BottomIndicatorValue, 2);

            // Two parts of equal weight one standard deviation apart on either side of 5.
            gauss.LoadRiskResult(new RiskResult
            {
                mean = 5,
                variance = 26,
                partial_results = new[]
                {
                    new PartialResult { mean = 0, variance = 1, probability = 0.5 },
                    new PartialResult { mean = 10, variance = 1, probability = 0.5 },
                }
            }, Risk.Cost);
            // The halves are normal with standard deviation 1 at 0 and 10, so the mixture is
            // symmetric about 5 and its median is 5; variance 26 matches, since E[X²] = 0.5·1 +
            // 0.5·101 = 51 and 51 - 25 = 26.
            Assert.Equal(5, gauss.Indicators[1].BottomIndicatorValue, 3);
            // At 10% the right half adds almost nothing, so 0.5·Φ(x) ≈ 0.1 gives Φ(x) ≈ 0.2 and x
            // ≈ -0.84, inside [-1, 0].
            Assert.InRange(gauss.Indicators[0].BottomIndicatorValue, -1, 0);

            // Partial results that do not spread leave the curve to the mean and variance.
            gauss.LoadRiskResult(new RiskResult
            {
                mean = 10,
                variance = 4,
                partial_results = new[] { new PartialResult { mean = 10, variance = 0, probability = 1 } }
            }, Risk.Cost);
            // With variance 0 the part has no spread, so the curve is the normal of mean 10 and
            // standard deviation 2, whose 90% point is 10 + 2·1.28155 ≈ 12.563.
            Assert.Equal(10, gauss.Indicators[1].BottomIndicatorValue, 6);
            Assert.Equal(10 + 2 * 1.28155, gauss.Indicators[2].BottomIndicatorValue, 3);
        }

        [Fact]
        public void HistogramIntervalsAddUpToTheWholeCumulativelyAndOneByOne()
        {
            RiskResult result = MonteCarloTime.Value.time_risk_result.project_duration;
            Interval[] intervals = result.histogram;
            int iterations = MonteCarloTime.Value.time_risk_result.iterations;
            // Every iteration falls in exactly one interval, so the frequencies sum to the
            // iteration count.
            Assert.Equal(iterations, intervals.Sum(i => i.frequency));
            var histogram = new HistogramControl { Size = new Size(600, 400) };

            histogram.LoadResultCollection(MonteCarloTime.Value, Risk.Time, Guid.Empty);

            // A histogram loaded from a result starts in cumulative mode, where the last
            // interval's upper bound reaches 1.
            Assert.True(histogram.CummulativeHistogram);
            Assert.Equal(1.0, histogram.GetYFromX(intervals.Last().to, null), 10);
            Assert.Equal(intervals[0].from, histogram.GetFirstHorizontalValue(null));
            Assert.Equal(intervals.Last().to, histogram.GetLastHorizontalValue(null));

            histogram.CummulativeHistogram = false;
            // In plain mode each bar's height is its share of the iterations, so reading every bar
            // at its midpoint and adding gives 1.
            double whole = intervals.Sum(i => histogram.GetYFromX((i.from + i.to) / 2, null));
            Assert.Equal(1.0, whole, 10);
            Interval highest = intervals.OrderByDescending(i => i.frequency).First();
            // The vertical axis is in percent: an interval holding 60 of 100 iterations puts the
            // top at 60.0.
            Assert.Equal(100.0 * highest.frequency / iterations, histogram.GetLastVerticalValue(null), 10);
        }

        [Fact]
        public void RevisionClickedInTheGaussViewMovesTheHistogramToThatRevision()
        {
            DateTime first = new DateTime(2026, 3, 2), second = new DateTime(2026, 3, 9);
            var revisions = new Dictionary<DateTime, ResultCollection> { { first, MonteCarloTime.Value }, { second, LichtenbergTime.Value } };
            var control = new HistogramAndGaussControl { Size = new Size(600, 400) };
            var raised = new List<DateTime>();
            control.RevisionClicked += d => raised.Add(d);

            control.LoadListOfResultCollections(revisions, Risk.Time, Guid.Empty);
            HistogramControl histogram = ChartTestData.Find<HistogramControl>(control);
            // The histogram starts on the latest date, second here, whose result is the
            // Lichtenberg one.
            Assert.Same(LichtenbergTime.Value.time_risk_result.project_duration, Shown(histogram));

            // A click on the first revision's curve: curves are in the order of their dates.
            GenericGauss curves = ChartTestData.Find<GenericGauss>(control);
            Assert.Equal(2, curves.Functions.Count);
            // Functions are ordered by date, so index 0 is the first revision; the click raises
            // RevisionClicked with its date and moves the histogram to its result.
            curves.SelectCurve(curves.Functions[0], true);

            Assert.Equal(new[] { first }, raised);
            Assert.Same(MonteCarloTime.Value.time_risk_result.project_duration, Shown(histogram));
        }

        [Fact]
        public void TheHistogramTestFormsButtonShowsTheSampleProjectsTimeHistogram()
        {
            // The form reads its file from the working directory, as the harness runs it.
            string dir = Environment.CurrentDirectory;
            // Points the working directory at the Gui folder beside the test binaries; the finally
            // block restores it so later tests resolve relative paths as before.
            Environment.CurrentDirectory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gui");
            try
            {
                using (var form = new Selledor.Baseline.GUI.Histogram.TestControl.TestControlForm())
                {
                    form.Show();
                    // Clicks the form's own button, which loads the file from the working
                    // directory into histogramControl1.
                    ChartTestData.Field<Button>(form, "button1").PerformClick();
                    RiskResult shown = Shown(ChartTestData.Field<HistogramControl>(form, "histogramControl1"));
                    Assert.NotNull(shown);
                    Assert.NotEmpty(shown.histogram);
                }
            }
            finally
            {
                Environment.CurrentDirectory = dir;
            }
        }

        [Fact]
        public void ExportedWorkbookHoldsTheNinetyNinePercentiles()
        {
            RiskResultPercentile[] percentiles = MonteCarloTime.Value.time_risk_result.project_duration.percentiles;
            // A GUID name keeps the file apart from other runs, and the finally block deletes it
            // even when an assert fails.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                new ExcelPercentileExporter(new List<IFunctionDefinition> { new GaussPercentiles(percentiles) }, path, new NumberValueHandler())
                    .ExportPercentiles();

                var book = new XmlDocument();
                book.Load(path);
                var ns = new XmlNamespaceManager(book.NameTable);
                ns.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
                XmlNodeList rows = book.SelectNodes("/ss:Workbook/ss:Worksheet/ss:Table/ss:Row", ns);
                // One header row plus one row for each percentile from 1 to 99.
                Assert.Equal(100, rows.Count);
                Assert.Equal("Percentile", rows[0].SelectSingleNode("ss:Cell/ss:Data", ns).InnerText);
                for (int i = 1; i <= 99; i++)
                {
                    XmlNodeList cells = rows[i].SelectNodes("ss:Cell/ss:Data", ns);
                    Assert.Equal(i.ToString(), cells[0].InnerText);
                    Assert.Equal("Number", ((XmlElement)cells[1]).GetAttribute("ss:Type"));
                    // Row i holds percentile i, taken from percentiles[i - 1], parsed with the
                    // invariant culture so the check does not depend on the machine's decimal
                    // separator.
                    Assert.Equal(percentiles[i - 1].value, double.Parse(cells[1].InnerText, CultureInfo.InvariantCulture), 8);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LookAndFeelMovesIndicatorsAndRecolorsTheRulerUntilRestored()
        {
            ProbeGauss gauss = Gauss();
            gauss.LoadResultCollection(MonteCarloTime.Value, Risk.Time, Guid.Empty);
            Color original = gauss.Ruler.BackColor;

            // A one-entry quantile list of 20 moves only the first indicator, from 0.1 to 0.2, and
            // leaves 0.5 and 0.9; bkColor sets the ruler's background.
            gauss.SetLookAndFeelFromXml(
                "<gaussDiagram><bkColor red=\"10\" green=\"20\" blue=\"30\" /><quantiles><quantile percentile=\"20\" /></quantiles></gaussDiagram>", true);
            Assert.Equal(Color.FromArgb(10, 20, 30), gauss.Ruler.BackColor);
            Assert.Equal(new[] { 0.2, 0.5, 0.9 }, gauss.Indicators.Select(i => Math.Round(i.LeftIndicatorValue, 4)));

            gauss.RestoreOriginalLookAndFeel();
            Assert.Equal(original, gauss.Ruler.BackColor);
        }

        [Fact]
        public void ARevisionWithoutACurveIsNotTakenForAnother()
        {
            DateTime first = new DateTime(2026, 3, 2), second = new DateTime(2026, 3, 9);
            // NaN mean and variance give this revision no curve.
            var none = new ResultCollection { time_risk_result = new TimeRiskResult { project_duration = new RiskResult { mean = double.NaN, variance = double.NaN } } };
            var revisions = new Dictionary<DateTime, ResultCollection> { { second, none }, { first, MonteCarloTime.Value } };
            var control = new HistogramAndGaussControl { Size = new Size(600, 400) };
            var raised = new List<DateTime>();
            control.RevisionClicked += d => raised.Add(d);
            control.LoadListOfResultCollections(revisions, Risk.Time, Guid.Empty);
            GenericGauss curves = ChartTestData.Find<GenericGauss>(control);
            // Only the first date gets a curve, so curve 0 must report first and not the
            // dictionary's first key, second.
            Assert.Single(curves.Functions);
            curves.SelectCurve(curves.Functions[0], true);
            Assert.Equal(new[] { first }, raised);
            // Loading the curveless revision must go through without an exception; nothing is
            // asserted after it.
            control.LoadRevision(second);
        }

        [Fact]
        public void AddingAnIndicatorBeforeAnyResultDoesNothing()
        {
            var histogram = new HistogramControl { Size = new Size(600, 400) };
            ChartTestData.Field<ToolStripMenuItem>(histogram, "addIndicatorMenuItem").PerformClick();
            // A fresh histogram already holds one indicator, and the menu click without a result
            // must not add a second.
            Assert.Single(ChartTestData.Field<List<Indicator>>(histogram, "_indicators"));
        }
    }
}
