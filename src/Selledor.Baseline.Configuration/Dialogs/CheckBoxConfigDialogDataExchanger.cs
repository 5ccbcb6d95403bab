/*
 * Maps a boolean configuration entry to and from a CheckBox: the checked state is stored and
 * loaded, reset from the default string, and turned into a "TRUE" or "FALSE" key that picks which
 * sibling controls to disable. Each method casts the control to CheckBox, so any other control
 * type throws.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs
{
    //
    // CheckBoxConfigDialogDataExchanger
    //
    public class CheckBoxConfigDialogDataExchanger : ConfigDialogDataExchanger
    {
        private const string STR_TRUE = "TRUE";
        private const string STR_FALSE = "FALSE";

        // Check Box implementation of ConfigDialogDataExchanger for "boolean" schema element group.
        public CheckBoxConfigDialogDataExchanger( string strDefaultValue )
            : base( strDefaultValue ) { }

        //
        // Exchange value TO storage.
        //
        public override void ValueToConfiguration( IConfiguration configuration, string strKey, Control control )
        {
            configuration.SetValue( strKey, ((CheckBox) control).Checked );
        }

        //
        // Exchange value TO gui control.
        //
        public override void ValueToControl( IConfiguration configuration, string strKey, Control control )
        {
            ((CheckBox) control).Checked = configuration.BooleanValue( strKey );
        }

        public override void ParentValueToControl( IHierarchicalConfiguration configuration, string strKey, Control control )
        {
            ((CheckBox)control).Checked = configuration.BooleanParentValue( strKey );
        }

        /// <summary>
        /// The default is upper-cased and trimmed first, so " true " or "True" checks the box. Any
        /// other text, such as "1" or "yes", leaves it unchecked.
        /// </summary>
        public override void ResetControlToDefault( Control control )
        {
            ((CheckBox) control).Checked = (DefaultValue.ToUpper().Trim() == STR_TRUE);
        }

        /// <summary>
        /// Returns the list stored under "TRUE" or "FALSE" for the current state. If that state has
        /// no entry, it returns a new empty list.
        /// </summary>
        public override IList<string> SibilingsShouldDisable( Control control, IDictionary<string, List<string>> disables )
        {
            CheckBox checkBoxBoolean = (CheckBox) control;
            string strThisCheckValue = (checkBoxBoolean.Checked ? STR_TRUE : STR_FALSE);

            if ( disables.ContainsKey( strThisCheckValue ) )
            {
                return disables[strThisCheckValue];
            }

            return new List<string>();
        }
    }
}
