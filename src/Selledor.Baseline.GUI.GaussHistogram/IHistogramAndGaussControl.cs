/*
 * Declares the COM contract for a histogram and Gauss result control. One interface lists the
 * calls a COM host makes into the control. The other lists the events the control raises back to
 * the host. Both are dispatch-only, so hosts bind late through IDispatch by DispId rather than by
 * member order. The DispId numbers therefore form the contract itself, and renumbering a member
 * breaks callers already bound to it.
 */
using System;
using System.Runtime.InteropServices;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.GUI.GaussHistogram
{
    /// <summary>
    /// Event sink the host implements. Its DispIds 1 to 3 are scoped to this interface, so they do
    /// not clash with the control's own numbers.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IGaussHistogramControlEvents
    {
        #region IGaussHistogramControlEvents
        [DispId(1)]
        void RevisionClicked(DateTime datetime);
        [DispId(2)]
        void OnHelp();
        [DispId(3)]
        void OnPrintGaussHistogram();
        #endregion IGaussHistogramControlEvents
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHistogramAndGaussControl
    {
        #region IHistogramAndGaussControl
            
        [DispId(5)]
        void ClearControl();

        [DispId(6)]
        void SetCalendar(string aCalendar);

        /// <summary>
        /// Both arrays cross as SAFEARRAYs of VARIANTs, passed by reference with In and Out. Any
        /// change the control makes to either array is copied back to the host.
        /// </summary>
        [DispId(7)]
        void LoadListOfResultCollections([In, Out, MarshalAs(UnmanagedType.SafeArray)] ref object[] datetimes,
                                         [In, Out, MarshalAs(UnmanagedType.SafeArray)] ref object[] results,
                                         int typeOfRisk,
                                         string target);

        [DispId(8)]
        void SetHistogramLookAndFeelFromXml(string xml);

        [DispId(9)]
        void SetGaussLookAndFeelFromXml(string xml, bool overridePercentiles);

        [DispId(10)]
        string GetLookAndFeelXmlFromValues(string xml);

        [DispId(11)]
        string ProjectName { get; set; }

        [DispId(12)]
        void RestoreOriginalGaussLookAndFeel();

        [DispId(13)]
        void RestoreOriginalHistogramLookAndFeel();

        [DispId(14)]
        byte[] PrintGauss();

        [DispId(15)]
        byte[] PrintHistogram();

        [DispId(16)]
        void SetControlSize(int width, int height);

        [DispId(17)]
        void LoadRevision(DateTime date);

        /// <summary>
        /// This member keeps DispId 4 although it sits after 17 in the list, because hosts bind by
        /// number, not by position.
        /// </summary>
        [DispId(4)]
        void LoadResultCollection(string aResult, int type, string target);

        [DispId(18)]
        void InitializeControl();

        [DispId(19)]
        int GetTimeOutputMode();

        [DispId(20)]
        void SetTimeOutputMode(int timeOutputMode);

        [DispId(21)]
        void SetAproximateGauss(bool show);

        [DispId(22)]
        bool GetAproximateGauss();

        [DispId(23)]
        void ClearQuantiles();

        [DispId(24)]
        void AddQuantile(int quantile);

        [DispId(25)]
        String GetQuantiles();

        [DispId(26)]
        void AddQuantiles(String  xmlQuantileList);

        [DispId(27)]
        string GetQuantile(int quantile);

        [DispId(28)]
        void SetLanguage(int lang);
        #endregion IHistogramAndGaussControl
    }
}
