namespace Selledor.Baseline.GUI.PathManager
{
	partial class DialogProbabilisticBranching
	{
		#region Fields (12) 

		private const string NO_INFO = "-";
		private const string PROBABILITY_FORMAT = "0.####";

		private Selledor.Baseline.GUI.Common.IFormController<DialogProbabilisticBranching> formController;
		private System.Collections.Generic.List<AssociationInfo> selectedAssociations;
		private System.Collections.Generic.List<AssociationInfo> phantomAssociations;
		private System.Collections.Generic.Dictionary<AssociationInfo, double> probabilities;
		private System.Collections.Generic.List<AssociationInfo> checkedAssociations;
		private System.Collections.Generic.Dictionary<AnchorInfo, System.Collections.Generic.List<AssociationInfo>> dicAnchors;
		private AnchorContainerInfo anchorContainer;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.GroupBox groupBoxTask;
		private StepViewSelectorTaskControl stepViewSelector;
		private System.Windows.Forms.GroupBox groupBoxAssociations;
		private ListViewEx listView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.TextBox textBoxProbability;
		private System.Windows.Forms.NumericUpDown numericUpDownProbability;
		#endregion Fields
	}
}
