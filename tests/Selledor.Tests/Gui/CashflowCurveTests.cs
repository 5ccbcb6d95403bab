/*
 * Drives the cashflow curve control on real data: the engine's Monte Carlo cashflow of a sample
 * project, computed once and shared by all the tests, plus one hand-built result for the rate of
 * return. Each test puts a fresh curve in a shown form and loads a result. It then reads the
 * control's private fields by reflection (the zero markers, the inner chart, the ruler) to check
 * where the chart crosses zero, what it draws and prints, the not-found notice and the look and
 * feel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selledor.Baseline.GUI.CashflowCurve;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.Risk.Result;
using Xunit;

namespace Selledor.Tests.Gui
{
    public class CashflowCurveTests
    {
        // Costs of Design and Build first, then the Sales benefit: the cashflow turns positive.
        private static readonly ResultCollection Result = ChartTestData.Cashflow("pareto-project.xml");

        /// <summary>
        /// Takes the curve that Host put in the form as its only control and loads the
        /// whole-project result; Guid.Empty picks no single target, as the not-found test shows.
        /// DoEvents lets the form handle pending layout and paint before any assertion.
        /// </summary>
        private static CFCurve Load(Form form, ResultCollection result)
        {
            CFCurve curve = (CFCurve)form.Controls[0];
            curve.LoadResultCollection(result, GenericBaselineResultControl.TypeOfRisk.Cashflow, Guid.Empty);
            Application.DoEvents();
            return curve;
        }

        [Fact]
        public void TheCurveCrossesZeroWhereTheResultsCashflowDoes()
        {
            CashflowValue[] cashflow = Result.cashflow_risk_result.project_cashflow.cashflow_function;
            // Single demands exactly one sign change from a negative to a positive mean, so the
            // test fails if the sample data crosses zero twice or never.
            int i = Enumerable.Range(1, cashflow.Length - 1).Single(k => cashflow[k - 1].mean < 0 && cashflow[k].mean > 0);
            // Linear interpolation between the two days around the sign change: with a mean of -50
            // on day 10 and +50 on day 20, the crossing is 10 + 10·50/100 = 15.
            double crossing = cashflow[i - 1].working_day
                + (cashflow[i].working_day - cashflow[i - 1].working_day) * -cashflow[i - 1].mean / (cashflow[i].mean - cashflow[i - 1].mean);

            using (Form form = ChartTestData.Host(new CFCurve()))
            {
                CFCurve curve = Load(form, Result);

                // The probable (median) curve is curve 1; its zero marker is where the mean crosses.
                Assert.Equal(Math.Round(crossing), curve.GetXFromY(0, 1));
                // One zero marker must sit at the rounded crossing, and every marker must lie
                // within the days the cashflow covers.
                List<Indicator> zeros = ChartTestData.Field<List<Indicator>>(curve, "_zeros");
                Assert.Contains(zeros, z => z.BottomIndicatorValue == Math.Round(crossing));
                Assert.All(zeros, z => Assert.InRange(z.BottomIndicatorValue, cashflow[0].working_day, cashflow.Last().working_day));

                // The printed curve must be a PNG image, recognised by the first four bytes of the
                // PNG signature.
                byte[] png = curve.PrintCurve();
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
            }
        }

        [Fact]
        public void TheZeroMarkersDrawNoValueBoxAtTheTopLeft()
        {
            // Draws only the zero markers onto a white bitmap of the host's size, then requires
            // the top-left 100 by 20 pixels to stay white.
            using (Form form = ChartTestData.Host(new CFCurve()))
            using (Bitmap bitmap = new Bitmap(800, 500))
            {
                CFCurve curve = Load(form, Result);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    foreach (Indicator zero in ChartTestData.Field<List<Indicator>>(curve, "_zeros"))
                        zero.DrawControl(g);
                }
                for (int x = 0; x < 100; x++)
                    for (int y = 0; y < 20; y++)
                        Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(x, y).ToArgb());
            }
        }

        [Fact]
        public void TheIrrIsTheRateOfAYearsReturn()
        {
            // An outflow of 100 and, 73 working days (a fifth of a year) later, the inflow that 21 % a
            // year makes of it: the IRR is 21 %.
            ResultCollection result = new ResultCollection
            {
                cashflow_risk_result = new CashflowRiskResult
                {
                    project_cashflow = new RiskResult
                    {
                        calculation_method = CalculationMethod.MonteCarlo,
                        cashflow_function = new[]
                        {
                            new CashflowValue { working_day = 0, mean = 0 },
                            new CashflowValue { working_day = 1, mean = -100 },
                            new CashflowValue { working_day = 74, mean = 100 * Math.Pow(1.21, 73 / 365.0) - 100 },
                        }
                    }
                }
            };
            // The mean is cumulative: -100 on day 1, then 100·1.21^(73/365) - 100, about 3.89, on
            // day 74, which is an inflow of about 103.89. Every IRR the inner chart keeps must be
            // 0.21 within 1e-5.
            using (Form form = ChartTestData.Host(new CFCurve()))
            {
                Control chart = ChartTestData.Field<Control>(Load(form, result), "curveControl");
                Assert.All(ChartTestData.Field<List<KeyValuePair<int, double>>>(chart, "_irr"), irr => Assert.InRange(irr.Value, 0.21 - 1e-5, 0.21 + 1e-5));
            }
        }

        [Fact]
        public void ATargetTheCollectionHasNoResultForIsSaidSo()
        {
            using (Form form = ChartTestData.Host(new CFCurve()))
            {
                // Reads the curve before any load: with no result, the inner chart shows its
                // not-available notice.
                CFCurve curve = (CFCurve)form.Controls[0];
                GenericBaselineGraphicControl chart = ChartTestData.Field<GenericBaselineGraphicControl>(curve, "curveControl");
                Assert.True(chart.ShowNotAvailable);

                // A fresh Guid names no target in the collection, so the chart reports the target
                // as not found instead of drawing.
                curve.LoadResultCollection(Result, GenericBaselineResultControl.TypeOfRisk.Cashflow, Guid.NewGuid());
                Assert.True(chart.ShowTargetNotFound);
                // Printing draws the notice, not a chart without data.
                Assert.NotEmpty(curve.PrintCurve());

                // Loading the whole project again clears both notices.
                curve.LoadResultCollection(Result, GenericBaselineResultControl.TypeOfRisk.Cashflow, Guid.Empty);
                Assert.False(chart.ShowTargetNotFound);
                Assert.False(chart.ShowNotAvailable);
            }
        }

        [Fact]
        public void TheZeroMarkersFollowTheRulersValueHandlerFromTheFirstLoad()
        {
            using (Form form = ChartTestData.Host(new CFCurve()))
            {
                CFCurve curve = Load(form, Result);
                RulerComponent ruler = ChartTestData.Field<RulerComponent>(curve, "_ruler");
                Indicator zero = ChartTestData.Field<List<Indicator>>(curve, "_zeros").First();
                var before = zero.ValueHandler;

                // Setting the time mode to its own value is enough for the ruler to build a new
                // value handler. The markers must then take a fresh handler of the same type, not
                // keep the one they got at the first load.
                ruler.CurrentTimeMode = ruler.CurrentTimeMode;

                Assert.NotSame(before, zero.ValueHandler);
                Assert.Equal(ruler.ValueHandler.GetType(), zero.ValueHandler.GetType());
            }
        }

        [Fact]
        public void RestoringTheLookAndFeelBringsBackTheOriginalOne()
        {
            using (Form form = ChartTestData.Host(new CFCurve()))
            {
                CFCurve curve = Load(form, Result);
                RulerComponent ruler = ChartTestData.Field<RulerComponent>(curve, "_ruler");
                Color axis = ruler.AxisColor;
                Font font = ruler.TextFont;

                // Grid style 2 turns on the horizontal background lines, and the axis colour comes
                // from the r, g and b elements.
                curve.SetLookAndFeelFromXml(
                    "<sCurveDiagram><axisColor><r>200</r><g>10</g><b>10</b></axisColor>" +
                    "<labels><gridStyle>2</gridStyle><labelLook><font><fontName>Tahoma</fontName><height>-16</height></font></labelLook></labels></sCurveDiagram>");
                Assert.Equal(Color.FromArgb(200, 10, 10), ruler.AxisColor);
                Assert.True(ruler.DrawHorizontalBackgroundLines);

                // Restoring brings back the very same font object, not an equal copy, and the
                // colour read before the change; printing must still work afterwards.
                curve.RestoreOriginalLookAndFeel();
                Assert.Equal(axis, ruler.AxisColor);
                Assert.Same(font, ruler.TextFont);
                Assert.NotEmpty(curve.PrintCurve());
            }
        }
    }
}
