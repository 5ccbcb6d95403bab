/*
 * Declares the handler signatures for the date time line's events. The delegates taking a sender
 * and an event-arguments object serve managed subscribers. The ones built only from DateTime,
 * bool, int and string values each match a method of IDateTimeLineEvents parameter for parameter,
 * except EmptyComEvent, which has no counterpart there.
 */
using System;
using System.Windows.Forms;
using SelleDor.Components.WinForms.TimeLine;



namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
    #region Delegates
    public delegate void DateTimeLineMouseEventHandler(object sender, DateTimeLineMouseEventArgs e);

    public delegate void DateTimeLineIntervalChangedEventHandler(object sender, DateTimeLineIntervalChangedEventArgs e);

    public delegate void DateTimeLineSelectionChangedEventHandler(object sender, DateTimeLineSelectionChangedEventArgs e);


    public delegate void IntervalChangedComEvent(
        DateTime left, DateTime right, bool bInifniteLeft, bool bInifiniteRight, bool bNone);


    public delegate void DateTimeAttributeEventHandler(object sender, DateTimeAttributeEventArgs e);

    public delegate void DateTimeAttributeMouseEventHandler(object sender, DateTimeAttributeMouseEventArgs e);

    /// <summary>
    /// One delegate shape fits two IDateTimeLineEvents callbacks: the selection change, whose bool
    /// is named bNone, and the line double-click, whose bool is named bValid.
    /// </summary>
    public delegate void NullableDateTimeComEvent(DateTime point, bool bNone);
    public delegate void DateTimeLineMouseComEvent(DateTime point, int iMouseButton, int x, int y);
    /// <summary>
    /// dateTimes packs a set of points into one string, and iPointCount gives how many points it
    /// holds.
    /// </summary>
    public delegate void DateTimeAttributeComEvent(string dateTimes, int iPointCount);
    public delegate void DateTimeAttributeMouseComEvent(string dateTimes, int iPointCount, int iMouseButton, int x, int y); 
    public delegate void EmptyComEvent();

	#endregion Delegates

}
