/*
 * Base UserControl that exposes the ICRUD object set on Access as four bindable flags, raised
 * through its own PropertyChanged event. When Access changes, the dependency property callback
 * moves the PropertyChanged subscription from the old access object to the new one and announces
 * all four flags. After that, flag changes reported by the access object are forwarded by name. A
 * null Access denies create, update and delete but allows read.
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
    public class StandardAccessRightBaseUserControl : UserControl, IAccessRightControl, INotifyPropertyChanged, INotifyPropertyChanging
    {
        //--------------------------------------------static properties

        public static readonly DependencyProperty AccessProperty = DependencyProperty.Register("Access", typeof(ICRUD), typeof(StandardAccessRightBaseUserControl), new UIPropertyMetadata(null, OnAccessPropertyChangedCallback));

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

        //--------------------------------------------events

        /// <summary>
        /// Called everytime the dependency property changes
        /// </summary>
        protected static void OnAccessPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so it recovers the instance and hands off to the virtual
            // OnAccessChanged, which subclasses can override.
            var obj = d as StandardAccessRightBaseUserControl;
            if (obj != null)
                obj.OnAccessChanged(e.OldValue as ICRUD, e.NewValue as ICRUD);
        }

        /// <summary>
        /// Called when ever the dependency property changes
        /// </summary>
        protected virtual void OnAccessChanged(ICRUD oldValue, ICRUD newValue)
        {
            // Unhooking the old object stops a replaced access object from raising notifications
            // through this control.
            if (oldValue != null)
                oldValue.PropertyChanged -= Access_PropertyChanged;

            if (newValue != null)
                newValue.PropertyChanged += Access_PropertyChanged;

            // Each flag derives from Access, so all four are announced on every change; the names
            // come from lambdas rather than string literals.
            SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanCreate));
            SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanDelete));
            SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanRead));
            SendPropertyChanged(NotifyObject.GetPropertyName<bool>(() => CanUpdate));
        }

        /// <summary>
        /// Forwards only changes whose name matches one of the four flags, so the access object
        /// must use the names CanCreate, CanDelete, CanRead and CanUpdate for bound controls to
        /// refresh. Other names are ignored.
        /// </summary>
        private void Access_PropertyChanged(object sender, PropertyChangedEventArgs e)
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

        //----------------------------------------------------Events
        #region INotifyPropertyChanged and INotifyPropertyChanging Stuff

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name when this is called without an argument.
        /// </summary>
        protected void SendPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null check is needed because this event starts with no handler.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        public event PropertyChangingEventHandler PropertyChanging;

        protected void SendPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// An empty name signals that any property may be changing.
        /// </summary>
        protected void SendPropertyChanging()
        {
            SendPropertyChanging(string.Empty);
        }

        #endregion
    }
}
