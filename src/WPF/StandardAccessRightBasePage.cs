/*
 * Base page holding an access-rights object as a dependency property and exposing its permissions
 * as CanCreate, CanRead, CanUpdate and CanDelete for binding. Changing Access moves a subscription
 * to the rights object's own PropertyChanged, so replacing the object or changing one of its
 * permissions both reach bindings through this page's PropertyChanged.
 */
namespace WPF {
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    using Utilities;

    public class StandardAccessRightBasePage : Page, IAccessRightControl, INotifyPropertyChanged, INotifyPropertyChanging {
        public static readonly DependencyProperty ParentPageProperty = DependencyProperty.Register("ParentPage", typeof(Page), typeof(StandardAccessRightBasePage), new UIPropertyMetadata(null));

        public Page ParentPage {
            get { return (Page)GetValue(ParentPageProperty); }
            set { SetValue(ParentPageProperty, value); }
        }

        public static readonly DependencyProperty AccessProperty = DependencyProperty.Register("Access", typeof(ICRUD), typeof(StandardAccessRightBasePage), new UIPropertyMetadata(null));

        public ICRUD Access {
            get { return this.GetThreadSafeValue<ICRUD>(AccessProperty); }
            set { this.SetThreadSafeValue(AccessProperty, value); }
        }

        #region Called by Protocol

        /// <summary>
        /// Without a rights object, create, update and delete are denied.
        /// </summary>
        public bool CanDelete {
            get {
                return Access != null && Access.CanDelete;
            }
        }

        public bool CanCreate {
            get {
                return Access != null && Access.CanCreate;
            }
        }

        public bool CanUpdate {
            get {
                return Access != null && Access.CanUpdate;
            }
        }

        /// <summary>
        /// Unlike the other three, a null Access counts as readable.
        /// </summary>
        public bool CanRead {
            get {
                return Access == null || Access.CanRead;
            }
        }
        #endregion

        public StandardAccessRightBasePage()
            : base() {
        }

        /// <summary>
        /// Unsubscribing from the old rights object stops its changes from reaching this page. All
        /// four Can* notifications are raised whenever the rights object changes, also to null.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if (e.Property == AccessProperty) {
                if (e.OldValue is ICRUD) {
                    (e.OldValue as ICRUD).PropertyChanged -= new PropertyChangedEventHandler(IAccessRightControl_PropertyChanged);
                }
                if (e.NewValue is ICRUD) {
                    (e.NewValue as ICRUD).PropertyChanged += new PropertyChangedEventHandler(IAccessRightControl_PropertyChanged);
                }

                SendPropertyChanged("CanCreate");
                SendPropertyChanged("CanDelete");
                SendPropertyChanged("CanRead");
                SendPropertyChanged("CanUpdate");
            }
        }

        /// <summary>
        /// Re-raises only the four permission names with this page as sender so bindings on the
        /// page refresh; any other change on the rights object is ignored.
        /// </summary>
        private void IAccessRightControl_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "CanCreate") { SendPropertyChanged("CanCreate"); return; }
            if (e.PropertyName == "CanDelete") { SendPropertyChanged("CanDelete"); return; }
            if (e.PropertyName == "CanRead") { SendPropertyChanged("CanRead"); return; }
            if (e.PropertyName == "CanUpdate") { SendPropertyChanged("CanUpdate"); return; }
        }

        /// <summary>
        /// Starting with an empty delegate lets the Send methods raise the events without a null
        /// check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        /// <summary>
        /// Called with no argument, CallerMemberName fills in the calling member's name.
        /// </summary>
        protected void SendPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangingEventHandler PropertyChanging = delegate { };
        protected void SendPropertyChanging(string propertyName) {
            PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }
        /// <summary>
        /// An empty property name conventionally signals that all properties are about to change.
        /// </summary>
        protected void SendPropertyChanging() {
            SendPropertyChanging(string.Empty);
        }
    }
}
