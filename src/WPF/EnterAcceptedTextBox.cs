/*
 * A text box that, on Return, moves keyboard focus to the element below, falling back to the left
 * and then to the right, and marks the key as handled.
 */
using System.Windows.Input;
using System.Windows.Controls;

namespace WPF
{
  public class EnterAcceptedTextBox : ClickSelectTextBox
  {
    public EnterAcceptedTextBox()
    {
      this.KeyDown += OnKeyDown;
    }

    void OnKeyDown(object sender, KeyEventArgs keyEventArgs)
    {
      if (keyEventArgs.Key == Key.Return)
      {
        var textbox = keyEventArgs.OriginalSource as EnterAcceptedTextBox;
        if (textbox != null)
        {
          TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Down);

          // MoveFocus returns false when nothing is found in that direction, so the next direction
          // is tried. The result of the last attempt is ignored.
          if (!textbox.MoveFocus(request))
          {
            request = new TraversalRequest(FocusNavigationDirection.Left);
          }

          if (!textbox.MoveFocus(request))
          {
            request = new TraversalRequest(FocusNavigationDirection.Right);
          }

          textbox.MoveFocus(request);

          keyEventArgs.Handled = true;
        }
      }
    }
  }
}
