/*
 * Declares the dual COM interface that RiskDocumentation implements, pinned by its GuidAttribute.
 * A caller sets texts, estimates and settings first. It then calls one Display method, which
 * blocks in a modal dialog, and checks DialogResultOK before reading the getters. Texts pass as
 * strings that may be RTF, and the PlainText getters return them with the formatting stripped.
 * Late-bound callers rely on the DispId numbers, so these must stay unchanged.
 */
using Selledor.Baseline.Configuration;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Forms.Common;
using Selledor.Utils;
using System;
using System.Windows.Forms;
using System.Security.Authentication;
using Selledor.Utils.Time;
using System.Runtime.InteropServices;

namespace Selledor.Baseline.Client
{
    [GuidAttribute("BFC004CF-AD55-4464-882C-70E45D1CFD83")]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IRiskDocumentation
    {
        /// <summary>
        /// Each text has a get and set pair with consecutive DispIds. The implementation stores a
        /// null passed to a setter as an empty string.
        /// </summary>
        [DispId(1)]
        String getDefinition();

        [DispId(2)]
        void setDefinition(String value);

        [DispId(3)]
        String getChallenges();

        [DispId(4)]
        void setChallenges(String value);

        [DispId(5)]
        String getSituation();

        [DispId(6)]
        void setSituation(String value);

        [DispId(7)]
        String getAssumptions();

        [DispId(8)]
        void setAssumptions(String value);

        [DispId(9)]
        String getEstimateBestEvaluation();

        [DispId(10)]
        void setEstimateBestEvaluation(String value);

        [DispId(11)]
        String getEstimateProbableEvaluation();

        [DispId(12)]
        void setEstimateProbableEvaluation(String value);

        [DispId(13)]
        String getEstimateWorstEvaluation();

        [DispId(14)]
        void setEstimateWorstEvaluation(String value);

        [DispId(15)]
        String getEstimateBestQuantification();

        [DispId(16)]
        void setEstimateBestQuantification(String value);

        [DispId(17)]
        String getEstimateProbableQuantification();

        [DispId(18)]
        void setEstimateProbableQuantification(String value);

        [DispId(19)]
        String getEstimateWorstQuantification();

        [DispId(20)]
        void setEstimateWorstQuantification(String value);

        [DispId(21)]
        String getProposedCorrectiveActions();

        [DispId(22)]
        void setProposedCorrectiveActions(String value);

        /// <summary>
        /// The implementation reads this string with the invariant culture, month first, and throws
        /// if it does not parse. It fills any empty quantification before the dialog opens.
        /// </summary>
        [DispId(23)]
        void DisplayTime(String date);

        [DispId(24)]
        void DisplayCost();

        [DispId(25)]
        void DisplayUncertainty();

        /// <summary>
        /// Reports only the most recent Display call: true when the user closed that dialog with
        /// OK.
        /// </summary>
        [DispId(26)]
        bool DialogResultOK();

        /// <summary>
        /// Empties the texts and the three estimates. The label, calendar and settings stay as they
        /// were.
        /// </summary>
        [DispId(27)]
        void Clear();

        [DispId(28)]
        void setReadOnly(bool readOnly);

        [DispId(29)]
        void DisplayBenefit();

        [DispId(30)]
        void setLabel(String name);

        [DispId(31)]
        void setAutomaticConsistency(bool set);

        [DispId(32)]
        void setCalendar(String calendar);
        
        [DispId(33)]
        String getCalendar();

        [DispId(34)]
        bool getAutomaticConsistency();

        /// <summary>
        /// These return the same texts with RTF formatting removed. Text that is not RTF comes back
        /// unchanged.
        /// </summary>
        [DispId(35)]
        String getDefinitionPlainText();

        [DispId(36)]
        String getChallengesPlainText();

        [DispId(37)]
        String getSituationPlainText();

        [DispId(38)]
        String getAssumptionsPlainText();

        [DispId(39)]
        String getEstimateBestEvaluationPlainText();

        [DispId(40)]
        String getEstimateProbableEvaluationPlainText();

        [DispId(41)]
        String getEstimateWorstEvaluationPlainText();

        [DispId(42)]
        String getProposedCorrectiveActionsPlainText();

        [DispId(43)]
        void SetLanguage(int lang);

        [DispId(44)]
        bool getShowNonWorkingDayDialog();

        [DispId(45)]
        void setShowNonWorkingDayDialog(bool set);
        
        [DispId(46)]
        void setQuantificationsReadOnly(bool set);

        [DispId(47)]
        void setCashFlow(bool set);

    }
}
