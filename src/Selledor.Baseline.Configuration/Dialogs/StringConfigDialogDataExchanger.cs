/*
 * Maps a string configuration entry to the Text property of whatever control is given, so no cast
 * is needed. Values are copied unchanged in both directions, and reset writes the raw default
 * string.
 */
using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs
{
    //
    // StringConfigDialogDataExchanger
    //
    public class StringConfigDialogDataExchanger : ConfigDialogDataExchanger
    {
        // Text Box implementation of ConfigDialogDataExchanger for "string" schema element group.
        public StringConfigDialogDataExchanger( string strDefaultValue ) :
            base( strDefaultValue )
        { }

        //
        // Exchange value TO storage.
        //
        public override void ValueToConfiguration( IConfiguration configuration, string strKey, Control control )
        {
            configuration.SetValue( strKey, control.Text );
        }

        //
        // Exchange value TO gui control.
        //
        public override void ValueToControl( IConfiguration configuration, string strKey, Control control )
        {
            control.Text = configuration.StringValue( strKey );
        }

        public override void ParentValueToControl( IHierarchicalConfiguration configuration, string strKey, Control control )
        {
            control.Text = configuration.StringParentValue( strKey );
        }

        /// <summary>
        /// Unlike the check box exchanger, there is no trimming or parsing here; the default
        /// appears in the control exactly as given.
        /// </summary>
        public override void ResetControlToDefault( Control control )
        {
            control.Text = DefaultValue;
        }
    }
}
