/*
 * Settings provider for the .NET application settings system that keeps values in the Windows
 * registry. IsUserScoped routes each property: user-scoped settings live under a writable key in
 * HKEY_CURRENT_USER, and all others live under a key in HKEY_LOCAL_MACHINE opened for reading.
 * GetPropertyValues fills each value's serialized form directly from the registry value named
 * after the property. SetPropertyValues writes back only the user-scoped values. Both methods run
 * under one lock per provider instance.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Configuration;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace Selledor.Utils
{
    public class RegistrySettingsProvider : SettingsProvider
    {
        private object _lock;

        public RegistrySettingsProvider()
        {
            _lock = new object();
        }

        public override string ApplicationName
        {
            // The application name comes from the Windows Forms product name, and any value
            // assigned to this property is ignored.
            get { return Application.ProductName; }
            set { }
        }

        public override void Initialize(string name, NameValueCollection col)
        {
            if (name == null)
            {
                name = this.ApplicationName;
            }

            base.Initialize(name, col);
        }

        public override SettingsPropertyValueCollection
            GetPropertyValues(SettingsContext context,
            SettingsPropertyCollection properties)
        {
            lock (_lock)
            {

                SettingsPropertyValueCollection chovs =
                    new SettingsPropertyValueCollection();

                foreach (SettingsProperty setting in properties)
                {
                    SettingsPropertyValue chov =
                        new SettingsPropertyValue(setting);
                    chov.IsDirty = false;
                    // A missing registry value gives null here. CreateSubKey opens the key, or
                    // creates it first if it does not exist.
                    chov.SerializedValue = GetRegistryKey(setting)
                        .GetValue(setting.Name);
                    chovs.Add(chov);
                }

                return chovs;
            }
        }

        public override void
            SetPropertyValues(SettingsContext context,
            SettingsPropertyValueCollection propertyValues)
        {
            lock (_lock)
            {
                foreach (SettingsPropertyValue val in propertyValues)
                {
                    SettingsProperty setting = val.Property;
                    // Assigning the value to itself marks it as changed, so SerializedValue below
                    // is produced again from the current PropertyValue.
                    val.PropertyValue = val.PropertyValue;
                    if (IsUserScoped(setting))
                    {
                        GetRegistryKey(setting).SetValue(val.Name, val.SerializedValue);
                    }
                }
            }
        }

        private RegistryKey GetRegistryKey(SettingsProperty property)
        {
            if (IsUserScoped(property))
            {
                return GetUserKey(property);
            }
            return GetApplicationKey(property);
        }

        private RegistryKey GetApplicationKey(SettingsProperty property)
        {
            StringBuilder keyBuilder = new System.Text.StringBuilder("Software\\");
            // IntPtr.Size is 8 in a 64-bit process, and in that case the path goes through the
            // Wow6432Node subkey.
            if (IntPtr.Size == 8)
            {
                keyBuilder.Append("Wow6432Node\\");
            }
            keyBuilder.Append("Qualeria\\Baseline");

            return Registry.LocalMachine.CreateSubKey(keyBuilder.ToString(),
            RegistryKeyPermissionCheck.ReadSubTree);
        }

        private RegistryKey GetUserKey(SettingsProperty property)
        {
            return Registry.CurrentUser
                .CreateSubKey("Software\\Qualeria\\Baseline\\Settings",
                RegistryKeyPermissionCheck.ReadWriteSubTree);
        }

        private bool IsUserScoped(SettingsProperty property)
        {
            foreach (System.Collections.DictionaryEntry att in property.Attributes)
            {
                Attribute a = (Attribute)att.Value;
                // Only the exact UserScopedSettingAttribute type counts. An attribute of a derived
                // type does not match, so that setting is treated as application-scoped.
                if (a.GetType() == typeof(UserScopedSettingAttribute))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
