/*
 * Drives a WPF license window for one customer and machine: it lists products with their local
 * license state, syncs them with the subscription web service, activates licenses, saves license
 * keys and sends price requests by email. The constructor that takes an application family and the
 * one that takes product codes both run the main constructor first, then fill Items through
 * InitializeItems. Setting CustomerId runs the PropertyChanged handler, which sets
 * IsLicensePasswordValid, and every command's can-execute check depends on that flag.
 * ActivateLicenses and FillItemsFromWebService share Items, CustomerId, MachineCode and the
 * LicenseDataFetched flag, and dialogs are skipped in several places when IsGuiLessMode is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using HBSLicense.Tools;
using License.Gui.MailServices;
using License.Gui.Subscriptions;
using Seekford.Infrastructure.Commanding;
using Utilities;
using WPF;

namespace License.Gui
{
    /// <summary>
    /// View model that holds one LicenseItem per product and passes its local and server license
    /// state to the bound view.
    /// </summary>
    public class LicenseOverViewViewModel : NotifyObject
    {
        /// <summary>
        /// Raised with product code and activated user count pairs, either from a batch activation
        /// here or when a single LicenseItem reports its own activation.
        /// </summary>
        public event ProductLicensesActivatedEventHandler ProductLicensesActivated;
        public delegate void ProductLicensesActivatedEventHandler(IEnumerable<KeyValuePair<string, int>> productCodeNrOfUsers);

        bool _activateAll;
        /// <summary>
        /// Setting this to true clears ActivateOnlyOne, so the two modes are never both on after
        /// this setter runs; setting it to false leaves ActivateOnlyOne unchanged.
        /// </summary>
        public bool ActivateAll
        {
            get { return _activateAll; }
            set { _activateAll = value; if (value) { ActivateOnlyOne = false; } RaisePropertyChanged(() => ActivateAll); }
        }
        /// <summary>
        /// Read by ActivateLicenses only when ActivateAll is false, to request exactly one user per
        /// product.
        /// </summary>
        public bool ActivateOnlyOne { get; set; }

        string _customerId;
        /// <summary>
        /// Non-empty values are stored trimmed, while null and empty are stored as given; the
        /// change notification then triggers customer ID validation in the PropertyChanged handler.
        /// </summary>
        public string CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                if (!string.IsNullOrEmpty(_customerId))
                {
                    _customerId = _customerId.Trim();
                }
                RaisePropertyChanged(() => CustomerId);
            }
        }

        string _machineCode;
        public string MachineCode
        {
            get { return _machineCode; }
            set { _machineCode = value; RaisePropertyChanged(() => MachineCode); }
        }

        string _userName;
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; RaisePropertyChanged(() => UserName); }
        }

        ApplicationFamily _family;
        public ApplicationFamily Family 
        {
            get { return _family; }
            set { _family = value; }
        }
        /// <summary>
        /// Gate for every command's can-execute check and for the automatic web service fetch in
        /// InitializeItems; only the CustomerId change handler sets it.
        /// </summary>
        bool _isLicensePasswordValid;
        public bool IsLicensePasswordValid
        {
            get { return _isLicensePasswordValid; }
            set { _isLicensePasswordValid = value; RaisePropertyChanged(() => IsLicensePasswordValid); }
        }

        ICommand _getLicensesCommand;
        public ICommand GetLicensesCommand
        {
            get { return _getLicensesCommand; }
            set { _getLicensesCommand = value; RaisePropertyChanged(() => GetLicensesCommand); }
        }

        ICommand _activateCommand;
        public ICommand ActivateCommand
        {
            get { return _activateCommand; }
            set { _activateCommand = value; RaisePropertyChanged(() => ActivateCommand); }
        }

        ICommand _saveCommand;
        public ICommand SaveLicenseCommand
        {
            get { return _saveCommand; }
            set { _saveCommand = value; RaisePropertyChanged(() => SaveLicenseCommand); }
        }

        ICommand _orderCommand;
        public ICommand OrderCommand
        {
            get { return _orderCommand; }
            set { _orderCommand = value; RaisePropertyChanged(() => OrderCommand); }
        }

        /// <summary>
        /// One entry per product, in product code order when filled by InitializeItems;
        /// FillItemsFromWebService updates the entries and never adds new ones.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<LicenseItem> _items;
        public System.Collections.ObjectModel.ObservableCollection<LicenseItem> Items
        {
            get { return _items; }
            set { _items = value; RaisePropertyChanged(() => Items); }
        }

        LicenseItem _selectedItem;
        public LicenseItem SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; RaisePropertyChanged(() => SelectedItem); }
        }

        /// <summary>
        /// Set only after a successful FillItemsFromWebService, so ActivateLicenses knows whether
        /// server counts still need to be loaded.
        /// </summary>
        public bool LicenseDataFetched { get; set; }
        /// <summary>
        /// When true, the result and error dialogs in activation, fetching and ordering are
        /// skipped; confirmation dialogs and the order dialog are still shown.
        /// </summary>
        public bool IsGuiLessMode { get; set; }

        /// <summary>
        /// Same client that is passed to the constructors as lic; used for local license checks,
        /// reads, writes and removal.
        /// </summary>
        HbsLicenseClient _client;
        public LicenseOverViewViewModel(Window ownerWindow, HbsLicenseClient lic, string customerId, string userName, string companyName, string contactPerson, 
            string email, string phone)
        {
            // Subscribed before CustomerId is assigned below, so the first assignment already
            // validates the customer ID and sets IsLicensePasswordValid.
            PropertyChanged += new PropertyChangedEventHandler(LicenseOverViewViewModel_PropertyChanged);

            _client = lic;
            // Created before CustomerId is set, so the change handler's loop finds an empty
            // collection rather than null.
            Items = new System.Collections.ObjectModel.ObservableCollection<LicenseItem>();
            
            // The machine key comes from the license client and is used later for both item
            // creation and server requests.
            MachineCode = lic.GetHbsMachineKey();
            CustomerId = customerId;
            UserName = userName;

            // Fetches server license counts on demand, and only when online; any exception is
            // logged and replaced by a generic warning.
            GetLicensesCommand = new RelayCommand(() =>
            {
                try
                {
                    if (!NetHelper.IsConnectedToInternet(LicenseCheck.UseAdvancedNetworkCheck))
                    {
                        WPFCommonDialogs.ShowInformationDialog("Ikke tilkoblet", @"Du må være koblet til internett for å hente ned lisensinformasjon. Sjekk dine tilkoblinger og evt brannvegginnstillinger og prøv på nytt.");
                        return;
                    }
                    // The busy cursor only covers the blocking web service call and is released
                    // even when it throws.
                    using (new BusyCursor())
                    {
                        FillItemsFromWebService();
                    }
                }
                catch (Exception exc)
                {
                    FileUtils.LogError(exc, "Vendor");
                    WPFCommonDialogs.ShowWarningDialog("En feil oppstod under henting av lisensinformasjon fra Vendor. Sjekk at du har tilgang til internett og prøv igjen.");
                }
            }, 
                () =>
                {
                    return IsLicensePasswordValid;
                }
            );

            // Picks the prompt text from the selected mode; only ActivateAll passes true, while
            // the one-per-product and typed-count modes both pass false and are told apart inside
            // ActivateLicenses by ActivateOnlyOne.
            ActivateCommand = new RelayCommand(() =>
            {   //aktivere lisenser
                if (ActivateAll)
                {
                    string msg = @"Dette valget vil lisensiere alle kjøpte programmer på denne maskinen.
Vil du aktivere alle lisenser nå?";
                    string msgHdr = @"Aktivere alle lisenser";
                    ActivateLicenses(lic, msgHdr, msg, true);
                }
                else
                {
                    if (ActivateOnlyOne)
                    {
                        string msg = @"Dette valget vil aktivere 1 lisens pr kjøpte produkt.
Vil du aktivere lisenser nå?";
                        string msgHdr = @"Aktivere 1 lisens";
                        ActivateLicenses(lic, msgHdr, msg, false);
                    }
                    else
                    {
                        string msg = @"Dette valget vil aktivere det antall lisenser som er skrevet inn på denne maskinen.
Vil du aktivere lisenser nå?";
                        string msgHdr = @"Aktivere valgte lisenser";
                        ActivateLicenses(lic, msgHdr, msg, false);
                    }
                }

            }, () =>
                {
                    return IsLicensePasswordValid;
                }
                );

            // Validates the selected item's key against the customer ID before writing it locally,
            // so an invalid key never reaches WriteLicense.
            SaveLicenseCommand = new RelayCommand(() =>
            {   //lagre lisens for valgte produkt
                HBSLicense.Tools.LicenseInfo lInfo = null;
                HBSLicense.Tools.LicenseStatusInfo statusInfo = null;
                using (new BusyCursor())
                {
                    lInfo = lic.CheckLicense(CustomerId, SelectedItem.LicenseKey);
                    // The local status is read here only for the remaining trial days in the
                    // warning and the special code passed to WriteLicense.
                    statusInfo = lic.GetLicenseStatus(SelectedItem.ProductCode);
                }
                if (lInfo == null || !lInfo.LicenseOk)
                {
                    string msg = @"Produktnøkkelen er ikke gyldig. Fyll inn korrekt produktnøkkel og prøv igjen.";
                    // The message mentions trial days only when more than zero remain; for example
                    // 12 remaining days puts 12 into the formatted text, while 0 keeps the plain
                    // message.
                    if (statusInfo != null && statusInfo.RemainingTrialDays > 0)
                    {
                        msg = string.Format(@"Produktnøkkelen er ikke gyldig. Det er er {0} prøvedager igjen. Fyll inn korrekt produktnøkkel og prøv igjen.",
                                                statusInfo.RemainingTrialDays);
                    }
                    WPFCommonDialogs.ShowWarningDialog(msg);
                    return;
                }
                try
                {
                    using (new BusyCursor())
                    {
                        lic.WriteLicense(CustomerId, SelectedItem.LicenseKey, statusInfo.SpecialCode);
                    }
                }
                catch (Exception exc)
                {
                    FileUtils.LogError(exc, "Vendor");
                    WPFCommonDialogs.ShowWarningDialog("Klarte ikke å lagre produktnøkkel! Rett opp eventuelle feil og prøv igjen.");
                }
            }, () =>
                {
                    // Saving needs a valid customer ID, a selected item and a non-empty key on
                    // that item.
                    return IsLicensePasswordValid && SelectedItem != null && !string.IsNullOrEmpty(SelectedItem.LicenseKey);
                }
            );

            // Opens an order dialog prefilled with the current products and contact details, then
            // emails a price request for products with a positive order amount.
            OrderCommand = new RelayCommand(() =>
            {   //bestille nye moduler/ programmer
                try
                {
                    List<OrderItem> itemsToOrder = new List<OrderItem>();
                    foreach (var item in Items)
                    {
                        // TotalLicenses is passed as the current license count for each product so
                        // the dialog can show what is already owned.
                        itemsToOrder.Add(new OrderItem() { ProductCode = item.ProductCode, ProductName = item.ProductName, LicenseCount = item.TotalLicenses });
                    }
                    OrderProductsViewModel viewModel = new OrderProductsViewModel(itemsToOrder)
                    {
                        ContactPersonName = contactPerson,
                        Email = email,
                        Phone = phone
                    };
                    OrderProductsUserControl uc = new OrderProductsUserControl() { ViewModel = viewModel };
                    bool? dlgResult = new Dialog(ownerWindow, uc, "Hent pristilbud på nye moduler")
                    {
                        Width = 620,
                        Height = 600
                    }.ShowDialog();

                    // Only an explicit true result continues; a cancelled dialog or a null result
                    // sends nothing.
                    if (dlgResult.HasValue && dlgResult.Value)
                    {
                        using (EmailServiceClient client = new EmailServiceClient())
                        {
                            List<ProductRequest> productRequests = new List<ProductRequest>();
                            foreach (var req in viewModel.Items.Where(i => i.OrderAmount > 0))
                            {
                                ProductRequest prodReq = new ProductRequest
                                    {
                                        ProductCode = Convert.ToInt32(req.ProductCode),
                                        ProductName = req.ProductName,
                                        RequestAmount = req.OrderAmount
                                    };
                                productRequests.Add(prodReq);
                            }
                            // If no product has an order amount above zero, no mail is sent and no
                            // message is shown.
                            if (productRequests.Count > 0)
                            {
                                string mailRecipient = "leads@vendor.example";
                                OrderRequest orderRequest = new OrderRequest
                                    {
                                        Requests = productRequests.ToArray(),
                                        UserEmail = viewModel.Email,
                                        UserPhone = viewModel.Phone,
                                        UserFullName = viewModel.ContactPersonName,
                                        UserLogin = UserName,
                                        Comment = viewModel.Comment
                                    };
                                Mailresult result = client.SendOrderRequest(LicenseCheck.LPW, CustomerId, orderRequest, mailRecipient);
                                if (!IsGuiLessMode)
                                {
                                    // A result code of 0 is treated as success; a null result or
                                    // any other code shows the warning, with the server message
                                    // when there is one.
                                    if (result != null && result.Result == 0)
                                    {
                                        WPFCommonDialogs.ShowInformationDialog("Epost sendt", "Epost med forespørsel om pris ble sendt");
                                    }
                                    else
                                    {
                                        WPFCommonDialogs.ShowWarningDialog("Kunne ikke sende epost med forespørsel om pris\r\n" + (result != null ? result.Message : string.Empty));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    ErrorDialog.ShowDialog(exc, null);
                }
            }, 
            () =>
            {
                return IsLicensePasswordValid;
            }
            );
        }

        /// <summary>
        /// Loads the product list for the given family from the subscription service, but only when
        /// online; offline, Items stays empty.
        /// </summary>
        public LicenseOverViewViewModel(Window ownerWindow, HbsLicenseClient lic, string customerId, string userName, ApplicationFamily family, 
            string companyName = null, string contactPerson = null, string email = null, string phone = null, bool isGuiLessMode = false)
            : this(ownerWindow, lic, customerId, userName, companyName, contactPerson, email, phone)
        {
            // Family and IsGuiLessMode are set before InitializeItems runs, because both the web
            // service fetch and its GUI-less branch read them.
            Family = family;
            IsGuiLessMode = isGuiLessMode;
            if (NetHelper.IsConnectedToInternet(LicenseCheck.UseAdvancedNetworkCheck))
            {
                using (SubscriptionServiceClient client = new SubscriptionServiceClient())
                {
                    client.Open();
                    var products = client.GetAvailableProducts(LicenseCheck.LPW, family);
                    InitializeItems(products.Select(p => new KeyValuePair<string, string>(p.ProductCode, p.ProductName)));
                }
            }
        }

        /// <summary>
        /// Builds Items from a caller-supplied list of code and name pairs without asking the
        /// service for the product list; IsGuiLessMode keeps its default of false here.
        /// </summary>
        public LicenseOverViewViewModel(Window ownerWindow, HbsLicenseClient lic, string customerId, string userName, IEnumerable<KeyValuePair<string, string>> productCodes,
            ApplicationFamily family, string companyName = null, string contactPerson = null, string email = null, string phone = null)
            : this(ownerWindow, lic, customerId, userName, companyName, contactPerson, email, phone)
        {
            Family = family;
            InitializeItems(productCodes);
        }

        /// <summary>
        /// Creates one LicenseItem per product from the local license state, then overlays server
        /// data when the customer ID is valid and the machine is online.
        /// </summary>
        private void InitializeItems(IEnumerable<KeyValuePair<string, string>> productCodes)
        {
            // Sorting by product code gives the list a stable order regardless of the order the
            // caller or service returned.
            foreach (KeyValuePair<string, string> prod in productCodes.OrderBy(p=>p.Key))
            {
                LicenseItem item = new LicenseItem(_client, CustomerId, MachineCode, UserName)
                {
                    ProductCode = prod.Key,
                    ProductName = prod.Value
                };
                HBSLicense.Tools.LicenseStatusInfo statusInfo = _client.GetLicenseStatus(item.ProductCode);
                if (statusInfo != null)
                {
                    // A valid local license supplies the activated user count and key; otherwise
                    // only the trial flag is copied, so ActivatedLicenses and LicenseKey keep the
                    // item's defaults.
                    if (statusInfo.LicenseOk)
                    {
                        item.ActivatedLicenses = statusInfo.NumberOfUsers;
                        item.LicenseKey = statusInfo.LicenseKey;
                    }
                    else
                    {
                        item.IsTrialLicense = statusInfo.IsTrialVersion;
                    }
                    // Trial days and special code are copied whether or not the license is valid,
                    // as long as a status exists.
                    item.TrialDays = statusInfo.RemainingTrialDays;
                    item.SpecialCode = statusInfo.SpecialCode;
                }
                Items.Add(item);
                // Item events are forwarded through this view model's own ProductLicensesActivated
                // event.
                item.ProductLicensesActivated += new LicenseItem.ProductLicensesActivatedEventHandler(item_ProductLicensesActivated);
            }
            // Both branches fetch under the same condition; the GUI branch only adds the busy
            // cursor.
            if (!IsGuiLessMode)
            {
                using (new BusyCursor())
                {
                    if (IsLicensePasswordValid && NetHelper.IsConnectedToInternet(LicenseCheck.UseAdvancedNetworkCheck))
                    {
                        FillItemsFromWebService();
                    }
                }
            }
            else
            {
                if (IsLicensePasswordValid && NetHelper.IsConnectedToInternet(LicenseCheck.UseAdvancedNetworkCheck))
                {
                    FillItemsFromWebService();
                } 
            }
        }

        /// <summary>
        /// Re-raises a single item's activation so listeners only need to subscribe to this view
        /// model.
        /// </summary>
        void item_ProductLicensesActivated(IEnumerable<KeyValuePair<string, int>> licenseInfo)
        {
            RaiseProductLicensesActivated(licenseInfo);
        }

        
        /// <summary>
        /// One line in the activation summary; Order marks the kind of outcome, with 0 for success,
        /// 1 for a local refusal and 2 for a server failure.
        /// </summary>
        private class ActivationResult
        {
            public string Message { get; set; }
            public int Order { get; set; }
        }
        /// <summary>
        /// Asks for confirmation, then requests a license from the server for each product that
        /// needs a different count and writes every granted license locally.
        /// </summary>
        private void ActivateLicenses(HbsLicenseClient lic, string msgHeader, string msgText, bool activateAll)
        {
            if (!NetHelper.IsConnectedToInternet(LicenseCheck.UseAdvancedNetworkCheck))
            {
                if (!IsGuiLessMode)
                {
                    WPFCommonDialogs.ShowInformationDialog("Ikke tilkoblet", @"Du må være koblet til internett for å hente ned lisensinformasjon. Sjekk dine tilkoblinger og evt brannvegginnstillinger og prøv på nytt.");
                }
                return;
            }
            // Loads server counts first if they were never fetched, so TotalLicenses and
            // AvailableLicenses below reflect the server.
            if (!LicenseDataFetched)
            {
                using (new BusyCursor())
                {
                    FillItemsFromWebService();
                }
            }
            // If no product has any purchased license, nothing is attempted and, in GUI mode, the
            // user is told to buy licenses.
            if (Items.Count(i => i.TotalLicenses > 0) == 0)
            {
                if (!IsGuiLessMode)
                {
                    WPFCommonDialogs.ShowInformationDialog("Kan ikke aktivere", @"Du har ingen gyldige lisensavtaler og kan ikke aktivere lisenser.
Kontakt Vendor på telefon 12 34 56 78 eller epost salg@vendor.example for å kjøpe lisenser.");
                }
                return;
            }
            if (WPFCommonDialogs.ShowConfirmationDialog(msgHeader, msgText))
            {
                List<KeyValuePair<string, int>> activatedLicenseInfo = new List<KeyValuePair<string, int>>(14);
                List<ActivationResult> results = new List<ActivationResult>();
                int? nrOfUsersToActivate = null;
                using (new BusyCursor())
                {
                    using (SubscriptionServiceClient client = new SubscriptionServiceClient())
                    {
                        client.Open();
                        foreach (var item in Items)
                        {
                            // Requested count per mode: all available licenses, exactly 1, or the
                            // count typed into the item; for example with ActivateOnlyOne and
                            // three products, each product asks for 1 user.
                            nrOfUsersToActivate = activateAll ? item.AvailableLicenses : ActivateOnlyOne ? 1 : item.ActivatedLicenses;
                            // A product with no purchased licenses is refused only when something
                            // would be requested; a request of 0 simply falls through and is
                            // skipped below.
                            if (item.TotalLicenses == 0 && nrOfUsersToActivate > 0)
                            {
                                results.Add(new ActivationResult() { Message = string.Format("{0}: Kan ikke aktivere uten gyldig abonnement", item.ProductName), Order = 1 });
                                continue;
                            }
                            // Example: requesting 3 users when AvailableLicenses is 2 is refused
                            // locally without contacting the server.
                            if (nrOfUsersToActivate > item.AvailableLicenses)
                            {
                                results.Add(new ActivationResult() { Message = string.Format("{0}: Kan ikke aktivere, det er ikke nok ledige lisenser", item.ProductName), Order = 1 });
                                continue;
                            }
                            if (nrOfUsersToActivate > 0)
                            {
                                // A non-trial local license that already has the requested user
                                // count is skipped without a server call or result line.
                                LicenseStatusInfo statusInfo = lic.GetLicenseStatus(item.ProductCode);
                                if (statusInfo != null && !statusInfo.IsTrialVersion)
                                {
                                    if (statusInfo.NumberOfUsers == nrOfUsersToActivate)
                                    {
                                        continue;
                                    }
                                }
                                SubscriptionStatus status = client.RequestNewLicense(
                                    Int32.Parse(item.ProductCode),
                                    CustomerId,
                                    MachineCode,
                                     nrOfUsersToActivate.Value,
                                    LicenseCheck.LPW,
                                    UserName
                                    );
                                if (status != null && status.IsValid)
                                {
                                    // The server's granted count for this machine replaces the
                                    // requested count on the item.
                                    item.ActivatedLicenses = (int)status.ActivatedForThisMachineCode;
                                    item.LicenseKey = status.LicenseKey;
                                    item.IsTrialLicense = false;
                                    string specialCode = status.SpecialCode;
                                    // Each granted license is written to local storage
                                    // immediately, inside the loop, so earlier successes are kept
                                    // even if a later product fails.
                                    lic.WriteLicense(CustomerId, item.LicenseKey, specialCode);
                                    activatedLicenseInfo.Add(new KeyValuePair<string, int>(item.ProductCode, (int)status.ActivatedForThisMachineCode));
                                    results.Add(new ActivationResult() { Message = string.Format("{0}: {1}", item.ProductName, "Produktet ble aktivert"), Order = 0 });
                                }
                                else
                                {
                                    results.Add(new ActivationResult() { Message = string.Format("{0}: {1}", item.ProductName, status != null ? status.ErrorMessage : "Ukjent feil"), Order = 2 });
                                }
                            }
                        }
                    }
                }
                // Listeners are notified once, after the loop, with every product activated in
                // this run.
                if (activatedLicenseInfo.Count > 0)
                {
                    RaiseProductLicensesActivated(activatedLicenseInfo);
                }
                if (results.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    // GroupBy keeps groups in the order each Order value first appears and does
                    // not sort them, so the blank line separates kinds of result rather than
                    // ranking them.
                    foreach (var grp in results.GroupBy(m => m.Order))
                    {
                        foreach (var msg in grp)
                        {
                            sb.AppendLine(msg.Message);
                        }
                        sb.AppendLine();
                    }
                    if (!IsGuiLessMode)
                    {
                        WPFCommonDialogs.ShowInformationDialog("Aktiveringsresultat", sb.ToString());
                    }
                    
                }
                else
                {
                    // Reached when confirmation was given but every product was skipped, either
                    // because it requested 0 or because it already had the requested count.
                    if (!IsGuiLessMode)
                    {
                        WPFCommonDialogs.ShowInformationDialog("Alle valgte lisenser ble aktivert.");
                    }
                }
            }
        }

        /// <summary>
        /// Updates existing items with purchased, activated, other-machine, maximum and free
        /// license counts from the subscription service; items are matched by product code.
        /// </summary>
        internal void FillItemsFromWebService()
        {
            try
            {
                using (SubscriptionServiceClient client = new SubscriptionServiceClient())
                {
                    client.Open();
                    var products = client.GetAvailableProducts(LicenseCheck.LPW, Family);
                    // Statuses are requested for the family's products using integer product
                    // codes, so Int32.Parse throws for a non-numeric code and the catch below
                    // handles it.
                    SubscriptionStatus[] licensesStatus = client.GetSubscriptionStatus(CustomerId, MachineCode,
                        products.Select(i => Int32.Parse(i.ProductCode)).ToArray(),
                        LicenseCheck.LPW, UserName);

                    for (int i = 0; i < licensesStatus.Length; i++)
                    {
                        SubscriptionStatus prod = licensesStatus[i];
                        // Statuses for products not present in Items are ignored.
                        var skaItm = Items.FirstOrDefault(p => p.ProductCode == prod.ProductCode);
                        if (skaItm != null)
                        {
                            skaItm.TotalLicenses = prod.TotalLicenses;
                            skaItm.ActivatedLicenses = prod.ActivatedForThisMachineCode;
                            skaItm.TotalLicensesForOtherMachines = prod.ActivatedForOtherMachineCodes;
                            skaItm.MaxActivationCount = prod.MaximumLicenseCountForOneMachineCode;
                            skaItm.FreeLicenses = prod.AvailableLicenses;
                            // The key is copied only when it differs from the one the item already
                            // holds.
                            if (skaItm.LicenseKey != prod.LicenseKey)
                            {
                                skaItm.LicenseKey = prod.LicenseKey;
                                //if the licensekey is null or empty we removed the license file on the server
                                //so then we want to delete it on the client as well
                                if (string.IsNullOrEmpty(prod.LicenseKey))
                                {
                                    _client.RemoveLicense(prod.ProductCode);
                                }
                            }
                            skaItm.SpecialCode = prod.SpecialCode;
                        }
                    }
                    // Not reached when any call above throws, so a failed fetch leaves the flag at
                    // its previous value.
                    LicenseDataFetched = true;
                }
            }
            catch (Exception exc)
            {
                // Errors are always logged; the warning dialog appears only in GUI mode.
                FileUtils.LogError(exc, "Vendor");
                if (!IsGuiLessMode)
                {
                    WPFCommonDialogs.ShowWarningDialog("Klarte ikke å kommunisere med Vendors lisensserver.");
                }
            }
        }

        /// <summary>
        /// Returns true when no item holds a key that the client accepts for the current customer
        /// ID; an empty Items also returns true.
        /// </summary>
        public bool HasNoLicenses()
        {
            bool hasNoLicenses = true;
            foreach (var item in Items)
            {
                if (!string.IsNullOrEmpty(item.LicenseKey))
                {
                    // The loop stops at the first valid license, so later keys are not checked.
                    var lInfo = _client.CheckLicense(CustomerId, item.LicenseKey);
                    if (lInfo != null && lInfo.LicenseOk)
                    {
                        hasNoLicenses = false;
                        break;
                    }
                }
            }
            return hasNoLicenses;
        }

        /// <summary>
        /// Handles two property changes: a new customer ID is validated and pushed to every item,
        /// and a new ActivateAll value is copied to every item.
        /// </summary>
        void LicenseOverViewViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CustomerId")
            {
                if (!string.IsNullOrEmpty(CustomerId))
                {
                    string cId = CustomerId.Trim();
                    // The customer ID is trimmed again before the check, and the result sets
                    // IsLicensePasswordValid, which enables or disables all four commands.
                    CustomerIdInfo info = _client.CheckCustomerId(cId);
                    IsLicensePasswordValid = info.CustomerIdOk;
                    
                }
                else
                {
                    // An empty or null customer ID always disables the commands.
                    IsLicensePasswordValid = false;
                }
                // Items is null when the handler fires before the collection exists, so the guard
                // prevents a null reference.
                if (Items != null)
                {
                    foreach (LicenseItem item in Items)
                    {
                        item.CustomerId = CustomerId;
                    }
                }
            }
            else if (e.PropertyName == "ActivateAll")
            {
                if (Items != null)
                {
                    foreach (LicenseItem item in Items)
                    {
                        item.ActivateAll = ActivateAll;
                    }
                }
            }
        }

        /// <summary>
        /// Writes every item's non-empty key to local storage after checking it against the current
        /// customer ID, using that item's special code.
        /// </summary>
        public void Save()
        {
            //lagre alle gyldige lisenskoder
            if (Items == null)
                return;
            foreach (LicenseItem item in Items)
            {
                if (!string.IsNullOrEmpty(item.LicenseKey))
                {
                    if (_client.CheckLicense(CustomerId, item.LicenseKey).LicenseOk)
                    {
                        _client.WriteLicense(CustomerId, item.LicenseKey, item.SpecialCode);
                    }
                }
            }
        }

        /// <summary>
        /// Invokes the event only when it has subscribers; with none, the call does nothing.
        /// </summary>
        protected void RaiseProductLicensesActivated(IEnumerable<KeyValuePair<string, int>> productCodeNrOfUsers)
        {
            if (ProductLicensesActivated != null)
            {
                ProductLicensesActivated(productCodeNrOfUsers);
            }
        }
    }
}
