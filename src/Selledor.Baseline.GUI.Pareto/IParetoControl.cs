/*
 * Defines the late-bound COM contract of the Pareto control: IParetoControl lists the calls a COM
 * client can make, and IParetoControlEvents lists the callbacks a client can handle. Both use
 * InterfaceIsIDispatch, so clients reach members through IDispatch by DispId number rather than by
 * vtable order.
 */
using System;
using System.Runtime.InteropServices;

namespace Selledor.Baseline.GUI.Pareto
{
    /// <summary>
    /// -----------------------------------------------------------------
    /// Methods and events exported to the world.
    /// Find some documentation about this on the class ParetoControl
    /// -----------------------------------------------------------------
    /// </summary>

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IParetoControl
    {
        /// <summary>
        /// A client bound to these numbers keeps reaching the same member only while each DispId
        /// stays attached to it.
        /// </summary>
        [DispId(1)]
        int GetTaskColor();
        [DispId(2)]
        void SetTaskColor(int r, int g, int b);
        /// <summary>
        /// Each overload of a name needs its own DispId, because IDispatch selects a member by
        /// number and not by parameter types.
        /// </summary>
        [DispId(3)]
        void SetTaskColor(int argb);
        [DispId(4)]
        int GetBenefitColor();
        [DispId(5)]
        void SetBenefitColor(int r, int g, int b);
        [DispId(6)]
        void SetBenefitColor(int argb);
        [DispId(7)]
        int GetDefaultExternalRiskColor();
        [DispId(8)]
        void SetDefaultExternalRiskColor(int r, int g, int b);
        [DispId(9)]
        void SetDefaultExternalRiskColor(int argb);
        [DispId(10)]
        int GetPathColor();
        [DispId(11)]
        void SetPathColor(int r, int g, int b);
        [DispId(12)]
        void SetPathColor(int argb);
        [DispId(13)]
        string GetProjectName();
        [DispId(14)]
        void SetProjectName(string value);
        [DispId(16)]
        void LoadResultCollection(string aResult, int type, string target);
        [DispId(17)]
        void SetExternalRiskColor(string id, int r, int g, int b);
        [DispId(18)]
        void HighlightItem(int index);
        [DispId(19)]
        void ClearExternalRiskColor(string id);
        /// <summary>
        /// The returned byte array reaches an IDispatch client as a SAFEARRAY.
        /// </summary>
        [DispId(20)]
        byte[] PrintPareto();
        [DispId(21)]
        ParetoControl.ParetoMode GetParetoMode();
        [DispId(22)]
        void SelectItem(int index);
        [DispId(23)]
        void SelectTaskItem(string guid);
        [DispId(24)]
        void ClearPareto();
        [DispId(25)]
        void SetLookAndFeelFromXml(string xml);
        [DispId(26)]
        void SetControlSize(int width, int height);
        [DispId(27)]
        void SetParetoMode(ParetoControl.ParetoMode mode);
        [DispId(28)]
        void SetWeighted(bool value);
        [DispId(29)]
        void InitializeControl();
        /// <summary>
        /// Both arrays travel as SAFEARRAYs by reference and are marked In and Out, so any contents
        /// the callee writes are copied back to the client.
        /// </summary>
        [DispId(30)]
        void LoadListOfResultCollections([In][Out][MarshalAs(UnmanagedType.SafeArray)] ref object[] datetimes, [In][Out][MarshalAs(UnmanagedType.SafeArray)] ref object[] results, int typeOfRisk, string target);
        [DispId(31)]
        void LoadRevision(DateTime date);
        [DispId(32)]
        void SetLanguage(int lang);

    }

    /// <summary>
    /// Its DispIds are numbered from 1, separately from those of IParetoControl.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IParetoControlEvents
    {
        [DispId(1)]
        void OnElementClicked(int index, string itemName);
        [DispId(2)]
        void OnPrintPareto();
        [DispId(3)]
        void OnHelp();
    }
}
