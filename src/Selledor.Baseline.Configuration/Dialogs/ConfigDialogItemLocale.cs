/*
 * Holds the display text of one schema item in the chosen language: title, description, tooltip,
 * accelerator, and for attributes the enum option titles paired with their schema values. The
 * constructor resolves these from a DescriptionLocale, falling back to the item's name when no
 * locale or no title is given. The two enum lists are parallel: position i of EnumOptions is shown
 * to the user and position i of EnumValuesOrderedAsTheEnumOptions is the value stored.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Selledor.Baseline.Configuration.XML.Schema;
using Attribute = Selledor.Baseline.Configuration.XML.Schema.Attribute;

namespace Selledor.Baseline.Configuration.Dialogs
{
	public class ConfigDialogItemLocale
	{
		private string strTitle;
		public string Title
		{
			get {
				return strTitle;
			}
		}
		
		public string AcceleratedTitle
		{
			get {
				if (this.AcceleratorIndex < 0)
				{
					return strTitle;
				}
				// Inserts the WinForms mnemonic marker, e.g. title "Port" with index 0 gives
				// "&Port"; the index must lie between 0 and Title.Length.
				return strTitle.Insert(this.AcceleratorIndex, "&");
			}
		}
		
		private string strDescription;
		private string strTooltip;
		private string strAccelerator;
		private int iAcceleratorIndex;
		public string Accelerator
		{
			get {
				return strAccelerator;
			}
		}
		
		public int AcceleratorIndex
		{
			get {
				return iAcceleratorIndex;
			}
		}

		private List<string> enumOptions;
		private List<string> enumValuesOrderedAsTheEnumOptions;

		public ConfigDialogItemLocale(string strName, ConfigurationItem item, DescriptionLocale locale)
		{
			this.enumOptions = null;
			this.iAcceleratorIndex = -1;
			this.strAccelerator = string.Empty;
			this.strDescription = string.Empty;
			this.strTooltip = string.Empty;
			this.strTitle = string.Empty;
			
			
			if (locale != null)
			{
				if (locale.title != null)
				{
					strTitle = locale.title.Trim();
				}
				else
				{
					// Trimmed here, but the no-locale branch below keeps the name as given.
					strTitle = strName.Trim();
				}
				
				if (locale.desc != null) {
					strDescription = locale.desc.Trim();
				}
				
				if (locale.tooltip != null) {
					strTooltip = locale.tooltip.Trim();
				}

				
				if (item is Attribute) {
					this.enumOptions = new List<string>();
					this.enumValuesOrderedAsTheEnumOptions = new List<string>();
					// Locale options filter and reorder: only names that are real schema values
					// are kept, in the locale's order, so an option for an unknown value is
					// dropped.
					if (locale.enum_options.Count > 0) {
						foreach (EnumOptionDescription enumOption in locale.enum_options) {
							bool b = ((Attribute)item).EnumerationsValues.Contains(enumOption.name);
							if (b) {
								this.enumOptions.Add(enumOption.title);
								this.enumValuesOrderedAsTheEnumOptions.Add(enumOption.name);
							}
						}
					} else if (((Attribute) item).enum_values != null) {
						// Without locale options the raw schema values serve as both the titles
						// and the values.
						this.enumOptions.AddRange(((Attribute) item).EnumerationsValues);
						this.enumValuesOrderedAsTheEnumOptions.AddRange(this.enumOptions);
					}
				}
			}
			else
			{
				this.strTitle = strName;
				
				if (item is Attribute) {
					this.enumOptions = new List<string>();
					this.enumValuesOrderedAsTheEnumOptions = new List<string>();
					if (((Attribute) item).enum_values != null) {
						this.enumOptions.AddRange(((Attribute) item).EnumerationsValues);
						this.enumValuesOrderedAsTheEnumOptions.AddRange(this.enumOptions);
					}
				}
			}
		}
		
		public void SetAccelerator(string strAccelerator, int iAcceleratorIndex)
		{
			// Upper-cased so accelerators compare case-insensitively as dictionary keys in the
			// section.
			this.strAccelerator = strAccelerator.ToUpper();
			this.iAcceleratorIndex = iAcceleratorIndex;
		}
		
		public string Description
		{
			get {
				return strDescription;
			}
		}
		
		public IList<string> EnumOptions
		{
			get {
				return this.enumOptions.AsReadOnly();
			}
		}

		public IList<string> EnumValuesOrderedAsTheEnumOptions
		{
			get {
				return this.enumValuesOrderedAsTheEnumOptions.AsReadOnly();
			}
		}
		
		public void ConfigureToolTip(ToolTip toolTip, ConfigDialogControl control)
		{
			// The tooltip wins over the description; with both empty, no tooltip is set.
			if (strTooltip != string.Empty) {
				toolTip.SetToolTip(control.Control, strTooltip);
			} else if (this.Description != string.Empty) {
				toolTip.SetToolTip(control.Control, this.Description);
			}
		}

		public void ConfigureToolTip(ToolTip toolTip, Control control)
		{
			if (strTooltip != string.Empty) {
				toolTip.SetToolTip(control, strTooltip);
			} else if (this.Description != string.Empty) {
				toolTip.SetToolTip(control, this.Description);
			}
		}
	}
}
