using System.Windows.Controls;

namespace WPF
{
    /// <summary>
    /// A text box whose whole text is selected when it is clicked into or gets focus, through
    /// TextInputHelper's click selection.
    /// </summary>
    public class ClickSelectTextBox : TextBox
    {
        public ClickSelectTextBox()
        {
            TextInputHelper.SetHasClickSelection(this, true);
        }
    }
}
