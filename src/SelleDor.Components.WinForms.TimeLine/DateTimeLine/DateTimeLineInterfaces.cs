/*
 * Defines two late-bound dispatch interfaces for COM clients. IDateTimeLine carries calls into the
 * control: reading the selection and bounds, adding and removing dated markers of several kinds,
 * zooming, centring and colouring. IDateTimeLineEvents lists the callbacks raised back out. Both
 * use only DateTime, bool, int and string parameters, and several dates travel as one string plus
 * a count. DispIds are numbered separately in each interface, starting from 1.
 */
using System;
using System.Runtime.InteropServices;

namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine {
	#region IDateTimeLineEvents

	/// <summary>
	/// An IDispatch-only interface is reached by DispId rather than by vtable position, so
	/// renumbering or reusing an id breaks existing event sinks even when the method names stay the
	/// same.
	/// </summary>
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IDateTimeLineEvents {
		[DispId(1)]
		void OnIntervalChangedCom(DateTime left, DateTime right, bool bInifniteLeft, bool bInifiniteRight, bool bNone);

		[DispId(2)]
		void OnSelectionChangedCom(DateTime point, bool bNone);
	
		[DispId(3)]
		void OnDateTimePoinMouseDownCom(DateTime point, int iMouse, int x, int y);

		/// <summary>
		/// The mouse button and the x and y position are flattened into plain ints beside the
		/// packed points string and its count.
		/// </summary>
		[DispId(4)]
		void OnDateTimeDocumentMouseDownCom(string points, int iPointCount, int iMouse, int x, int y);

		[DispId(5)]
		void OnDateTimeDocumentDoubleClickCom(string points, int iPointCount);

		[DispId(6)]
		void OnDateTimeRevisionMouseDownCom(string points, int iPointCount, int iMouse, int x, int y);

		[DispId(7)]
		void OnDateTimeRevisionDoubleClickCom(string points, int iPointCount);

		[DispId(8)]
		void OnDateTimeClickCom(string points, int iPointCount);

		[DispId(9)]
		void OnDateTimeUserMarkerClickCom(string points, int iPointCount);

		[DispId(10)]
		void OnDateTimeLineDoubleClickCom(DateTime point, bool bValid);

		[DispId(11)]
		void OnDateTimeProjectRevisionMouseDownCom(string points, int iPointCount, int iMouse, int x, int y);

		[DispId(12)]
		void OnDateTimeProjectRevisionDoubleClickCom(string points, int iPointCount);
	}


	#endregion IDateTimeLineEvents

	#region IDateTimeLine

	/// <summary>
	/// Calls come in late-bound, so each DispId below is the identity that clients bind to and must
	/// stay stable.
	/// </summary>
	[InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IDateTimeLine {
		/// <summary>
		/// DateTime is a value type and cannot be null, so whether a selected point, interval or
		/// bound exists is exposed through separate bool getters alongside the DateTime getters.
		/// </summary>
		[DispId(1)]
		bool GetHasSelectedPoint();

		[DispId(2)]
		DateTime GetSelectedPoint();

		[DispId(3)]
		bool GetHasSelectedInterval();

		[DispId(4)]
		bool GetIsSelectedIntervalLeftInfinite();

		[DispId(5)]
		bool GetIsSelectedIntervalRightInfinite();

		[DispId(6)]
		DateTime GetSelectedIntervalLeft();

		[DispId(7)]
		DateTime GetSelectedIntervalRight();

		[DispId(8)]
		bool GetIsLeftBounded();

		[DispId(9)]
		DateTime GetLeftBound();

		[DispId(10)]
		bool GetIsRightBounded();

		[DispId(11)]
		DateTime GetRightBound();

		[DispId(12)]
		void AddRevision(DateTime revisionDate);

		[DispId(13)]
		void RemoveRevisions(DateTime revisionDate);

		[DispId(14)]
		void AddDocument(DateTime exampleDate);
		
		[DispId(15)]
		void RemoveDocuments(DateTime exampleDate);
		
		/// <summary>
		/// Each side's infinity is passed as a flag beside its DateTime, so both dates are supplied
		/// even when a flag marks that side as unbounded.
		/// </summary>
		[DispId(16)]
		void SetBounds(DateTime left, DateTime right, bool bInfiniteLeft, bool bInifiniteRight);
		
		[DispId(17)]
		void SetInfiniteBounds(DateTime reference);
		
		[DispId(18)]
		void ZoomIn(DateTime pointCenter);
		
		[DispId(19)]
		void ZoomOut(DateTime pointCenter);
		
		[DispId(20)]
		void InfiniteSelectionIntervalFrom(DateTime from);
		
		[DispId(21)]
		void InfiniteSelectionIntervalTo(DateTime to);
		
		[DispId(22)]
		bool GetCanZoomIn();
		
		[DispId(23)]
		bool GetCanZoomOut();

		[DispId(24)]
		void SelectDate(DateTime date);

		[DispId(25)]
		void SelectInterval(DateTime dateFrom, DateTime dateTo);

		[DispId(26)]
		int DocumentsCountOn(DateTime date);

		[DispId(27)]
		int RevisionsCountOn(DateTime date);

		[DispId(28)]		
		void SetPopUpMenuMarker(DateTime point);

		[DispId(29)]
		void ClearPopUpMenuMarker();

		/// <summary>
		/// Results that hold several dates come back as one string rather than as an array, the
		/// same packing the event callbacks use.
		/// </summary>
		[DispId(30)]
		string DocumentsBetweenCom(DateTime from, DateTime to);

		[DispId(31)]
		string RevisionsBetweenCom(DateTime from, DateTime to);

		[DispId(32)]
		string GetRevisionsInSelectedIntervalCom(int iMaxRevisionCount);

		[DispId(33)]
		string GetUniformDistributionOfDatesInIntervalCom(int iDatesCount);

		[DispId(34)]
		void FitZoomTo(DateTime left, DateTime right);

		[DispId(35)]
		void AddStart(DateTime startDate);

		[DispId(36)]
		void RemoveStarts(DateTime startDate);

		[DispId(37)]
		void AddFinish(DateTime finishDate);

		[DispId(38)]
		void RemoveFinishes(DateTime finishDate);

		/// <summary>
		/// Colours are passed as separate int channels rather than as a Color value.
		/// </summary>
		[DispId(39)]
		void SetBackColor(int r, int g, int b);

		[DispId(40)]
		void AddProjectRevision(DateTime projectRevisionDate);

		[DispId(41)]
		void RemoveProjectRevisions(DateTime projectRevisionDate);

		[DispId(42)]
		void SetBackColorWeekEndDay(int r, int g, int b, int iColorNumber);

		[DispId(43)]
		void SetBackColorWeekDay(int r, int g, int b, int iColorNumber);

		[DispId(44)]
		void UnselectIntervalSelection();

		/// <summary>
		/// The two colours arrive as two r, g, b triples.
		/// </summary>
		[DispId(45)]
		void AddBackgroundInterval(DateTime from, DateTime to, int r1, int g1, int b1, int r2, int g2, int b2, bool bBackground);

		[DispId(46)]
		void ClearBackgroundIntervals();

		[DispId(47)]
		int ProjectRevisionsCountOn(DateTime date);

		[DispId(48)]
		void ClearUserMarkers();

		[DispId(49)]
		void SetUserMarker(DateTime date);

		[DispId(50)]
		void ClearUserMarker(DateTime date);

		[DispId(51)]
		void CenterOn(DateTime pointCenter);

		[DispId(52)]
		void SelectUserMarkerAt(DateTime date, bool bValue);
		/// <summary>
		/// A batch of dates is packed into one string so that it can be added in a single dispatch
		/// call.
		/// </summary>
		[DispId(53)]
		void AddProjectRevisionsCom(string datesAsStrings);
		[DispId(54)]
		void AddRevisionsCom(string datesAsStrings);

		/// <summary>
		/// The two bool flags are set independently, one for each end of the range.
		/// </summary>
		[DispId(55)]
		void RemoveRevisionsBetween(DateTime from, DateTime to, bool bIncludeFrom, bool bIncludeTo);

		[DispId(56)]
		void SetLanguage(int lang);
	}

	#endregion IDateTimeLine

}
