/*
 * Defines the HasClickSelection attached property. Setting it on a TextBox, ComboBox or
 * PasswordBox attaches handlers so that a click into an unfocused control only focuses it, and
 * gaining keyboard focus or a double click selects all its text. The handlers are added with
 * handledEventsToo set, so they still run when another handler has already marked the event
 * handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WPF
{
  public static class TextInputHelper
  {
    public static readonly DependencyProperty HasClickSelectionProperty =
        DependencyProperty.RegisterAttached(
            "HasClickSelection",
            typeof(bool),
            typeof(TextInputHelper),
            new PropertyMetadata(false, HasClickSelection_PropertyChangedCallback));

    public static bool GetHasClickSelection(DependencyObject obj)
    {
      return (bool)obj.GetValue(HasClickSelectionProperty);
    }

    public static void SetHasClickSelection(DependencyObject obj, bool value)
    {
      obj.SetValue(HasClickSelectionProperty, value);
    }

    /// <summary>
    /// Handlers are added on every change of the value, whether to true or false, and nothing here
    /// removes them.
    /// </summary>
    static void HasClickSelection_PropertyChangedCallback(DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      if (dependencyObject is TextBox)
      {
        SetHandlers((UIElement)dependencyObject);
        return;
      }
      if (dependencyObject is ComboBox)
      {
        SetHandlers((UIElement)dependencyObject);
        return;
      }
      if (dependencyObject is PasswordBox)
      {
        SetHandlers((UIElement)dependencyObject);
        return;
      }
    }

    static void SetHandlers(UIElement targetElement)
    {
      targetElement.AddHandler(
          UIElement.PreviewMouseLeftButtonDownEvent,
          new MouseButtonEventHandler(SelectivelyIgnoreMouseButton), true);

      targetElement.AddHandler(
          UIElement.GotKeyboardFocusEvent,
          new RoutedEventHandler(SelectTextBoxContents), true);

      targetElement.AddHandler(
          Control.MouseDoubleClickEvent,
          new RoutedEventHandler(SelectTextBoxContents), true);
    }

    static void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
    {
      var parent = e.OriginalSource as UIElement;

      if (sender is TextBox)
      {
        parent = UIHelper.FindVisualParent<TextBox>(parent);
      }
      else if(sender is ComboBox)
      {
        parent = UIHelper.FindVisualParent<ComboBox>(parent);
      }
      else if (sender is PasswordBox)
      {
        parent = UIHelper.FindVisualParent<PasswordBox>(parent);
      }

      // Swallowing the mouse-down stops the control from placing the caret at the click point, so
      // the SelectAll done on keyboard focus is not undone.
      if (parent != null && !parent.IsKeyboardFocusWithin)
      {
        e.Handled = true;
        parent.Focus();
      }
    }

    static void SelectTextBoxContents(object sender, RoutedEventArgs e)
    {
      var comboBox = sender as ComboBox;
      // A non-editable ComboBox has no text to select.
      if (comboBox != null && !comboBox.IsEditable)
      {
        return;
      }

      // OriginalSource is used because, for a ComboBox, the event comes from its inner editable
      // TextBox.
      var textBox = e.OriginalSource as TextBox;

      if (textBox != null)
      {
        textBox.SelectAll();
      }

      var passwordBox = e.OriginalSource as PasswordBox;

      if (passwordBox != null)
      {
        passwordBox.SelectAll();
      }
    }
  }
}
