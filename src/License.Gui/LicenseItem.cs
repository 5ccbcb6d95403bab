/*
 * Holds one product's license counts and state as a bindable item, and carries the two commands
 * that activate or deactivate that product on this machine through the subscription service. Count
 * properties raise change notifications, including for the derived text properties, and the
 * IDataErrorInfo indexer validates the requested activation count against the per-machine cap and
 * the free licenses. Both commands may run only while that validation passes, ActivateAll is off
 * and ActivatedLicenses is positive. After a successful server call, a command updates the local
 * license store through the client, updates LicenseKey and ActivatedLicenses, and raises
 * ProductLicensesActivated with a single (product code, count) pair.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using License.Gui.Subscriptions;
using Seekford.Infrastructure.Commanding;
using Utilities;
using WPF;
using static WPF.Dialog;

namespace License.Gui
{
    public class LicenseItem : INotifyPropertyChanged, IDataErrorInfo
    {
        #region Delegates
        
        /// <summary>
        /// Receives (product code, count) pairs; the commands in this class pass a single pair,
        /// with a count of 0 after a deactivation.
        /// </summary>
        public delegate void ProductLicensesActivatedEventHandler(IEnumerable<KeyValuePair<string, int>> licenseInfo);

        #endregion

        #region PrivateVariables

        /// <summary>
        /// When true, the can-execute checks of both commands return false.
        /// </summary>
        private bool _activateAll;
        private string _specialCode;
        private string _code;
        private string _name;
        private int _totalLicenses;
        /// <summary>
        /// Licenses of this product held by other machines; AvailableLicensesText adds
        /// ActivatedLicenses to it to find what this machine cannot take.
        /// </summary>
        private int _totalLicensesForOtherMachines;
        private int _freeLicenses;
        /// <summary>
        /// Per-machine activation cap; 0 or less means no cap, both in AvailableLicenses and in the
        /// indexer's validation.
        /// </summary>
        private int _maxActivationCount;
        /// <summary>
        /// Serves both as the count the user asks to activate and, after a successful activation,
        /// as the count the server reports for this machine.
        /// </summary>
        private int _activatedLicenses;
        private string _licenseKey;
        private string _customerId;
        private bool _isTrialLicense;
        private int _trialDays;
        private RelayCommand _deactivateLicenseCommand;
        private RelayCommand _activateLicenseCommand;
        /// <summary>
        /// Same client object the commands capture as lic; ExpireDate queries it on every read.
        /// </summary>
        private ZENVORIALicense.Tools.ZenvoriaLicenseClient _client;
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event ProductLicensesActivatedEventHandler ProductLicensesActivated;
        #endregion
        
        #region Properties

        public bool ActivateAll
        {
            get { return _activateAll; }
            set
            {
                _activateAll = value;
                SendPropertyChanged("ActivateAll");
            }
        }

        public string SpecialCode
        {
            get { return _specialCode; }
            set
            {
                _specialCode = value;
                SendPropertyChanged("SpecialCode");
            }
        }

        public string ProductCode
        {
            get { return _code; }

            set
            {
                _code = value;
                SendPropertyChanged("ProductCode");
            }
        }

        public string ProductName
        {
            get { return _name; }

            set
            {
                _name = value;
                SendPropertyChanged("ProductName");
            }
        }

        public int TotalLicenses
        {
            get { return _totalLicenses; }
            set
            {
                _totalLicenses = value;
                SendPropertyChanged("TotalLicenses");
            }
        }

        public int TotalLicensesForOtherMachines
        {
            get { return _totalLicensesForOtherMachines; }
            set
            {
                _totalLicensesForOtherMachines = value;
                SendPropertyChanged("TotalLicensesForOtherMachines");
            }
        }

        public int AvailableLicenses
        {
            // Returns the smaller of the cap and FreeLicenses when a positive cap exists, else
            // FreeLicenses: a cap of 3 with 5 free gives 3; a cap of 0 with 5 free gives 5.
            get
            {
                return MaxActivationCount > 0 && MaxActivationCount < FreeLicenses
                           ? MaxActivationCount
                           : FreeLicenses;
            }
        }

        public int FreeLicenses
        {
            get { return _freeLicenses; }

            set
            {
                _freeLicenses = value;
                SendPropertyChanged("FreeLicenses");
                // AvailableLicensesText is derived from FreeLicenses, so bound text is told to
                // refresh as well.
                SendPropertyChanged("AvailableLicensesText");
            }
        }

        public int MaxActivationCount
        {
            get { return _maxActivationCount; }

            set
            {
                _maxActivationCount = value;
                SendPropertyChanged("MaxActivationCount");
                SendPropertyChanged("AvailableLicensesText");
            }
        }

        public string AvailableLicensesText
        {
            get
            {
                // When FreeLicenses equals ActivatedLicenses, the text is "0" regardless of the
                // other counts.
                if (FreeLicenses - ActivatedLicenses == 0)
                    return "0";

                var freeLicensesOnOtherMachines = TotalLicensesForOtherMachines + ActivatedLicenses;
                var freeLicensesForThisMachine = TotalLicenses - freeLicensesOnOtherMachines;
                // Shows "cap (room)" when this machine's room exceeds the cap: total 10, with 3 on
                // other machines and 2 activated here, gives 10 - (3 + 2) = 5, and with a cap of 2
                // the text is "2 (5)"; otherwise it falls back to AvailableLicenses.
                if (freeLicensesForThisMachine > MaxActivationCount)
                    return string.Format("{0} ({1})", MaxActivationCount, freeLicensesForThisMachine);
                else
                    return AvailableLicenses.ToString();
            }
        }

        public string TooltipText
        {
            get
            {
                // Picks the cap message whenever the cap is below the total license count;
                // otherwise it reports AvailableLicenses.
                if (MaxActivationCount < TotalLicenses)
                    return
                        string.Format(
                            "Det er satt en maks begrensning på {0} lisenser som kan aktiveres pr PC på dette produktet.",
                            MaxActivationCount);
                return string.Format("Det er {0} tilgjengelige lisenser på denne maskinen.", AvailableLicenses);
            }
        }

        public int ActivatedLicenses
        {
            get { return _activatedLicenses; }

            set
            {
                _activatedLicenses = value;
                SendPropertyChanged("ActivatedLicenses");
            }
        }

        public string LicenseKey
        {
            get { return _licenseKey; }

            set
            {
                _licenseKey = value;
                SendPropertyChanged("LicenseKey");
                // ExpireDate is computed from LicenseKey, so bindings re-read it and the client is
                // queried again.
                SendPropertyChanged("ExpireDate");
            }
        }

        public string CustomerId
        {
            get { return _customerId; }

            set
            {
                _customerId = value;
                SendPropertyChanged("CustomerId");
            }
        }

        public bool IsTrialLicense
        {
            get { return _isTrialLicense; }

            set
            {
                _isTrialLicense = value;
                SendPropertyChanged("IsTrialLicense");
            }
        }

        public int TrialDays
        {
            get { return _trialDays; }

            set
            {
                _trialDays = value;
                SendPropertyChanged("TrialDays");
            }
        }

        public string ExpireDate
        {
            get
            {
                // Runs a license check through the client on each read; a null result, or one
                // without LicenseOk, yields an empty string instead of a date.
                var lic = _client.CheckLicense(CustomerId, LicenseKey);
                if (lic != null && lic.LicenseOk)
                {
                    return lic.ExpireDate.ToShortDateString();
                }
                return "";
            }
        }

        public RelayCommand DeactivateLicenseCommand
        {
            get { return _deactivateLicenseCommand; }
            set
            {
                _deactivateLicenseCommand = value;
                SendPropertyChanged("DeactivateLicenseCommand");
            }
        }

        public RelayCommand ActivateLicenseCommand
        {
            get { return _activateLicenseCommand; }
            set
            {
                _activateLicenseCommand = value;
                SendPropertyChanged("ActivateLicenseCommand");
            }
        }
        

        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// Stores the client and customer id, then builds both commands. The command bodies capture
        /// lic, machineCode and userName, and read the item's properties at the time they run
        /// rather than at construction. Both can-execute checks require the indexer to report no
        /// error for ActivatedLicenses, ActivateAll to be false and ActivatedLicenses to be above
        /// 0.
        /// </summary>
        public LicenseItem(ZENVORIALicense.Tools.ZenvoriaLicenseClient lic, string customerId, string machineCode, string userName)
        {
            _client = lic;
            // Both commands check this id with the client and pass it to the service, so it must
            // be set before either runs.
            CustomerId = customerId;

            //Deactivate
            DeactivateLicenseCommand = new RelayCommand(
                    () =>
                        {
                            // Each gate stops with an information dialog on failure, in order:
                            // internet check, customer id check, user confirmation, then the
                            // service call.
                            if (NetHelper.IsConnectedToInternet(LicenseCheck.UseAdvancedNetworkCheck))
                            {
                                if (lic.CheckCustomerId(CustomerId).CustomerIdOk)
                                {
                                    if (WPFCommonDialogs.ShowConfirmationDialog("Deaktivere lisens?",
                                                                    string.Format(
                                                                        "Dette vil deaktivere ALLE lisenser for '{0}' på denne maskinen og frigjøre dem for bruk på andre maskiner.\r\nVil du deaktivere nå?",
                                                                        ProductName), DialogType.YesNo))
                                    {
                                        using (var client = new SubscriptionServiceClient())
                                        {
                                            client.Open();
                                            // Only after the service accepts the deactivation is
                                            // the local license removed, LicenseKey cleared (which
                                            // also refreshes ExpireDate) and the count set to 0; a
                                            // rejected call leaves local state unchanged.
                                            if (client.DeactivateLicenseKey(LicenseCheck.LPW, CustomerId, LicenseKey, userName))
                                            {
                                                lic.RemoveLicense(ProductCode);
                                                LicenseKey = null;
                                                ActivatedLicenses = 0;
                                                var currentLicenceInfo = new List<KeyValuePair<string, int>>(1) {new KeyValuePair<string, int>(ProductCode, 0)};
                                                // Subscribers get this product with a count of 0.
                                                RaiseProductLicensesActivated(currentLicenceInfo);
                                                WPFCommonDialogs.ShowInformationDialog("Lisensen ble deaktivert");
                                            }
                                            else
                                                WPFCommonDialogs.ShowInformationDialog("Klarte ikke å deaktivere lisensen");
                                        }
                                    }
                                }
                                else
                                    WPFCommonDialogs.ShowInformationDialog("Ugyldig lisens", "Skriv inn gyldig lisens før du prøver å deaktivere et produkt");
                            }
                            else
                                WPFCommonDialogs.ShowInformationDialog("Ikke tilkoblet",
                                                "Du må være koblet til internett for å deaktivere lisenser. Sjekk dine tilkoblinger og evt brannvegginnstillinger og prøv på nytt.");
                        },
                        () => this["ActivatedLicenses"] == null && !ActivateAll && ActivatedLicenses > 0);

            //Activate
            ActivateLicenseCommand = new RelayCommand(
                () =>
                    {
                        // Same gate order as deactivation; this command's can-execute check
                        // additionally requires TotalLicenses above 0.
                        if (NetHelper.IsConnectedToInternet(LicenseCheck.UseAdvancedNetworkCheck))
                        {
                            if (lic.CheckCustomerId(CustomerId).CustomerIdOk)
                            {
                                // The confirmation text uses ActivatedLicenses as the number of
                                // users to be activated.
                                if (WPFCommonDialogs.ShowConfirmationDialog("Aktivere lisens?",
                                                                string.Format(
                                                                    "Dette vil aktivere {0} brukere for {1} på denne maskinen. Vil du aktivere nå?",
                                                                    ActivatedLicenses, ProductName), DialogType.YesNo))
                                {
                                    using (var client = new SubscriptionServiceClient())
                                    {
                                        client.Open();
                                        // int.Parse throws a FormatException if ProductCode is not
                                        // numeric; ActivatedLicenses is sent as the requested
                                        // count, together with this machine code.
                                        SubscriptionStatus status = client.RequestNewLicense(int.Parse(ProductCode), CustomerId, machineCode, ActivatedLicenses, LicenseCheck.LPW, userName);

                                        if (status != null)
                                        {
                                            // A non-null status counts as success only when the
                                            // server activated at least one license for this
                                            // machine; otherwise its ErrorMessage is shown.
                                            if (status.ActivatedForThisMachineCode > 0)
                                            {
                                                // The returned key and special code are written to
                                                // the local store before the item's own properties
                                                // change.
                                                lic.WriteLicense(CustomerId, status.LicenseKey, status.SpecialCode);
                                                LicenseKey = status.LicenseKey;
                                                // Replaces the requested count with the count the
                                                // server reports for this machine.
                                                ActivatedLicenses = status.ActivatedForThisMachineCode;
                                                var currentLicenceInfo = new List<KeyValuePair<string, int>>(1) { new KeyValuePair<string, int>(ProductCode, ActivatedLicenses) };
                                                RaiseProductLicensesActivated(currentLicenceInfo);
                                                WPFCommonDialogs.ShowInformationDialog("Lisensen ble aktivert");
                                            }
                                            else
                                                WPFCommonDialogs.ShowInformationDialog("Operasjon feilet", status.ErrorMessage);
                                        }
                                        else
                                            WPFCommonDialogs.ShowInformationDialog("Det oppstod en ukjent feil ved henting av lisens");
                                    }
                                }
                            }
                            else
                                WPFCommonDialogs.ShowInformationDialog("Ugyldig lisens. Skriv inn gyldig lisens før du prøver å aktivere et produkt");
                        }
                        else
                            WPFCommonDialogs.ShowInformationDialog("Ikke tilkoblet",
                                "Du må være koblet til internett for å aktivere lisenser. Sjekk dine tilkoblinger og evt brannvegginnstillinger og prøv på nytt.");
                    },
                    () => this["ActivatedLicenses"] == null && !ActivateAll && ActivatedLicenses > 0 && TotalLicenses > 0);
        }
        #endregion

        #region Methods

        public string Error
        {
            // No object-level error is reported; validation happens per property through the
            // indexer.
            get { return null; }
        }

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;

                // Only ActivatedLicenses is validated, and only when a positive cap is set; the
                // cap is tested before FreeLicenses. Example: with a cap of 4, 2 free and 3
                // requested, the cap check passes and the free check fails, giving a message with
                // 2. A null result is what allows both commands to execute.
                if (columnName == "ActivatedLicenses")
                {
                    if (MaxActivationCount > 0)
                    {
                        if (ActivatedLicenses > MaxActivationCount)
                            result = string.Format("Du kan ikke aktivere mer enn {0} lisenser", MaxActivationCount);
                        else if (ActivatedLicenses > FreeLicenses)
                            result = string.Format("Du kan ikke aktivere mer enn {0} lisenser", FreeLicenses);
                    }
                }

                return result;
            }
        }

        protected void SendPropertyChanged(string propertyName)
        {
            // Nothing is raised when no handler is attached.
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void RaiseProductLicensesActivated(IEnumerable<KeyValuePair<string, int>> productCodeNrOfUsers)
        {
            if (ProductLicensesActivated != null)
            {
                ProductLicensesActivated(productCodeNrOfUsers);
            }
        }

        protected void RaiseProductLicensesDeactivated(IEnumerable<KeyValuePair<string, int>> productCodeNrOfUsers)
        {
            // Invokes the same ProductLicensesActivated event as RaiseProductLicensesActivated;
            // the deactivate command calls RaiseProductLicensesActivated directly.
            if (ProductLicensesActivated != null)
            {
                ProductLicensesActivated(productCodeNrOfUsers);
            }
        }

        #endregion
    }
}
