/*
 * Base Window with the same access flags as StandardAccessRightBaseUserControl: an ICRUD set on
 * Access is exposed as CanCreate, CanRead, CanUpdate and CanDelete, and flag changes are raised
 * through this class's PropertyChanged event. Instead of a property-changed callback, the
 * OnPropertyChanged override detects Access changes, moves the subscription from the old access
 * object to the new one and announces all four flags. The constructors set the standard icon
 * before the initial access.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Utilities;

namespace WPF
{
    /// <remarks>
    /// Must add this after initializing the component in the constructor. Otherwise the Binding on Buttons and other controls won't get set!!
    ///       base.DataContext = this;
    /// </remarks>
    public class StandardAccessRightBaseWindow : Window, IAccessRightControl, INotifyPropertyChanged, INotifyPropertyChanging
    {
        //--------------------------------------------static properties

        public static readonly DependencyProperty AccessProperty = DependencyProperty.Register("Access", typeof(ICRUD), typeof(StandardAccessRightBaseWindow), new UIPropertyMetadata(null));

        //--------------------------------------------dependency properties

        public ICRUD Access
        {
            get { return this.GetThreadSafeValue<ICRUD>(AccessProperty); }
            set { this.SetThreadSafeValue(AccessProperty, value); }
        }

        /// <summary>
        /// True if the current access allows deleting
        /// </summary>
        public bool CanDelete { get { return Access != null && Access.CanDelete; } }

        /// <summary>
        /// True if the current access allows creating
        /// </summary>
        public bool CanCreate { get { return Access != null && Access.CanCreate; } }

        /// <summary>
        /// True if the current access allows updating
        /// </summary>
        public bool CanUpdate { get { return Access != null && Access.CanUpdate; } }

        /// <summary>
        /// True if the current access allows reading
        /// </summary>
        public bool CanRead { get { return Access == null || Access.CanRead; } }//a null access means they can view it

        //--------------------------------------------constructors

        public StandardAccessRightBaseWindow() : this(null)
        {
        }

        public StandardAccessRightBaseWindow(ICRUD access)
            : base()
        {
            UIHelper.SetStandardIcon(this);
            // Passing null leaves Access at its default, so nothing is raised at construction; a
            // non-null access goes through OnPropertyChanged and is subscribed at once.
            Access = access;
        }

        //--------------------------------------------events

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base call runs first so the Window's own handling of every property change is
            // kept.
            base.OnPropertyChanged(e);
            if (e.Property == AccessProperty)
            {
                // The type tests also act as null checks: a null old or new value is neither
                // unsubscribed nor subscribed.
                if (e.OldValue is ICRUD)
                    ((ICRUD)e.OldValue).PropertyChanged -= IAccessRightControl_PropertyChanged;
                if (e.NewValue is ICRUD)
                    ((ICRUD)e.NewValue).PropertyChanged += IAccessRightControl_PropertyChanged;
                // All four flags derive from Access, so each is announced whenever it changes.
                SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanCreate));
                SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanDelete));
                SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanRead));
                SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanUpdate));
            }
        }

        /// <summary>
        /// Forwards only changes named after one of the four flags; other property names from the
        /// access object are ignored.
        /// </summary>
        private void IAccessRightControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == NotifyObject.GetPropertyName<bool>(() => CanCreate))
                SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanCreate));
            else if (e.PropertyName == NotifyObject.GetPropertyName<bool>(() => CanDelete))
                SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanDelete));
            else if (e.PropertyName == NotifyObject.GetPropertyName<bool>(() => CanRead))
                SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanRead));
            else if (e.PropertyName == NotifyObject.GetPropertyName<bool>(() => CanUpdate))
                SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanUpdate));
        }

        #region INotifyPropertyChanged and INotifyPropertyChanging Stuff

        /// <summary>
        /// Starts with an empty delegate, so SendPropertyChanged can raise the event without a null
        /// check.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged = delegate { };

        protected void SendPropertyChanged(string propertyName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Same empty-delegate start as PropertyChanged, so SendPropertyChanging needs no null
        /// check.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging = delegate { };

        protected void SendPropertyChanging(string propertyName)
        {
            PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// An empty name signals that any property may be changing.
        /// </summary>
        protected void SendPropertyChanging()
        {
            SendPropertyChanging(string.Empty);
        }

        #endregion INotifyPropertyChanged and INotifyPropertyChanging Stuff
    }
}
