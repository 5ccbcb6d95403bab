/*
 * Lets the user request a license for a chosen number of users from the subscription service and
 * install the returned key locally. The static ShowDialog builds the window, shows it modally and
 * copies the window's status back through the ref parameter. The caller gets new status only when
 * OK succeeds; otherwise the status it passed in comes back. The OK handler parses the requested
 * count and checks it against purchased users not used on other machines. When online, it calls
 * the service, verifies the returned key locally before writing it, and then reloads status for
 * the product.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using License.Gui.Subscriptions;
using Utilities;
using WPF;
using ZENVORIALicense.Tools;

namespace License.Gui
{
    public partial class LicenseRequestWindow : LicenseClientBaseWindow
    {
        private ZenvoriaLicenseClient _localClient;
        private LicenseStatusInfo _licenceInfo;
        private string _userId;
        private string _machineId;
        public PurchasedProducts PurchasedProducts { get; private set; }

        /// <summary>
        /// Private, so callers go through ShowDialog, which reads the result back. A null
        /// purchasedProducts, status or localClient throws, a null userId becomes an empty string,
        /// and machineId is stored as given.
        /// </summary>
        private LicenseRequestWindow(Window owner, ZenvoriaLicenseClient localClient, PurchasedProducts purchasedProducts, ref LicenseStatusInfo status, string userId, string machineId)
        {
            if (purchasedProducts == null)
                throw new ArgumentNullException("purchasedProducts");

            if (status == null)
                throw new ArgumentNullException("status");

            if (localClient == null)
                throw new ArgumentNullException("localClient");

            _userId = userId ?? "";
            this.PurchasedProducts = purchasedProducts;
            _localClient = localClient;
            _licenceInfo = status;
            _machineId = machineId;

            Owner = owner;
            // The window is its own binding source, so its public PurchasedProducts property is
            // what the markup can bind to.
            DataContext = this;

            InitializeComponent();
        }

        public static bool? ShowDialog(Window owner, ZenvoriaLicenseClient localClient, PurchasedProducts purchasedProducts, ref LicenseStatusInfo status, string userId, string machineId)
        {
            var editWin = new LicenseRequestWindow(owner, localClient, purchasedProducts, ref status, userId ?? "", machineId);

            var res = editWin.ShowDialog();

            status = editWin._licenceInfo;

            return res;
        }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            int number = 0;

            if (int.TryParse(_numberOfRequestedUsers.Text, out number))
            {
                // Example: 10 purchased users with 3 used on other machines gives max 7, so only
                // counts 1 through 7 pass the next check.
                var max = this.PurchasedProducts.TotalPurchasedUsers - PurchasedProducts.TotalUsedOtherMachineID;
                if(number > 0 && number <= max)
                {
                    SubscriptionServiceClient proxy = null;
                    try
                    {
                        if (NetHelper.IsConnectedToInternet(LicenseCheck.UseAdvancedNetworkCheck))
                        {
                            proxy = new SubscriptionServiceClient();
                            proxy.Open();

                            var res = proxy.RequestNewLicense(int.Parse(this.PurchasedProducts.ProductNumber), _licenceInfo.CustomerInfo.CustomerId, _machineId, number, LicenseCheck.LPW, _userId);
                            if (res != null)
                            {

                                if (res.IsValid)
                                {
                                    // The key is checked by the local core before WriteLicense, so
                                    // a key that fails the local check is not written and the
                                    // window stays open.
                                    var licRes = ((ZenvoriaLicenseCore)_localClient).CheckLicense(_licenceInfo.CustomerInfo.CustomerId, res.LicenseKey);

                                    if (licRes != null && licRes.LicenseOk)
                                    {
                                        _localClient.WriteLicense(_licenceInfo.CustomerInfo.CustomerId, res.LicenseKey, res.SpecialCode);

                                        // Reading status back after the write gives the user count
                                        // actually stored. That count is shown in the message and
                                        // returned to the caller by ShowDialog.
                                        var licinfo = _localClient.GetLicenseStatus(this.PurchasedProducts.ProductNumber);

                                        _licenceInfo = licinfo;

                                        WPFCommonDialogs.ShowInformationDialog(this, string.Format("Det er laget en produktnøkkel med {0} brukere på denne maskinen.",licinfo.NumberOfUsers));

                                        this.DialogResult = true;
                                        this.Close();
                                    }
                                }
                                else
                                {
                                    Dialog.ShowWarningDialog("Kan ikke hente produktnøkkel", res.ErrorMessage);
                                }
                            }
                        }
                    }
                    catch 
                    {
                    }
                    finally
                    {
                        // The proxy is created only after the connectivity check passes, so it is
                        // still null here when offline.
                        if (proxy != null)
                        {
                            proxy.Close();
                        }
                    }
                }
                else
                {
                    WPFCommonDialogs.ShowWarningDialog(this, string.Format("Antall brukere må være mellom 1 og {0}.", max.ToString()));
                    // Selecting and focusing the text lets the user retype the count at once.
                    _numberOfRequestedUsers.SelectAll();
                    _numberOfRequestedUsers.Focus();
                }
            }
            else
            {
                WPFCommonDialogs.ShowWarningDialog(this, "En feil oppsto ved henting av lisensinformasjon fra Qualeria!");
                _numberOfRequestedUsers.SelectAll();
                _numberOfRequestedUsers.Focus();
            }
        }
    }
}
