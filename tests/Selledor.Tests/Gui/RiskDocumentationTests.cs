/*
 * Opens the risk documentation dialogs for cost, uncertainty, benefit and time and checks what
 * they store back. Each test queues the user's action with Dialogs.OnNext before the Display call,
 * since that call shows a modal dialog and returns only once the queued action has closed it. The
 * tests cover how the three estimates are forced into order on accept and how time estimates are
 * moved off days off or filled from the planned date. They also check that typed text comes back
 * as RTF and plain text, and only when accepted and not read-only.
 */
using System;
using System.Windows.Forms;
using Selledor.Baseline.Client;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Util;
using Selledor.Utils.Time;
using Xunit;

namespace Selledor.Tests.Gui
{
    public class RiskDocumentationTests
    {
        /// <summary>
        /// Each result carries the same label and the given best, probable and worst, so each test
        /// varies only the three estimates.
        /// </summary>
        private static RiskDocumentation WithEstimates(string best, string probable, string worst)
        {
            var documentation = new RiskDocumentation();
            documentation.setLabel("Build");
            documentation.setEstimateBestQuantification(best);
            documentation.setEstimateProbableQuantification(probable);
            documentation.setEstimateWorstQuantification(worst);
            return documentation;
        }

        private static string[] Estimates(RiskDocumentation documentation)
        {
            return new[] { documentation.getEstimateBestQuantification(), documentation.getEstimateProbableQuantification(), documentation.getEstimateWorstQuantification() };
        }

        [Fact]
        public void TheThreeEstimatesAreKeptInOrderAroundTheOneTheUserSet()
        {
            // For cost, best may not exceed probable and probable may not exceed worst. Accepting
            // without edits keeps the probable 3 and moves best 5 down and worst 2 up to it.
            RiskDocumentation cost = WithEstimates("5", "3", "2");
            Dialogs.OnNext(dialog => dialog.Accept());
            cost.DisplayCost();
            Assert.True(cost.DialogResultOK());
            Assert.Equal(new[] { "3", "3", "3" }, Estimates(cost));

            // The worst the user typed stays; the others come down to it.
            RiskDocumentation uncertainty = WithEstimates("0.10", "0.30", "0.60");
            Dialogs.OnNext(dialog =>
            {
                dialog.Find<TextBox>("WorstQuantification").Text = "0.20";
                dialog.Accept();
            });
            // The user lowered worst to 0.20, below the probable 0.30, so probable follows it
            // down, while best 0.10 already fits.
            uncertainty.DisplayUncertainty();
            Assert.Equal(new[] { "0.10", "0.20", "0.20" }, Estimates(uncertainty));

            // The best benefit is the largest.
            RiskDocumentation benefit = WithEstimates("1", "3", "5");
            Dialogs.OnNext(dialog => dialog.Accept());
            benefit.DisplayBenefit();
            Assert.Equal(new[] { "3", "3", "3" }, Estimates(benefit));

            RiskDocumentation free = WithEstimates("5", "3", "2");
            // With automatic consistency off, the same out-of-order cost estimates are stored as
            // they are.
            free.setAutomaticConsistency(false);
            Dialogs.OnNext(dialog => dialog.Accept());
            free.DisplayCost();
            Assert.Equal(new[] { "5", "3", "2" }, Estimates(free));
        }

        [Fact]
        public void TimeEstimatesMoveOffDaysOffAndEmptyOnesTakeThePlannedDate()
        {
            WorkingCalendar calendar = new IntervalBasedWorkingCalendar();
            calendar.AddDayOff(DayOfWeek.Saturday);
            calendar.AddDayOff(DayOfWeek.Sunday);
            // Best is Saturday the 28th and the other two are empty. The calendar reaches the
            // documentation as serialized text, and the non-working-day prompt is turned off so
            // that no second dialog appears.
            RiskDocumentation time = WithEstimates(new DateTime(2010, 8, 28).ToShortDateString(), "", "");
            time.setCalendar(Serialization.SerializeToString(new PortfolioSerializer().Serialize(calendar)));
            time.setShowNonWorkingDayDialog(false);

            Dialogs.OnNext(dialog => dialog.Accept());
            // The planned date given here fills the empty probable and worst, while the Saturday
            // best moves forward to Monday the 30th.
            time.DisplayTime("09/01/2010");

            Assert.Equal(new[] { new DateTime(2010, 8, 30), new DateTime(2010, 9, 1), new DateTime(2010, 9, 1) },
                Array.ConvertAll(Estimates(time), DateTime.Parse));
        }

        [Fact]
        public void WhatTheUserTypedComesBackFormattedAndAsPlainTextOnlyWhenConfirmed()
        {
            var documentation = new RiskDocumentation();
            documentation.setSituation("Two suppliers");
            // Types into the named rich text boxes and accepts; the situation was set beforehand
            // without the dialog and must survive it.
            Dialogs.OnNext(dialog =>
            {
                dialog.Find<RichTextBox>("Definition").Text = "Supplier may deliver late";
                dialog.Find<RichTextBox>("WorstEvaluation").Text = "Three weeks late";
                dialog.Accept();
            });
            documentation.DisplayCost();

            // The stored definition is RTF, while the plain-text getters give the typed words.
            Assert.StartsWith(@"{\rtf", documentation.getDefinition());
            Assert.Equal("Supplier may deliver late", documentation.getDefinitionPlainText().TrimEnd());
            Assert.Equal("Three weeks late", documentation.getEstimateWorstEvaluationPlainText().TrimEnd());
            Assert.Equal("Two suppliers", documentation.getSituationPlainText().TrimEnd());

            // Cancelling discards the edit, and DialogResultOK reports false.
            Dialogs.OnNext(dialog =>
            {
                dialog.Find<RichTextBox>("Definition").Text = "Changed";
                dialog.CancelButton.PerformClick();
            });
            documentation.DisplayCost();
            Assert.False(documentation.DialogResultOK());
            Assert.Equal("Supplier may deliver late", documentation.getDefinitionPlainText().TrimEnd());

            // In read-only mode, even an accepted edit is not stored.
            documentation.setReadOnly(true);
            Dialogs.OnNext(dialog =>
            {
                dialog.Find<RichTextBox>("Definition").Text = "Changed";
                dialog.Accept();
            });
            documentation.DisplayCost();
            Assert.Equal("Supplier may deliver late", documentation.getDefinitionPlainText().TrimEnd());
        }
    }
}
