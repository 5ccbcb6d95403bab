/*
 * Moves WBS-level time external risks toward 1 according to how much of the project's work is
 * done. Progress is the ratio of worked days to planned days, summed over tasks. When progress
 * lies strictly inside 0 and 1 (with a small tolerance), each risk's best, probable and worst
 * values move toward 1 in proportion. When it reaches 1 they are set to exactly 1, and near 0 they
 * are left untouched.
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Tracking.Common;
using PMT = Selledor.Baseline.ProjectModel;
namespace Selledor.Baseline.Risk {
    public class LichtenbergAttenuateGolbalER : ModelFilter
    {
        readonly double err = 0.00001;

        public override void Apply(Model projectModel)
        {
            if (projectModel.projectDigest.WBSLevelTimeRiskDigest.Count > 0)
            {
                double workedDays = this.CalculateEarnedValue(projectModel.project);
                // If every task is discarded the ratio is 0/0, which is NaN; NaN fails both
                // comparisons, so the risks are left as they are.
                if (workedDays > err && workedDays < 1 - err)
                {
                    foreach (ExternalRiskAssociation erAssoc in projectModel.projectDigest.WBSLevelTimeRiskDigest)
                    {
                        this.ReduceExternalRisk(erAssoc, workedDays);
                    }
                }
                else if (workedDays > 1-err)
                {
                    foreach (ExternalRiskAssociation erAssoc in projectModel.projectDigest.WBSLevelTimeRiskDigest)
                    {
                        this.NeutralizeExternalRisk(erAssoc);
                    }
                }
            }
        }

        private void ReduceExternalRisk(PMT.ExternalRiskAssociation assoc, double ev)
        {
            assoc.Risk.Best = this.ReduceToOne(assoc.Risk.Best, ev);
            assoc.Risk.Probable = this.ReduceToOne(assoc.Risk.Probable, ev);
            assoc.Risk.Worst = this.ReduceToOne(assoc.Risk.Worst, ev);
        }

        private decimal ReduceToOne(decimal value, double factor)
        {
            // Linear interpolation toward 1: value 0.8 with factor 0.5 gives 0.8 + 0.2 * 0.5 =
            // 0.9; factor 0 keeps the value and factor 1 yields 1.
            return value + (1 - value) * (decimal)factor;
        }

        private void NeutralizeExternalRisk(PMT.ExternalRiskAssociation assoc)
        {
            assoc.Risk.Best = 1;
            assoc.Risk.Probable = 1;
            assoc.Risk.Worst = 1;
        }

        private double CalculateEarnedValue(Project prj) {
            double totalWorkingDays = 0, totalWorkedDays = 0;
            AcceptSummary acceptSummary = new AcceptSummary(
                delegate(Summary s) { return true; }
            );
            PMT.ProcessTask acc = new PMT.ProcessTask(delegate(Task t) {
                switch (t.Tracking.Status)
                {
                    // Discarded tasks count in neither sum.
                    case TaskStates.Discared:
                        break;
                    case TaskStates.Future:
                    case TaskStates.Pending:
                    case TaskStates.Delayed:
                    case TaskStates.UnattendedDelayed:
                        // Tasks not yet started add their planned duration to the total only,
                        // contributing no worked days.
                        totalWorkingDays += t.PlannedDuration;
                        break;
                    case TaskStates.InProgress:
                    case TaskStates.UnattendedInPogress:
                        totalWorkingDays += t.PlannedDuration;
                        // Worked days are the position of the current step's marker; CurrentStep
                        // is used 1-based, so it must be at least 1 or the index is out of range.
                        totalWorkedDays += t.StepMarkers[t.Tracking.CurrentStep - 1].Position;
                        break;
                    case TaskStates.Finished:
                        totalWorkedDays += t.PlannedDuration;
                        totalWorkingDays += t.PlannedDuration;
                        break;
                }
            });
            new ProjectWbsNavigator(prj, acceptSummary, acc).Navigate();
            return totalWorkedDays / totalWorkingDays;
        }
    }
}
