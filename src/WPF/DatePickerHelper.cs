/*
 * Shows a modal calendar window centred on screen and returns the date the user clicks, or null if
 * the window is closed without picking one.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace WPF
{
  public class DatePickerHelper
  {
    public static DateTime? SelectDateDialog()
    {
      return SelectDateDialog(null);
    }

    public static DateTime? SelectDateDialog(DateTime? start)
    {
      Window w = new Window();
      w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      w.WindowStyle = WindowStyle.ToolWindow;
      w.SizeToContent = SizeToContent.WidthAndHeight;

      bool selected = false;

      var picker = new Calendar
      {
        FirstDayOfWeek = System.DayOfWeek.Monday,
        SelectedDate = start ?? DateTime.Today,
        SelectionMode = CalendarSelectionMode.SingleDate
      };

      w.Content = picker;
      // This handler is attached after SelectedDate is preset, so the start date does not close
      // the window. A click that adds exactly one date sets DialogResult, which closes the modal
      // window.
      picker.SelectedDatesChanged += (s, e) =>
      {
        if (e.AddedItems != null && e.AddedItems.Count == 1)
        {
          selected = true;
          w.DialogResult = true;
        }
        else
        {
          selected = false;
        }
      };

      w.ShowDialog();

      if (selected)
      {
        return picker.SelectedDate;
      }

      return null;
    }
  }
}
