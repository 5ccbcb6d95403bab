/*
 * Shows a license overview dialog bound to its view model; OK sets a true dialog result, saves
 * through the view model and closes, while Cancel closes with a false result.
 */
namespace License.Gui {
    using System.Windows;
    using System.Windows.Controls;

    public partial class LicenseOverViewWindow : Window {
        public LicenseOverViewViewModel ViewModel {
            // Yields null when the data context is anything other than a LicenseOverViewViewModel.
            get { return this.DataContext as LicenseOverViewViewModel; }
            set { this.DataContext = value; }
        }
        public LicenseOverViewWindow() {
            InitializeComponent();
        }
        void _cancelButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }
        void _okButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = true;
            ViewModel.Save();
            Close();
        }
    }
}
