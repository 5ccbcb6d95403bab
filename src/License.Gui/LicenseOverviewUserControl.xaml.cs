/*
 * Exposes the control's DataContext as a typed ViewModel property and announces changes to it, so
 * bindings on ViewModel follow DataContext replacements.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace License.Gui
{
    /// <summary>
    /// Interaction logic for LicenseOverviewUserControl.xaml
    /// </summary>
    public partial class LicenseOverviewUserControl : INotifyPropertyChanged
    {
        public LicenseOverViewViewModel ViewModel
        {
            get { return DataContext as LicenseOverViewViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// The empty default handler lets the event be raised without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public LicenseOverviewUserControl()
        {
            InitializeComponent();
            this.DataContextChanged += (s, e) => { this.PropertyChanged(this, new PropertyChangedEventArgs("ViewModel")); };
        }
    }
}
