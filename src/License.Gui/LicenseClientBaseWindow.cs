using System.Windows;
using WPF;

namespace License.Gui
{
    /// <summary>
    /// Base of the licence windows: the standard icon, centred on its owner and sized to its
    /// content.
    /// </summary>
    public class LicenseClientBaseWindow : Window
    {
        public LicenseClientBaseWindow()
        {
            UIHelper.SetStandardIcon(this);
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
        }
    }
}
