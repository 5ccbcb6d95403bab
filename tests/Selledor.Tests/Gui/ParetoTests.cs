/*
 * Drives the Pareto chart controls hosted on a form. ParetoControl and EEParetoControl load a
 * cashflow result collection and fill an inner WeightedParetoControl, and WeightedParetoControl is
 * also loaded directly with hand-made items. The tests read the inner bar control and its item
 * list through named private members, and click a bar by raising a left mouse-up at its centre.
 * They then compare item names, order, percentages, selection and raised events with the result
 * data. The two result collections are read once and shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Pareto;
using Selledor.Baseline.GUI.Pareto.GenericControl;
using Selledor.Baseline.Risk.Result;
using Xunit;
using Item = Selledor.Baseline.GUI.Pareto.GenericControl.WeightedParetoControl.WeightedParetoItem;

namespace Selledor.Tests.Gui
{
    public class ParetoTests
    {
        private static readonly ResultCollection Project = ChartTestData.Cashflow("pareto-project.xml");
        // Alpha's cost and benefit are named "guid|Alpha", as a portfolio names its programmes.
        private static readonly ResultCollection Portfolio = ChartTestData.Cashflow("portfolio-project.xml");
        /// <summary>
        /// The guid prefix of Alpha's two entity names; the compact view uses it as the merged
        /// item's Guid.
        /// </summary>
        private const string Alpha = "3c1b7f0e-5d2a-4e8b-9f61-2a7d4c9e0b15";

        /// <summary>
        /// The bars inside a ParetoControl, held in its private "pareto" field. EEParetoControl
        /// instances are passed here too.
        /// </summary>
        private static WeightedParetoControl Bars(ParetoControl control)
        {
            return ChartTestData.Field<WeightedParetoControl>(control, "pareto");
        }

        private static List<Item> Items(ParetoControl control)
        {
            // The items the bars currently show, in display order.
            return ChartTestData.Field<List<Item>>(Bars(control), "data");
        }

        private static void Click(Control control, Rectangle bar)
        {
            // Selection goes through the mouse-up handler, with the pointer at the centre of the
            // given bar.
            ChartTestData.Raise(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, bar.X + bar.Width / 2, bar.Y + bar.Height / 2, 0));
        }

        [Fact]
        public void TheEntityViewListsTheResultsEntitiesInItsOrderAndAClickSelectsOne()
        {
            Entity[] entities = Project.cashflow_risk_result.project_cashflow.entity_pareto;
            using (Form form = ChartTestData.Host(new ParetoControl()))
            {
                ParetoControl pareto = (ParetoControl)form.Controls[0];
                pareto.LoadResultCollection(Project, GenericBaselineResultControl.TypeOfRisk.Cashflow, Guid.Empty);
                // DoEvents lets the hosted form handle pending layout and paint messages before
                // the bar rectangles are read.
                Application.DoEvents();

                Assert.Equal(ParetoControl.ParetoMode.EntityPareto, pareto.GetParetoMode());
                Assert.Equal(entities.Select(e => e.name), Items(pareto).Select(i => i.Name));
                // Each entity's bar top is looked up by its id. Tops that are already in ascending
                // order mean the bars run top to bottom in result order.
                int[] tops = entities.Select(e => pareto.GetRectangleFromGuid(new Guid(e.id)).Top).ToArray();
                Assert.Equal(tops.OrderBy(t => t), tops);

                var clicked = new List<Tuple<int, string>>();
                pareto.OnElementClicked += (index, name) => clicked.Add(Tuple.Create(index, name));
                Entity build = entities.Single(e => e.name == "Build");
                // Clicking Build raises one event carrying Build's index in the result and its
                // name, and leaves that index selected.
                Click(Bars(pareto), Bars(pareto).GetRectangleFromGuid(new Guid(build.id)));

                Assert.Equal(Tuple.Create(Array.IndexOf(entities, build), "Build"), clicked.Single());
                Assert.Equal(Array.IndexOf(entities, build), Bars(pareto).GetSelectedRectangle());
                Assert.Equal(Array.IndexOf(entities, build), Bars(pareto).GetItemPosition(new Guid(build.id)));
                // PrintPareto returns image bytes that start with the PNG file signature.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, pareto.PrintPareto().Take(4));
            }
        }

        [Fact]
        public void ASelectedEntityStaysSelectedWhenTheResultIsLoadedAgain()
        {
            Entity design = Project.cashflow_risk_result.project_cashflow.entity_pareto.Single(e => e.name == "Design");
            using (Form form = ChartTestData.Host(new ParetoControl()))
            {
                ParetoControl pareto = (ParetoControl)form.Controls[0];
                pareto.LoadResultCollection(Project, GenericBaselineResultControl.TypeOfRisk.Cashflow, Guid.Empty);
                int raised = 0;
                pareto.OnElementClicked += (index, name) => raised++;

                // Selecting by id raises no click event, and the reload keeps the same entity
                // selected, so the raised count stays 0.
                pareto.SelectTaskItem(design.id);
                pareto.LoadResultCollection(Project, GenericBaselineResultControl.TypeOfRisk.Cashflow, Guid.Empty);

                Assert.Equal(Bars(pareto).GetItemPosition(new Guid(design.id)), Bars(pareto).GetSelectedRectangle());
                Assert.Equal(0, raised);
            }
        }

        [Fact]
        public void OnlyTheViewsTheResultHoldsAreOffered()
        {
            using (Form form = ChartTestData.Host(new ParetoControl()))
            {
                ParetoControl pareto = (ParetoControl)form.Controls[0];
                pareto.LoadResultCollection(Project, GenericBaselineResultControl.TypeOfRisk.Cashflow, Guid.Empty);

                // For this result only the task view is offered: it is checked, and the path and
                // variance menu items are hidden.
                Assert.True(ChartTestData.Field<ToolStripMenuItem>(pareto, "taskMenuItem").Checked);
                Assert.False(ChartTestData.Field<ToolStripMenuItem>(pareto, "pathMenuItem").Available);
                Assert.False(ChartTestData.Field<ToolStripMenuItem>(pareto, "varianceParetoMenuItem").Available);

                // SetWeighted(false) switches the bars to the unweighted type.
                pareto.SetWeighted(false);
                Assert.Equal(WeightedParetoControl.ParetoType.NotWeighted, Bars(pareto).TypeOfPareto);
                // A time result of the same project has no cashflow: nothing is listed.
                pareto.LoadResultCollection(Project, GenericBaselineResultControl.TypeOfRisk.Time, Guid.Empty);
                Assert.Empty(Items(pareto));
            }
        }

        [Fact]
        public void TheCompactPortfolioViewMergesARiskAndABenefitOfOneEntity()
        {
            // In the portfolio result, Alpha appears as one task and one benefit that share the
            // guid prefix.
            Entity[] alpha = Portfolio.cashflow_risk_result.project_cashflow.entity_pareto.Where(e => e.name.StartsWith(Alpha)).ToArray();
            Entity cost = alpha.Single(e => e.type == EntityType.Task);
            Entity benefit = alpha.Single(e => e.type == EntityType.Benefit);
            using (Form form = ChartTestData.Host(new EEParetoControl()))
            {
                EEParetoControl pareto = (EEParetoControl)form.Controls[0];
                pareto.LoadResultCollection(Portfolio, GenericBaselineResultControl.TypeOfRisk.Cashflow, Guid.Empty);

                // The two are merged into a single item keyed by the guid and named with the part
                // after the prefix.
                Item merged = Items(pareto).Single(i => i.Guid == Alpha);
                Assert.Equal("Alpha", merged.Name);
                // The merged percentage is the sum capped at 1, so a cost of 0.7 and a benefit of
                // 0.5 would give 1, not 1.2. The benefit's positive share goes to the second
                // positive percentage.
                Assert.Equal(Math.Min(cost.percentage + benefit.percentage, 1), merged.Percentage, 6);
                Assert.Equal(benefit.positive_percentage, merged.PositivePercentage2, 6);
                // Folding two entries into one leaves one item fewer than the result holds, and
                // the items stay sorted by percentage from largest down.
                Assert.Equal(Portfolio.cashflow_risk_result.project_cashflow.entity_pareto.Length - 1, Items(pareto).Count);
                Assert.Equal(Items(pareto).Select(i => i.Percentage).OrderByDescending(p => p), Items(pareto).Select(i => i.Percentage));

                string clicked = null;
                pareto.OnEEElementClicked += (guid, name) => clicked = guid;
                // A click on the merged bar reports the guid, not a row index.
                Click(Bars(pareto), Bars(pareto).GetRectangleFromGuid(new Guid(Alpha)));
                Assert.Equal(Alpha, clicked);

                // Unchecking the compact view lists the two apart again.
                ChartTestData.Field<ToolStripMenuItem>(pareto, "paretoChetoMenuItem").PerformClick();
                // Both split items keep the guid as their key.
                Assert.Equal(2, Items(pareto).Count(i => i.Guid == Alpha));
            }
        }

        [Fact]
        public void ARiskIsNotMergedWithTheBenefitOfAnotherEntity()
        {
            using (Form form = ChartTestData.Host(new EEParetoControl()))
            {
                EEParetoControl pareto = (EEParetoControl)form.Controls[0];
                // Plain names: Rework (a task) sorts just before Sales (the benefit).
                pareto.LoadResultCollection(Project, GenericBaselineResultControl.TypeOfRisk.Cashflow, Guid.Empty);

                // Every entity name comes through exactly once, so no task was folded into the
                // neighbouring benefit, and Sales is listed first.
                Assert.Equal(Project.cashflow_risk_result.project_cashflow.entity_pareto.Select(e => e.name).OrderBy(n => n),
                    Items(pareto).Select(i => i.Name).OrderBy(n => n));
                Assert.Equal("Sales", Items(pareto)[0].Name);
            }
        }

        [Fact]
        public void TheKeyboardMovesTheSelectionWithinTheBars()
        {
            using (Form form = ChartTestData.Host(new WeightedParetoControl()))
            {
                WeightedParetoControl bars = (WeightedParetoControl)form.Controls[0];
                // Three weighted items, already in descending order of percentage.
                bars.TypeOfPareto = WeightedParetoControl.ParetoType.Weighted;
                bars.LoadPareto(new List<Item>
                {
                    new Item { Name = "A", Percentage = 0.4, NegativePercentage = 0.2, PositivePercentage = 0.2 },
                    new Item { Name = "B", Percentage = 0.3, NegativePercentage = 0.15, PositivePercentage = 0.15 },
                    new Item { Name = "C", Percentage = 0.2, NegativePercentage = 0.1, PositivePercentage = 0.1 }
                });
                var selected = new List<int>();
                bars.ItemSelected += (index, item) => selected.Add(index);
                Action<Keys> key = k => ChartTestData.Raise(bars, "OnKeyUp", new KeyEventArgs(k));

                // SelectItem(0, false) raises no ItemSelected event, as the recorded indices below
                // start at 1.
                bars.SelectItem(0, false);
                key(Keys.Down);
                key(Keys.Down);
                key(Keys.Down);
                // The third Down at the last bar changes nothing and raises nothing, so the events
                // are 1 and 2, then 1 from Up.
                Assert.Equal(2, bars.GetSelectedRectangle());
                key(Keys.Up);
                Assert.Equal(1, bars.GetSelectedRectangle());
                Assert.Equal(new[] { 1, 2, 1 }, selected);

                bars.SelectItem(0, false);
                // Up at the first bar keeps the selection at 0.
                key(Keys.Up);
                Assert.Equal(0, bars.GetSelectedRectangle());
            }
        }

        [Fact]
        public void EveryWeightedRowIsScaledAgainstTheLargestItemAlsoWhenItComesLast()
        {
            using (Form form = ChartTestData.Host(new WeightedParetoControl()))
            {
                WeightedParetoControl bars = (WeightedParetoControl)form.Controls[0];
                bars.TypeOfPareto = WeightedParetoControl.ParetoType.Weighted;
                // The larger item comes last, so the scaling cannot rest on the first item's
                // percentage.
                bars.LoadPareto(new List<Item>
                {
                    new Item { Name = "Small", Percentage = 0.2, NegativePercentage = 0.1, PositivePercentage = 0.1 },
                    new Item { Name = "Large", Percentage = 0.6, NegativePercentage = 0.3, PositivePercentage = 0.3 }
                });
                List<Rectangle> rows = ChartTestData.Field<List<Rectangle>>(bars, "rectangles");
                // 0.2 is a third of 0.6, so the small row's width times 3 must match the large
                // row's width to within 3 pixels of rounding.
                Assert.InRange(rows[0].Width * 3, rows[1].Width - 3, rows[1].Width + 3);
            }
        }

        [Fact]
        public void WithStatisticsShownLongNamesLeaveTheBarsTheirShareOfTheWidth()
        {
            using (Form form = ChartTestData.Host(new WeightedParetoControl()))
            {
                WeightedParetoControl bars = (WeightedParetoControl)form.Controls[0];
                bars.TypeOfPareto = WeightedParetoControl.ParetoType.Weighted;
                bars.DisplayStats = true;
                // A single item with a 120-character name.
                bars.LoadPareto(new List<Item>
                {
                    new Item { Name = new string('W', 120), Percentage = 0.4, NegativePercentage = 0.2, PositivePercentage = 0.2 }
                });
                // After a reload, the name, percentage, statistics and cost columns together may
                // take at most 40 percent of the control's width, plus one pixel for truncation.
                bars.ReloadPareto();
                int columns = new[] { "namesWidth", "percentageAreaWidth", "_statsWidth", "costWidth" }.Sum(f => ChartTestData.Field<int>(bars, f));
                Assert.InRange(columns, 0, (int)(bars.Width * 0.4) + 1);
            }
        }
    }
}
