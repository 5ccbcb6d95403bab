/*
 * Builds a dialog header in code: a fixed-size icon on the left and, beside it, a stack with a
 * wrapping bold title over a wrapping description. The public properties read and write the inner
 * elements directly, so a change shows at once without any extra refresh.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WPF.Controls.Headers
{
    /// <summary>
    /// The top of a dialog: an icon beside a bold title with a description under it.
    /// </summary>
    public class DefaultHeaderControl : UserControl
    {
        private readonly Image _icon = new Image { Width = 48, Height = 48, Margin = new Thickness(5), VerticalAlignment = VerticalAlignment.Top };
        private readonly TextBlock _title = new TextBlock { FontSize = 16, FontWeight = FontWeights.Bold, Margin = new Thickness(5), TextWrapping = TextWrapping.Wrap };
        /// <summary>
        /// MaxWidth keeps a long description wrapping instead of widening the dialog.
        /// </summary>
        private readonly TextBlock _description = new TextBlock { Margin = new Thickness(5, 0, 5, 5), TextWrapping = TextWrapping.Wrap, MaxWidth = 600 };

        public DefaultHeaderControl()
        {
            var text = new StackPanel();
            text.Children.Add(_title);
            text.Children.Add(_description);
            var panel = new DockPanel();
            // The icon is docked left. The text stack is added last and so fills the rest of the
            // panel, because a DockPanel's last child takes the remaining space by default.
            DockPanel.SetDock(_icon, Dock.Left);
            panel.Children.Add(_icon);
            panel.Children.Add(text);
            Content = panel;
        }

        /// <summary>
        /// These are plain properties, not dependency properties, so they can't be targets of a
        /// XAML binding.
        /// </summary>
        public string Title
        {
            get { return _title.Text; }
            set { _title.Text = value; }
        }

        public string Description1
        {
            get { return _description.Text; }
            set { _description.Text = value; }
        }

        public ImageSource Icon
        {
            get { return _icon.Source; }
            set { _icon.Source = value; }
        }
    }
}
