/*
 * Tracks which TreeViewItem is innermost under the mouse, and whether the left button was down, as
 * read-only attached properties for styles to trigger on. Class handlers for mouse enter and leave
 * on every TreeViewItem clear the previous item, then raise a private bubbling event from the
 * element directly under the mouse; the first TreeViewItem it reaches becomes current and stops
 * the event. Both values come from coerce callbacks run on invalidation, comparing against the
 * shared _currentItem field or reading the mouse button.
 */
namespace WPF {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public static class MyTreeViewHelper {      

        private readonly static DependencyPropertyKey IsMouseDirectlyOverItemKey =
            DependencyProperty.RegisterAttachedReadOnly("IsMouseDirectlyOverItem",
            typeof(bool), typeof(MyTreeViewHelper), new FrameworkPropertyMetadata(null,
            new CoerceValueCallback(CalculateIsMouseDirectlyOverItem)));
        private readonly static DependencyPropertyKey IsMouseDownKey =
            DependencyProperty.RegisterAttachedReadOnly("IsMouseDown",
            typeof(bool), typeof(MyTreeViewHelper), new FrameworkPropertyMetadata(null,
            new CoerceValueCallback(CalculateIsMouseDownValue)));

        public readonly static DependencyProperty IsMouseDirectlyOverItemProperty = IsMouseDirectlyOverItemKey.DependencyProperty;
        public readonly static DependencyProperty IsMouseDownProperty = IsMouseDownKey.DependencyProperty;

        private readonly static RoutedEvent UpdateOverItemEvent = EventManager.RegisterRoutedEvent(
            "UpdateOverItem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MyTreeViewHelper));

        public static bool GetIsMouseDirectlyOverItem(DependencyObject obj) { return (bool)obj.GetValue(IsMouseDirectlyOverItemProperty); }
        public static bool GetIsMouseDown(DependencyObject obj) { return (bool)obj.GetValue(IsMouseDownProperty); }

        private static object CalculateIsMouseDirectlyOverItem(DependencyObject item, object value) {
            // Only the item held in _currentItem coerces to true; any other item reads false once
            // invalidated.
            return (item == _currentItem) ? true : false;
        }

        private static object CalculateIsMouseDownValue(DependencyObject d, object baseValue) {
            // Sampled when the property is invalidated, so it reflects the button state at the
            // moment the item became current.
            return Mouse.LeftButton == MouseButtonState.Pressed;
        }

        static MyTreeViewHelper() {
            //Setup OverItem calculation
            EventManager.RegisterClassHandler(typeof(TreeViewItem), UIElement.MouseEnterEvent, new MouseEventHandler(OnMouseTransition), true);
            // The trailing true makes both enter and leave handlers run even for events already
            // marked handled.
            EventManager.RegisterClassHandler(typeof(TreeViewItem), UIElement.MouseLeaveEvent, new MouseEventHandler(OnMouseTransition), true);
            EventManager.RegisterClassHandler(typeof(TreeViewItem), UpdateOverItemEvent, new RoutedEventHandler(OnUpdateOverItem));
        }

        static TreeViewItem _currentItem = null;

        private static void OnUpdateOverItem(object sender, RoutedEventArgs args) {
            _currentItem = (sender as TreeViewItem);
            _currentItem.InvalidateProperty(IsMouseDirectlyOverItemProperty);
            _currentItem.InvalidateProperty(IsMouseDownProperty);
            // Marking the event handled stops the bubble here, so an outer TreeViewItem never
            // claims the mouse from a nested item it contains.
            args.Handled = true;
        }

        private static void OnMouseTransition(object sender, MouseEventArgs args) {
            lock (IsMouseDirectlyOverItemProperty) {
                if (_currentItem != null) {
                    // The field is cleared before invalidating, so the old item's coerce callback
                    // no longer matches and returns false.
                    TreeViewItem oldItem = _currentItem;
                    _currentItem = null;
                    oldItem.InvalidateProperty(IsMouseDirectlyOverItemProperty);
                }
                IInputElement directlyOver = Mouse.DirectlyOver;
                // Raising from the exact element under the mouse lets the bubble find its nearest
                // TreeViewItem ancestor; over nothing, no item becomes current.
                if (directlyOver != null) {
                    RoutedEventArgs upArgs = new RoutedEventArgs(UpdateOverItemEvent);
                    directlyOver.RaiseEvent(upArgs);
                }
            }
        }
    }
}
