/*
 * Declares the late-bound COM contracts of the cashflow curve. The host calls the control through
 * ICashFlowControl and receives its events through ICashflowControlEvents. Both are dispatched
 * through IDispatch by their fixed DispId numbers rather than by name, so renumbering or reusing a
 * DispId changes which member a host's call reaches.
 */
using System;
using System.Runtime.InteropServices;

namespace Selledor.Baseline.GUI.CashflowCurve
{
    /// <summary>
    /// The cashflow curve's methods as its COM host calls them (see CFCurve).
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICashFlowControl
    {
        [DispId(1)]
        string GetProjectName();
        [DispId(2)]
        void SetProjectName(string value);
        [DispId(3)]
        void LoadResultCollection(string aResult, int type, string target);
        /// <summary>
        /// Both arrays are passed by reference and marshalled as SAFEARRAYs in and out, so changes
        /// the callee makes to them are marshalled back to the host.
        /// </summary>
        [DispId(4)]
        void LoadListOfResultCollections([In][Out][MarshalAs(UnmanagedType.SafeArray)] ref object[] datetimes, [In][Out][MarshalAs(UnmanagedType.SafeArray)] ref object[] results, int typeOfRisk, string target);
        [DispId(5)]
        void LoadRevision(DateTime date);
        [DispId(6)]
        void ClearCFCurve();
        [DispId(7)]
        byte[] PrintCurve();
        [DispId(8)]
        void SetLookAndFeelFromXml(string xml);
        [DispId(9)]
        string GetLookAndFeelXmlFromValues(string xml);
        [DispId(10)]
        void RestoreOriginalLookAndFeel();
        [DispId(11)]
        void SetLanguage(int lang);
        [DispId(12)]
        void InitializeControl();
        [DispId(13)]
        void SetControlSize(int width, int height);
    }

    /// <summary>
    /// Event sink that the COM host implements: CFCurve's OnHelp and OnPrintCFCurve.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICashflowControlEvents
    {
        [DispId(1)]
        void OnHelp();
        [DispId(2)]
        void OnPrintCFCurve();
    }
}
