using System.Collections.Generic;
using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs
{
    //
    // ConfigDialogDataExchanger
    //
    // Moves one attribute's value between the configuration and its control; the inheritance
    // status (local, local and enforced on children, from the parent, forced by the parent) is
    // kept in the configuration as the local and mandatory status of the key.
    //
    public abstract class ConfigDialogDataExchanger
    {
        private string strDefaultValue;

        public ConfigDialogDataExchanger( string strDefaultValue )
        {
            this.strDefaultValue = strDefaultValue;
        }

        protected string DefaultValue
        {
            get { return strDefaultValue; }
        }

        public abstract void ValueToConfiguration( IConfiguration configuration, string strKey, Control control );

        public abstract void ValueToControl( IConfiguration configuration, string strKey, Control control );

        public abstract void ParentValueToControl( IHierarchicalConfiguration configuration, string strKey, Control control );

        public abstract void ResetControlToDefault( Control control );

        /// <summary>
        /// The sibling names the control's current value switches off; none by default.
        /// </summary>
        public virtual IList<string> SibilingsShouldDisable( Control control, IDictionary<string, List<string>> disables )
        {
            return new List<string>();
        }

        public virtual void InheritanceToConfiguration( IHierarchicalConfiguration configuration, string strKey, bool bLocalStatus, bool bMandatoryStatus )
        {
            configuration.SetLocalStatus( strKey, bLocalStatus );
            configuration.SetMandatoryStatus( strKey, bMandatoryStatus );
        }

        public virtual ValueInheritanceStatusEnum InheritanceFromConfiguration( IHierarchicalConfiguration configuration, string strKey )
        {
            if ( configuration.IsReadOnly( strKey ) )
            {
                return ValueInheritanceStatusEnum.ValueFromParentForced;
            }
            if ( configuration.IsMandatory( strKey ) )
            {
                return ValueInheritanceStatusEnum.ValueFromMySelfEnforceOnChildren;
            }
            if ( configuration.HasParent( strKey ) && !configuration.IsLocal( strKey ) )
            {
                return ValueInheritanceStatusEnum.ValueFromParent;
            }
            return ValueInheritanceStatusEnum.ValueFromMySelf;
        }

        public virtual bool HasParentOnConfiguration( IHierarchicalConfiguration configuration, string strKey )
        {
            return configuration.HasParent( strKey );
        }
    }
}
