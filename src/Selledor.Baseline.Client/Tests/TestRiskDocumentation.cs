/*
 * Drives RiskDocumentation by hand. Each method sets up one documentation, opens the modal dialog
 * for one kind of estimate and reads values back, so a person has to close every dialog.
 * getCalendar supplies a serialized calendar with Saturday and Sunday off, in the form setCalendar
 * expects. TestCalendar rebuilds a WorkingCalendar from that string the same way the
 * documentation's WorkingCalendar property does.
 */
using System;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Baseline.XMLEntities;
using Selledor.Util;
using Selledor.Utils.Time;

namespace Selledor.Baseline.Client.Tests
{
    class TestRiskDocumentation
    {
        public void TestCost()
        {
            RiskDocumentation rd = new RiskDocumentation();
            rd.setLabel("Test Task");
            rd.SetLanguage(1);
            // Nothing is set, so the probable quantification is empty, MakeConsistent returns at
            // once, and the dialog opens with blank estimates.
            rd.DisplayCost();
            rd.getEstimateBestQuantification();
            rd.getEstimateProbableQuantification();
            rd.getEstimateWorstQuantification();
            PrintValues(rd);
        }

        private static void PrintValues(RiskDocumentation rd)
        {
        }
        public void TestCostQuantificationsReadOnly()
        {
            RiskDocumentation rd = new RiskDocumentation();
            rd.setLabel("Test Task");
            // setReadOnly locks every box and the checkbox. OK then writes nothing back but still
            // reports OK.
            rd.setReadOnly(true);
            rd.DisplayCost();
        }

        public void TestTime()
        {
            RiskDocumentation rd = new RiskDocumentation();
            rd.setLabel("asasd: Test Task");
            rd.setCalendar(getCalendar());
            // With consistency off, Display opens the form without reordering or moving any date.
            // All three estimates are already set, so DisplayTime fills none of them.
            rd.setAutomaticConsistency(false);
            DateTime date = new DateTime(2010, 08, 27);
            rd.setEstimateBestQuantification(date.ToShortDateString());
            rd.setEstimateProbableQuantification(date.ToShortDateString());
            rd.setEstimateWorstQuantification(date.ToShortDateString());
            rd.setEstimateBestEvaluation("aweawee");
            try
            {
                // DisplayTime throws on a date it cannot parse, and this catch lets the getters
                // below still run.
                rd.DisplayTime("08/23/2010");
                PrintValues(rd);
            }
            catch (Exception e)
            {
                
            }
            rd.getEstimateWorstQuantification();
            rd.getCalendar();
        }

        public void TestTimeMuted()
        {
            RiskDocumentation rd = new RiskDocumentation();
            rd.setLabel("asasd: Test Task");
            rd.setCalendar(getCalendar());
            rd.setAutomaticConsistency(false);
            // No estimates are set, so DisplayTime fills all three with the planned date. With
            // quantifications read-only, ok_Click does not reorder them.
            rd.setQuantificationsReadOnly(true);
             try
            {
                rd.DisplayTime("10/05/2009");
             }
            catch (Exception e)
            {

            }
            rd.getEstimateWorstQuantification();
            rd.getCalendar();

        }

        public void TestBenefit()
        {
            RiskDocumentation rd = new RiskDocumentation();
            rd.setLabel("Test Task");
            rd.SetLanguage(4);
            rd.DisplayBenefit();
        }

        public void TestReadOnly()
        {
            RiskDocumentation rd = new RiskDocumentation();
            rd.setLabel("Test Task");
            rd.setReadOnly(true);
            rd.DisplayBenefit();
        }

        public void TestUncertainty()
        {
            RiskDocumentation rd = new RiskDocumentation();
            // With probable 0.00 kept, best 0.00 is not above it and worst 0.66 is not below it,
            // so MakeConsistent changes nothing.
            rd.setEstimateBestQuantification("0.00");
            rd.setEstimateProbableQuantification("0.00");
            rd.setEstimateWorstQuantification("0.66");
            rd.setLabel("Test Task");
            rd.DisplayUncertainty();
            PrintValues(rd);
        }

        public void TestUncertaintyCashFow()
        {
            RiskDocumentation rd = new RiskDocumentation();
            rd.setEstimateBestQuantification("0.00");
            rd.setEstimateProbableQuantification("0.30");
            rd.setEstimateWorstQuantification("0.60");
            rd.setLabel("Test Task");
            // The values 0.00, 0.30 and 0.60 are already in order, so MakeConsistent leaves them
            // alone. setCashFlow only stores the flag.
            rd.setCashFlow(true);
            rd.DisplayUncertainty(); // see that estimates have been normalized in ranges
            rd.getEstimateBestQuantification();
            rd.getEstimateProbableQuantification();
            rd.getEstimateWorstQuantification();
        }

        public void TestSettings()
        {
            RiskDocumentation rd = new RiskDocumentation();
            rd.setAutomaticConsistency(true);
            // Consistency is on and the prompt is off, so Display fills and reorders the
            // estimates, then moves any date the calendar marks as a day off without asking.
            rd.setShowNonWorkingDayDialog(false);
            rd.setLabel("asdasd");
            rd.setCalendar(getCalendar());
            rd.DisplayTime("10/05/2009");
            rd.getAutomaticConsistency();
            rd.getShowNonWorkingDayDialog();
        }

        public void TestCalendar()
        {
            Calendar newCalendar = Serialization.DeserializeFromString<Calendar>(getCalendar());
            PortfolioDeserializer deserializer = new PortfolioDeserializer(null, new IntervalBasedWorkingCalendarFactory());
            WorkingCalendar cal = deserializer.Deserialize(newCalendar);
            cal.AbsoluteDate(DateTime.Now, 5);
            cal.Distance(DateTime.Now, 5);
        }

        public void TestNor()
        {
            RiskDocumentation rd = new RiskDocumentation();
            rd.setLabel(" asdasd ");
            rd.SetLanguage(4);
            // The default settings apply: automatic consistency and the non-working-day prompt are
            // both on.
            rd.setCalendar(getCalendar());
            rd.DisplayTime("10/05/2009");

        }

        private string getCalendar()
        {
            // Saturday and Sunday become days off. The calendar is then serialized to the XML
            // string that setCalendar stores.
            WorkingCalendar workingTime = new IntervalBasedWorkingCalendar();
            workingTime.AddDayOff(DayOfWeek.Saturday);
            workingTime.AddDayOff(DayOfWeek.Sunday);

            PortfolioSerializer serializer = new PortfolioSerializer();
            Calendar wm = serializer.Serialize(workingTime);
            return Serialization.SerializeToString(wm);
        }
    }
}
