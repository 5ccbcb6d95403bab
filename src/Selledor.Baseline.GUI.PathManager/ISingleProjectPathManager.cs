/*
 * Declares a late-bound COM automation interface for a single-project path manager. The project
 * schema goes in and out as an XML string. Overloads add conditional and probabilistic branching
 * switches, a risk target Guid string and a time-risk flag, alongside read-only, language,
 * session-dirty and path display calls.
 */
namespace Selledor.Baseline.GUI.PathManager
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// InterfaceIsIDispatch exposes the members only through IDispatch, so callers reach them by
    /// their DispId numbers and those numbers must stay stable.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISingleProjectPathManager
    {
        [DispId(1)]
        string GetProjectSchemaAsString();

        [DispId(2)]
        void SetProjectSchemaAsString(string strProjectSchemaAsXml);

        [DispId(3)]
        void SetProjectSchemaAsStringWithBranchingOptions(
            string strProjectSchemaAsXml,
            bool bEnableConditionalBranching,
            bool bEnableProbabilisticBranching);

        [DispId(4)]
        void SetProjectSchemaAsStringWithBranchingOptionsAndRiskTarget(
            string strProjectSchemaAsXml,
            bool bEnableConditionalBranching,
            bool bEnableProbabilisticBranching,
            string strGuid);

        [DispId(5)]
        void SetProjectSchemaAsStringWithBranchingOptionsAndRiskSettings(
            string strProjectSchemaAsXml,
            bool bEnableConditionalBranching,
            bool bEnableProbabilisticBranching,
            string strGuid,
            bool bTimeRisk);

        [DispId(6)]
        void ShowPath(string strPathName, string strGuids);

        [DispId(7)]
        void SetReadOnly(bool bReadOnly);

        [DispId(8)]
        bool GetReadOnly();

        [DispId(9)]
        void SetLanguage(Int32 lang);

        [DispId(10)]
        void SetShowSessionDirty(bool value);

        [DispId(11)]
        bool GetShowSessionDirty();
    }
}
