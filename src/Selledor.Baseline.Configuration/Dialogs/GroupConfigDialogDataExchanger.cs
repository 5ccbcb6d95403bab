/*
 * A data exchanger for a group of settings that fans each call out to child exchangers keyed by
 * name. For each child, it builds the child's key with settings.MakeKey(childName, groupKey). For
 * control operations, it finds the child control through the group control's
 * IConfigCompositeControl lookup by that same name. Inheritance status is written to every child,
 * but read and checked only at the child named by inheritanceKeyLead.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs {
	public class GroupConfigDialogDataExchanger : ConfigDialogDataExchanger {
		private Dictionary<string, ConfigDialogDataExchanger> exchangers;
		private ConfigDialogSettings settings;
		private string inheritanceKeyLead;

		public GroupConfigDialogDataExchanger(ConfigDialogSettings settings,
			Dictionary<string, ConfigDialogDataExchanger> exchangers, string inheritanceKeyLead)
			: base(string.Empty) {
			this.exchangers = exchangers;
			this.settings = settings;
			this.inheritanceKeyLead = inheritanceKeyLead;
		}

		/// <summary>
		/// The group control must implement IConfigCompositeControl, or the cast throws
		/// InvalidCastException.
		/// </summary>
		private Control ChildControlByName(Control control, string strName) {
			return ((IConfigCompositeControl)control).ControlByName(strName);
		}

		public override void InheritanceToConfiguration(IHierarchicalConfiguration configuration, string strKey, bool bLocalStatus, bool bMandatoryStatus) {
			foreach (KeyValuePair<string, ConfigDialogDataExchanger> pair in exchangers) {
				pair.Value.InheritanceToConfiguration(configuration, settings.MakeKey(pair.Key, strKey), bLocalStatus, bMandatoryStatus);
			}
		}

		/// <summary>
		/// Reports only the lead child's status. This agrees with the other children as long as
		/// statuses are set through InheritanceToConfiguration, which writes the same status to
		/// every child.
		/// </summary>
		public override ValueInheritanceStatusEnum InheritanceFromConfiguration(IHierarchicalConfiguration configuration, string strKey) {
			return base.InheritanceFromConfiguration(configuration, settings.MakeKey(inheritanceKeyLead, strKey));
		}

		public override void ValueToConfiguration(IConfiguration configuration, string strKey, Control control) {
			foreach (KeyValuePair<string, ConfigDialogDataExchanger> pair in exchangers) {
				pair.Value.ValueToConfiguration(configuration, settings.MakeKey(pair.Key, strKey), ChildControlByName(control, pair.Key));
			}
		}

		public override void ValueToControl(IConfiguration configuration, string strKey, Control control) {
			foreach (KeyValuePair<string, ConfigDialogDataExchanger> pair in exchangers) {
				pair.Value.ValueToControl(configuration, settings.MakeKey(pair.Key, strKey), ChildControlByName(control, pair.Key));
			}
		}

		public override void ParentValueToControl(IHierarchicalConfiguration configuration, string strKey, Control control) {
			foreach (KeyValuePair<string, ConfigDialogDataExchanger> pair in exchangers) {
				pair.Value.ParentValueToControl(configuration, settings.MakeKey(pair.Key, strKey), ChildControlByName(control, pair.Key));
			}
		}

		public override void ResetControlToDefault(Control control) {
			foreach (KeyValuePair<string, ConfigDialogDataExchanger> pair in exchangers) {
				pair.Value.ResetControlToDefault(ChildControlByName(control, pair.Key));
			}
		}

		public override bool HasParentOnConfiguration(IHierarchicalConfiguration configuration, string strKey) {
			return base.HasParentOnConfiguration(configuration, settings.MakeKey(inheritanceKeyLead, strKey));
		}
	}
}
