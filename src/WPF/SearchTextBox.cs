using System.Windows;
using System.Windows.Controls;

namespace WPF
{
    /// <summary>
    /// A text box that raises Search each time its text changes, so a list can filter as the user
    /// types.
    /// </summary>
    public class SearchTextBox : TextBox
    {
        public static readonly RoutedEvent SearchEvent =
            EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

        public event RoutedEventHandler Search
        {
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            RaiseEvent(new RoutedEventArgs(SearchEvent, this));
        }
    }
}
