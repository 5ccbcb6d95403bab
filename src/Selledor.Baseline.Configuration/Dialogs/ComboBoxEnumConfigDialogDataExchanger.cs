/*
 * Maps an enumerated configuration entry to a ComboBox whose Tag holds the allowed string values,
 * in the same order as the combo items. Storing writes the Tag entry at the selected index.
 * Loading, parent loading and reset each scan the Tag list for a matching string and select its
 * position. Sibling disabling looks up the selected Tag string in the disables map.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs
{
    //
    // ComboBoxEnumConfigDialogDataExchanger
    //
    public class ComboBoxEnumConfigDialogDataExchanger : ConfigDialogDataExchanger
    {
        // ComboBox Enum in a ConfigDialogDataExchanger implementation for "enum" schema element group.
        public ComboBoxEnumConfigDialogDataExchanger( string strDefaultValue ) : base( strDefaultValue )
        { }

        //
        // Exchange value TO storage.
        //
        public override void ValueToConfiguration( IConfiguration configuration, string strKey, Control control )
        {
            // Throws when nothing is selected, because SelectedIndex is then -1 and indexing the
            // list fails.
            configuration.SetValue( strKey, ((IList<string>) control.Tag)[((ComboBox) control).SelectedIndex] );
        }

        //
        // Exchange value TO gui control.
        //
        public override void ValueToControl( IConfiguration configuration, string strKey, Control control )
        {
            // Figure out which index matches the one held.
            int index = 0;
            // Linear scan: with Tag values ["Low","High"] and a stored "High", index reaches 1 and
            // item 1 is selected. If no value matches, the current selection is left unchanged.
            // The stored value is fetched again on every pass.
            foreach ( string enumValue in (IList<string>) control.Tag )
            {
                if ( enumValue == configuration.StringValue( strKey ) )
                {
                    ((ComboBox) control).SelectedIndex = index;
                    return;
                }

                index ++;
            }
        }

        /// <summary>
        /// Same scan as ValueToControl, but matched against the parent's value. With no match the
        /// selection stays as it was.
        /// </summary>
        public override void ParentValueToControl( IHierarchicalConfiguration configuration, string strKey, Control control )
        {
            // Figure out which index matches the one held.
            int index = 0;
            foreach ( string enumValue in (IList<string>) control.Tag )
            {
                if ( enumValue == configuration.StringParentValue( strKey ) )
                {
                    ((ComboBox) control).SelectedIndex = index;
                    return;
                }

                index++;
            }
        }

        /// <summary>
        /// The match against DefaultValue is exact and case-sensitive. A default that is not in the
        /// Tag list leaves the current selection in place.
        /// </summary>
        public override void ResetControlToDefault( Control control )
        {
            // Figure out which index matches the one held.
            int index = 0;
            foreach ( string enumValue in (IList<string>) control.Tag )
            {
                if ( enumValue == DefaultValue )
                {
                    ((ComboBox) control).SelectedIndex = index;
                    return;
                }

                index++;
            }
        }

        public override IList<string> SibilingsShouldDisable( Control control, IDictionary<string, List<string>> disables )
        {
            ComboBox comboBox = (ComboBox) control;
            // Throws when nothing is selected, as in ValueToConfiguration.
            string strSelectedContent = ((IList<string>)comboBox.Tag)[comboBox.SelectedIndex];

            if ( disables.ContainsKey( strSelectedContent ) )
            {
                return disables[strSelectedContent];
            }

            return new List<string>();
        }
    }
}
