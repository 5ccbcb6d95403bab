/*
 * Maps numeric configuration entries to a NumericUpDown control. A flag given at construction
 * chooses between the configuration's double and long accessors for storing, loading, parent
 * loading and resetting. The control holds a decimal, so every exchange converts between decimal
 * and the chosen type.
 */
using System.Windows.Forms;
using System.Xml;



namespace Selledor.Baseline.Configuration.Dialogs
{
    //
    // NumericUpDownDialogDataExchanger
    // 
    public class NumericUpDownDialogDataExchanger : ConfigDialogDataExchanger
    {
        /// <summary>
        /// Fixed at construction: true stores and reads doubles, false stores and reads longs.
        /// </summary>
        private bool bAllowFloatingPoint;

        // Numeric Up Down implementation of ConfigDialogDataExchanger for various ranged/non-ranged XML schema element group.
        public NumericUpDownDialogDataExchanger( string strDefaultValue, bool bAllowFloatingPoint )
            : base( strDefaultValue ) 
        {
            this.bAllowFloatingPoint = bAllowFloatingPoint;
        }

        //
        // Exchange value TO storage.
        //
        public override void ValueToConfiguration( IConfiguration configuration, string strKey, Control control )
        {
            if ( bAllowFloatingPoint )
            {
                configuration.SetValue( strKey, (double) ((NumericUpDown) control).Value );
            }
            else
            {
                // The decimal-to-long cast drops any fraction toward zero, so 2.7 is stored as 2.
                configuration.SetValue( strKey, (long) ((NumericUpDown) control).Value );
            }
        }

        //
        // Exchange value TO gui control.
        //
        public override void ValueToControl( IConfiguration configuration, string strKey, Control control )
        {
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside its Minimum and
            // Maximum, so stored values must fit the control's range.
            if ( bAllowFloatingPoint )
            {
                ((NumericUpDown) control).Value = (decimal) configuration.DoubleValue( strKey );
            }
            else
            {
                ((NumericUpDown) control).Value = (decimal) configuration.LongValue( strKey );
            }
        }

        public override void ParentValueToControl( IHierarchicalConfiguration configuration, string strKey, Control control )
        {
            if ( bAllowFloatingPoint )
            {
                ((NumericUpDown) control).Value = (decimal) configuration.DoubleParentValue( strKey );
            }
            else
            {
                ((NumericUpDown) control).Value = (decimal) configuration.LongParentValue( strKey );
            }
        }

        /// <summary>
        /// DefaultValue is parsed with XmlConvert, so it must be in XML schema number form, with a
        /// dot as the decimal separator whatever the culture. Text that does not parse throws
        /// FormatException.
        /// </summary>
        public override void ResetControlToDefault( Control control )
        {
            if ( bAllowFloatingPoint )
            {
                ((NumericUpDown) control).Value = (decimal) (XmlConvert.ToDouble( DefaultValue ));
            }
            else
            {
                ((NumericUpDown) control).Value = (decimal) (XmlConvert.ToInt64( DefaultValue ));
            }
        }
    }
}
