/*
 * Shows a quick license check dialog that works on a shared overview view model. The constructor
 * turns off activating all items. OK marks one license on each item that has both total and free
 * licenses, then runs the view model's activate command under a busy cursor. Both buttons save the
 * view model before closing, and only OK sets a true dialog result.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPF;

namespace License.Gui
{
    /// <summary>
    /// Interaction logic for LicenseQuickCheckWindow.xaml
    /// </summary>
    public partial class LicenseQuickCheckWindow
    {
        public LicenseOverViewViewModel ViewModel {
            get {
                return this.DataContext as LicenseOverViewViewModel;
            }
            set {
                this.DataContext = value;
            }
        }

        public LicenseQuickCheckWindow(LicenseOverViewViewModel viewModel)
        {
            this.InitializeComponent();
            this.ViewModel = viewModel;
            this.ViewModel.ActivateAll = false;
        }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Save();
            this.DialogResult = false;
            this.Close();
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            using (new WPF.BusyCursor())
            {
                ViewModel.ActivateOnlyOne = true;
                // Items with zero total or zero free licenses are skipped, so they keep whatever
                // ActivatedLicenses value they already had.
                foreach(var i in ViewModel.Items.Where(i => i.TotalLicenses > 0 && i.FreeLicenses > 0))
                {
                    i.ActivatedLicenses = 1;
                }

                ViewModel.ActivateCommand.Execute(null);
                    
            }
            ViewModel.Save();
            this.DialogResult = true;
            this.Close();
        }
    }
}
