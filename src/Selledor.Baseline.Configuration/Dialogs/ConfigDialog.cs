/*
 * Builds a modal editor for a hierarchical configuration. Callers register sections with
 * AddConfigDialogSection, parents first; each registration lays the section's attributes out as
 * caption/control rows in a hidden table and adds a tree node for it. DoConfigurationDialogFor
 * then loads every attribute's value and inheritance status from the configuration and shows the
 * dialog. Choosing a node swaps the visible panel, but only if the current section agrees to hide.
 * Edits enable Apply and may switch an attribute from inherited to local. Apply and OK write all
 * sections into a TransactionConfiguration and commit it only if no section failed; otherwise
 * errors are marked on the affected sections and captions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Selledor.Baseline;

namespace Selledor.Baseline.Configuration.Dialogs
{
    /// <summary>
    /// Generic configuration dialog that accepts sections and in each one a set of ConfigDialogAttribute (similar to a strategy pattern)
    /// Each ConfigDialogSection has a ConfigDialogControl to configure the attributes and each ConfigDialogAttribute has a control to edit its value
    /// For using this dialog, create the list of ConfigDialogSections (and ConfigDialogAttributes accordingly) with ConfigDialog.AddConfigDialogSection
    /// </summary>
    public partial class ConfigDialog : Form
    {
        #region Private Members

        /// <summary>
        /// Internal class to pass between sections and attributes on apply
        /// </summary>
        private class ConfigDialogDataExchangeException : ConfigDialogApplyException
        {
            /// <summary>
            /// Maps each section that failed to apply to its exception; ShowMessageForException
            /// picks its message kind from how many entries this map has.
            /// </summary>
            public Dictionary<ConfigDialogSection, ConfigDialogSectionApplyException> SectionExceptions;

            /// <summary>
            /// Starts with an empty map of section failures.
            /// </summary>
            public ConfigDialogDataExchangeException()
            {
                this.SectionExceptions = new Dictionary<ConfigDialogSection, ConfigDialogSectionApplyException>();
            }

            /// <summary>
            /// Keeps the caller's dictionary by reference, so later changes to that dictionary are
            /// visible through SectionExceptions.
            /// </summary>
            public ConfigDialogDataExchangeException(Dictionary<ConfigDialogSection, ConfigDialogSectionApplyException> sectionExceptions)
            {
                this.SectionExceptions = sectionExceptions;
            }
        }

        /// <summary>
        /// Kinds of error message box chosen by ShowMessageForException; None makes ShowMessageBox
        /// show nothing and return DialogResult.Cancel.
        /// </summary>
        private enum ConfigDialogMessageBoxEnum
        {
            None = 0,
            MultipleSectionError = 1,
            SingleSectionValidationError = 2,
            SingleAttributeError = 3,
            MultipleAttributeInSectionError = 4
        }

        /// <summary>
        /// Sections in the order they were registered; this order drives applying, search results
        /// and the full tree rebuild in ClearSearch.
        /// </summary>
        private List<ConfigDialogSection> configDialogSections = new List<ConfigDialogSection>();

        /// <summary>
        /// One caption label per attribute, filled only by AddConfigDialogSection; lookups use the
        /// indexer, so an attribute that never went through that method throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<IConfigDialogItem, SectionAttributeCaption> dicCaptions = new Dictionary<IConfigDialogItem,SectionAttributeCaption>();

        /// <summary>
        /// Maps each created control, of a section or of an attribute, back to its item, so a
        /// Change event can be traced to the attribute that raised it.
        /// </summary>
        private Dictionary<ConfigDialogControl, IConfigDialogItem> dicControls = new Dictionary<ConfigDialogControl,IConfigDialogItem>();

        /// <summary>
        /// Parent of each registered section, null for top-level ones; AddTreeNodeFor walks it to
        /// rebuild the tree hierarchy after a search.
        /// </summary>
        private Dictionary<ConfigDialogSection, ConfigDialogSection> dicParent = new Dictionary<ConfigDialogSection, ConfigDialogSection>();

        /// <summary>
        /// Configuration being edited; values are read from it and the transaction is committed
        /// into it.
        /// </summary>
        private IHierarchicalConfiguration currentConfiguration = null;

        /// <summary>
        /// Section whose panel is currently shown; null before the first selection, while the tree
        /// is rebuilt, or when a search has no hits.
        /// </summary>
        private ConfigDialogSection configDialogSectionSelected = null;

        private ConfigDialogSettings settings;

        /// <summary>
        /// Becomes true after a successful Apply or OK and is never reset, so it stays true even if
        /// the dialog is later cancelled.
        /// </summary>
        private bool bConfigurationChanged = false;

        /// <summary>
        /// True while values are loaded, so Change events neither enable Apply nor switch an
        /// attribute to a local value, and panel repositioning is skipped.
        /// </summary>
        private bool bInitializing = false;

        /// <summary>
        /// Raised while a parent value is read into a control, so the Change event caused by that
        /// read does not flip the status back to ValueFromMySelf.
        /// </summary>
        private bool bDontChangeInheritanceStatusOnChange = false;

        /// <summary>
        /// True for leaf configurations; the pop-up menu then hides the option that enforces a
        /// value on children.
        /// </summary>
        private bool bConfigurationForLeaf;

        /// <summary>
        /// Bold font for nodes that match a search.
        /// </summary>
        private Font fontTreeNodeHit = null;

        /// <summary>
        /// Regular font applied to each ordinary node, because the tree's own default font is
        /// switched to bold in the constructor.
        /// </summary>
        private Font fontTreeNode = null;

        /// <summary>
        /// Key of the section last chosen through the tree; stays empty until a node is selected.
        /// </summary>
        private string strSectionSelectedKey = String.Empty;

        /// <summary>
        /// Keys of sections or attributes to show grayed out and disabled.
        /// </summary>
        private List<string> listKeysToDisable = new List<string>();

        /// <summary>
        /// Caption whose inheritance icon opened the pop-up menu; the menu item handlers act on its
        /// attribute.
        /// </summary>
        private SectionAttributeCaption captionForPopUpMenu = null;
        #endregion


        #region Constructors
        /// <summary>
        /// The regular node font is captured before the tree's font becomes bold, and the hit font
        /// is derived from the bold one. The title appends the description after " - " when the
        /// form already has text; for example "Options" and "Server" give "Options - Server", and
        /// an empty title gives just "Server".
        /// </summary>
        public ConfigDialog(string strConfigDescription, ConfigDialogSettings settings): base()
        {
            this.settings = settings;
            InitializeComponent();
            fontTreeNode = new Font(treeViewConfiguration.Font, FontStyle.Regular);
            treeViewConfiguration.Font = new Font(treeViewConfiguration.Font, FontStyle.Bold);
            fontTreeNodeHit = new Font(treeViewConfiguration.Font, FontStyle.Bold);
            this.Text = (this.Text != "" ? this.Text + " - " : "") + strConfigDescription;
        }
        #endregion

        #region Public properties
        private bool ConfigurationForLeaf
        {
            get { return bConfigurationForLeaf; }
        }

        /// <summary>
        /// True once Apply or OK has written the values into the configuration.
        /// </summary>
        public bool ConfigurationChanged
        {
            get { return bConfigurationChanged; }
        }

        /// <summary>
        /// Empty until the user selects a section node.
        /// </summary>
        public string SectionSelectedKey
        {
            get { return strSectionSelectedKey; }
        }

        /// <summary>
        /// With a section shown, Alt plus an accelerator letter moves focus to that attribute's
        /// control. The key is still passed to the base class, so normal handling goes on. If two
        /// accelerators share a letter, each gets focus in turn and the last one keeps it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (configDialogSectionSelected != null)
            {
                foreach (KeyValuePair<string, ConfigDialogAttribute> item in configDialogSectionSelected.Accelerators)
                {
                    if (keyData == (Keys.Alt | KeyFromString(item.Key)))
                    {
                        item.Value.Control.Control.Focus();
                    }                    
                }                
            }
            return base.ProcessCmdKey(ref msg, keyData);        
        }

        /// <summary>
        /// Maps a single letter A to Z, in either case, to its Keys value; anything else, such as
        /// digits, longer strings or an empty string, gives Keys.NoName.
        /// </summary>
        private Keys KeyFromString(string strKey)
        {
            switch (strKey.ToUpper())
            {
                case ("A"):
                    return Keys.A;
                case ("B"):
                    return Keys.B;
                case ("C"):
                    return Keys.C;
                case ("D"):
                    return Keys.D;
                case ("E"):
                    return Keys.E;
                case ("F"):
                    return Keys.F;
                case ("G"):
                    return Keys.G;
                case ("H"):
                    return Keys.H;
                case ("I"):
                    return Keys.I;
                case ("J"):
                    return Keys.J;
                case ("K"):
                    return Keys.K;
                case ("L"):
                    return Keys.L;
                case ("M"):
                    return Keys.M;
                case ("N"):
                    return Keys.N;
                case ("O"):
                    return Keys.O;
                case ("P"):
                    return Keys.P;
                case ("Q"):
                    return Keys.Q;
                case ("R"):
                    return Keys.R;
                case ("S"):
                    return Keys.S;
                case ("T"):
                    return Keys.T;
                case ("U"):
                    return Keys.U;
                case ("V"):
                    return Keys.V;
                case ("W"):
                    return Keys.W;
                case ("X"):
                    return Keys.X;
                case ("Y"):
                    return Keys.Y;
                case ("Z"):
                    return Keys.Z;
                default:
                    return Keys.NoName;
            }
        }

        #region Local private properties

        private IHierarchicalConfiguration CurrentConfiguration
        {
            get { return currentConfiguration; }
        }

        /// <summary>
        /// Read-only wrapper, used only for iteration inside the dialog.
        /// </summary>
        private IList<ConfigDialogSection> Sections
        {
            get { return configDialogSections.AsReadOnly(); }
        }

        private Panel PanelConfiguration
        {
            get { return panelConfiguration; }
        }
        #endregion

        #endregion

        #region TreeView Events

        /// <summary>
        /// Runs before the tree changes its selection. Reselecting the current section does
        /// nothing. Leaving a section asks it to hide, and the move is cancelled if the section
        /// refuses or throws. Otherwise the new section's panel is shown and its key recorded. A
        /// node with no section in its Tag, such as the no-hits placeholder, changes nothing.
        /// </summary>
        private void treeViewConfiguration_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Tag as ConfigDialogSection == configDialogSectionSelected)
            {
                // this happens when selecting again the same node, for example, when closing the editor after a cancel on before close
                return;
            }
            // allow selecting only when panel is configured successfully            
            if (configDialogSectionSelected != null 
                && !HideCurrentPanel())
            {
                this.ResumeLayout(true);
                e.Cancel = true;
                return;
            }

            // Tags are ConfigDialogSection instances for every node built by this class, except
            // the placeholder added when a search finds nothing.
            if (e.Node.Tag != null)
            {
                // we need to show first the configuration to the user before setting the selection
                ShowConfigurationPanelForSection(e.Node.Tag as ConfigDialogSection, false);
                this.strSectionSelectedKey = (e.Node.Tag as ConfigDialogSection).Key;
            }
        }

        /// <summary>
        /// Recursively search for a node in treeview with the corresponding configDialogSection.key
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="strSelectSectionKey"></param>
        /// <returns></returns>
        private bool SelectTreeViewNodeFromKey(TreeNodeCollection nodes, string strSelectSectionKey)
        {
            // Depth-first search that stops at the first match. Setting SelectedNode raises
            // BeforeSelect, so the matching section's panel is shown through that handler. An
            // empty or unknown key leaves the selection as it was and returns false.
            foreach (TreeNode node in nodes)
            {
                ConfigDialogSection section = node.Tag as ConfigDialogSection;
                if (section != null && section.Key == strSelectSectionKey)
                {
                    this.treeViewConfiguration.SelectedNode = node;
                    return true;
                }
                else if (SelectTreeViewNodeFromKey(node.Nodes, strSelectSectionKey))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// The getter returns the live list, so callers can add keys to it directly; the setter
        /// copies the given collection.
        /// </summary>
        public IList<string> KeysToDisable
        {
            get { return this.listKeysToDisable; }
            set { this.listKeysToDisable = new List<string>(value); }
        }

        /// <summary>
        /// Loads from the given configuration and selects no section, because an empty key matches
        /// no node.
        /// </summary>
        public DialogResult DoConfigurationDialogFor(IHierarchicalConfiguration currentConfiguration)
        {
            return DoConfigurationDialogFor(currentConfiguration, String.Empty, false);
        }

        public DialogResult DoConfigurationDialogFor(IHierarchicalConfiguration currentConfiguration, string strSelectSectionKey)
        {
            return DoConfigurationDialogFor(currentConfiguration, strSelectSectionKey, false);
        }

        /// <summary>
        /// Attributes are loaded with bInitializing set, so their Change events are ignored. The
        /// first root is expanded and the requested section selected, which shows its panel. The
        /// dialog is then shown modally. OK returns DialogResult.OK only after a successful commit;
        /// the Cancel button returns Cancel without writing anything.
        /// </summary>
        public DialogResult DoConfigurationDialogFor(IHierarchicalConfiguration currentConfiguration, string strSelectSectionKey, bool bIsLeaf)
        {
            this.currentConfiguration = currentConfiguration;

            bInitializing = true;

            bConfigurationForLeaf = bIsLeaf;

            foreach (ConfigDialogSection section in this.Sections)
            {
                foreach(ConfigDialogAttribute attribute in section.Children)
                {
                    InitializeValueFor(attribute, this.CurrentConfiguration);
                }
            }

            bInitializing = false;

            if (treeViewConfiguration.Nodes.Count > 0)
            {                
                treeViewConfiguration.Nodes[0].Expand();
            }

            SelectTreeViewNodeFromKey(treeViewConfiguration.Nodes, strSelectSectionKey);
                       
            // Places the reset button for the panel just shown; the earlier SizeChanged call made
            // during selection also ran with bInitializing false, but this covers the case where
            // no section was selected.
            panelConfiguration_SizeChanged(this, EventArgs.Empty);

            return ShowDialog();
        }

        /// <summary>
        /// Uses a new TransactionConfiguration with an open transaction as the configuration to
        /// edit. Unlike DoConfigurationDialogFor it does not call InitializeValueFor, so attributes
        /// keep the values they already hold, and commits go into that transaction object.
        /// </summary>
        public DialogResult DoConfigurationDialog(string strSelectSectionKey)
        {
            TransactionConfiguration transactionConfiguration = new TransactionConfiguration();
            transactionConfiguration.BeginTransaction();
            this.currentConfiguration = transactionConfiguration;

            if (treeViewConfiguration.Nodes.Count > 0)
            {
                treeViewConfiguration.Nodes[0].Expand();
            }

            SelectTreeViewNodeFromKey(treeViewConfiguration.Nodes, strSelectSectionKey);

            panelConfiguration_SizeChanged(this, EventArgs.Empty);

            return ShowDialog();
        }


        #endregion

        #region Private methods
        /// <summary>
        /// Reads the attribute's value and inheritance status. A value forced from the parent
        /// leaves the control disabled. The caption icon is then refreshed to the status just read.
        /// </summary>
        private void InitializeValueFor(ConfigDialogAttribute attribute, IHierarchicalConfiguration configuration)
        {
            attribute.ReadFrom(configuration, attribute.Key);
            attribute.ReadInheritanceStatusFrom(configuration, attribute.Key);
            attribute.Control.Enabled = attribute.ValueInheritanceStatus != ValueInheritanceStatusEnum.ValueFromParentForced;
            dicCaptions[attribute].UpdateValueInheritanceStatus();
        }

        /// <summary>
        /// The parent must already be registered; otherwise TreeNodeForConfiguration returns null
        /// and reading its Nodes throws. The section control must be a TableLayoutPanel, or the
        /// cast throws. Attributes with TitlePosition Left get the caption in column 0 and the
        /// control in column 1. With None, the caption hosts the control and spans both columns.
        /// Any other position registers the caption and control but places neither.
        /// </summary>
        public void AddConfigDialogSection(ConfigDialogSection configDialogSection, ConfigDialogSection configDialogSectionParent)
        {
            this.SuspendLayout();
            // Add the UI
            ConfigDialogControl controlSection = configDialogSection.CreateControl();
            // Each section panel stays hidden until ShowConfigurationPanelForSection makes it
            // visible.
            controlSection.Visible = false;
            controlSection.Control.Location = new Point(5, 5);
            PanelConfiguration.Controls.Add(controlSection.Control);

            dicControls[controlSection] = configDialogSection;
            TableLayoutPanel tableLayout = (TableLayoutPanel)controlSection.Control;

            // go through each attribute and generate its control
            int iRowIndex = 0;
            foreach (ConfigDialogAttribute attribute in configDialogSection.Children)
            {                
                // Generate the caption label and bind it to the change in inheritance status
                SectionAttributeCaption captionLabel = new SectionAttributeCaption(this.imageListInheritance, attribute.TitlePosition, attribute);                
                // For example, an accelerated title "&Port" shows as "&Port:".
                captionLabel.Text = attribute.Locale.AcceleratedTitle + ":";    
                captionLabel.Dock = DockStyle.Fill;
                captionLabel.TabStop = false;
                // Clicking the caption's inheritance icon opens the inheritance-status pop-up
                // menu.
                captionLabel.InheritanceStatusClick += new EventHandler(captionAttributeTitle_InheritanceStatusClick);
                attribute.Locale.ConfigureToolTip(toolTip, captionLabel);
                // Generate the attribute UI
                ConfigDialogControl controlAttribute = attribute.CreateControl();
                // Only attribute controls subscribe to Change, so attributeControl_Change can cast
                // its item to ConfigDialogAttribute.
                controlAttribute.Change += new EventHandler(attributeControl_Change);
                dicCaptions[attribute] = captionLabel;
                dicControls[controlAttribute] = attribute;
                attribute.Locale.ConfigureToolTip(toolTip, controlAttribute);
                switch (attribute.TitlePosition)
                {
                    case TitlePositionEnum.Left:
                        captionLabel.Dock = DockStyle.Fill;
                        tableLayout.Controls.Add(captionLabel, 0, iRowIndex);
                        tableLayout.Controls.Add(controlAttribute.Control, 1, iRowIndex);
                        break;
                    case TitlePositionEnum.None:
                        controlAttribute.Control.Dock = DockStyle.Fill;
                        captionLabel.AttachOwnControl();
                        tableLayout.Controls.Add(captionLabel, 0, iRowIndex);
                        tableLayout.SetColumnSpan(captionLabel, 2);
                        break;
                    default:
                        break;
                }
                // The row advances for every attribute, so an attribute with an unhandled
                // TitlePosition leaves an empty row.
                iRowIndex++;
            }
            configDialogSections.Add(configDialogSection);

            // Null is stored for top-level sections; AddTreeNodeFor relies on it to stop climbing.
            dicParent[configDialogSection] = configDialogSectionParent;

            this.ResumeLayout(true);


            // add node in treeview                       
            TreeNodeCollection treeViewNodes;
            if (configDialogSectionParent == null)
            {
                treeViewNodes = treeViewConfiguration.Nodes;
            }
            else
            {
                treeViewNodes = TreeNodeForConfiguration(configDialogSectionParent).Nodes;
            }

            TreeNode nodeChild = treeViewNodes.Add(configDialogSection.Locale.Title);
            nodeChild.Tag = configDialogSection;
            nodeChild.SelectedImageIndex = ImageIndexFor(configDialogSection.Icon);
            nodeChild.ImageIndex = ImageIndexFor(configDialogSection.Icon);
            // Ordinary nodes need an explicit regular font, since the tree itself defaults to
            // bold.
            nodeChild.NodeFont = fontTreeNode;            

        }

        private int ImageIndexFor(string strIconKey)
        {
            // A blank key or a missing resource gives index 0. Other keys are matched in lower
            // case, and ".ico" names are looked up as ".png". Example: "Network.ICO" becomes
            // "network.png", read from the embedded resource
            // "Selledor.Baseline.Configuration.Resources.network.png".
            if (strIconKey.Trim() == String.Empty)
                return 0;

            strIconKey = strIconKey.ToLower().Trim();
            string strIconExt = strIconKey.Trim();

            // Keys shorter than four characters are left unchanged.
            if (strIconExt.Length >= 4 && strIconExt.Substring(strIconExt.Length - 4, 4) == ".ico")
                strIconKey = strIconExt.Substring(0, strIconExt.Length - 4) + ".png";
            

            // An image loaded from the assembly is added under its key, so later calls with the
            // same icon find it in the list and skip reading the resource again.
            if (!(imageListIcons.Images.ContainsKey(strIconKey)))
            {
                Stream s = this.GetType().Assembly.GetManifestResourceStream("Selledor.Baseline.Configuration.Resources." + strIconKey);
                if (s == null)
                    return 0;
                
                imageListIcons.Images.Add(strIconKey, new Bitmap(s));
            }
            // For example, the preset key "general.png" sits at index 0, the same index a blank or
            // missing icon gets.
            return imageListIcons.Images.IndexOfKey(strIconKey);


        }
        #endregion

        #region Apply configuration to controls
        // user has clicked the inheritanceStatus icon
        private void captionAttributeTitle_InheritanceStatusClick(object sender, EventArgs e)
        {
            // A value forced from the parent cannot be changed, so its icon opens no menu. The
            // inherit option appears only when the attribute has a parent value in the
            // configuration. The check marks reflect the current status. The menu opens at the
            // caption's top-left corner.
            SectionAttributeCaption captionLabel = (SectionAttributeCaption)sender;
            if (captionLabel.ValueInheritanceStatus == ValueInheritanceStatusEnum.ValueFromParentForced)
            {
                return;
            }
            captionForPopUpMenu = captionLabel;
            toolStripMenuItem_Inherit.Visible = captionLabel.AttributeTarget.HasParentOnConfiguration(CurrentConfiguration);
            toolStripMenuItem_LocalEnforce.Visible = !ConfigurationForLeaf;

            toolStripMenuItem_Inherit.Checked = (captionLabel.ValueInheritanceStatus == ValueInheritanceStatusEnum.ValueFromParent);
            toolStripMenuItem_Local.Checked = (captionLabel.ValueInheritanceStatus == ValueInheritanceStatusEnum.ValueFromMySelf);
            toolStripMenuItem_LocalEnforce.Checked = (captionLabel.ValueInheritanceStatus == ValueInheritanceStatusEnum.ValueFromMySelfEnforceOnChildren);

            contextMenuStripValueHierarchicalStatus.Show(captionLabel, 0, 0);
        }

        private void toolStripMenuItem_Inherit_Click(object sender, EventArgs e)
        {
            ModifyInheritanceStatus(captionForPopUpMenu.AttributeTarget, ValueInheritanceStatusEnum.ValueFromParent);
        }

        private void toolStripMenuItem_Local_Click(object sender, EventArgs e)
        {
            ModifyInheritanceStatus(captionForPopUpMenu.AttributeTarget, ValueInheritanceStatusEnum.ValueFromMySelf);
        }

        private void toolStripMenuItem_LocalEnforce_Click(object sender, EventArgs e)
        {
            ModifyInheritanceStatus(captionForPopUpMenu.AttributeTarget, ValueInheritanceStatusEnum.ValueFromMySelfEnforceOnChildren);
        }

        /// <summary>
        /// Apply is enabled whenever the status actually changes. Switching to ValueFromParent
        /// requires a parent value, which is reloaded into the control. Any other status, including
        /// ValueFromParentForced, throws. The caption icon is refreshed at the end.
        /// </summary>
        private void ModifyInheritanceStatus(ConfigDialogAttribute attribute, ValueInheritanceStatusEnum inheritanceStatus)
        {
            if (inheritanceStatus != attribute.ValueInheritanceStatus)
            {
                cmdApply.Enabled = true;
            }
            switch (inheritanceStatus)
            {
                case ValueInheritanceStatusEnum.ValueFromMySelf:
                    attribute.ValueInheritanceStatus = inheritanceStatus;
                    break;
                case ValueInheritanceStatusEnum.ValueFromMySelfEnforceOnChildren:
                    attribute.ValueInheritanceStatus = inheritanceStatus;
                    break;
                case ValueInheritanceStatusEnum.ValueFromParent:
                    if (!attribute.HasParentOnConfiguration(this.CurrentConfiguration))
                    {
                        throw new Exception("ModifyInheritanceStatus: invalid inheritanceStatus " + inheritanceStatus.ToString() + " attribute does not have a parent");
                    }
                    // The flag stays set only around the parent read, so edits the user makes
                    // afterwards still switch the status to local.
                    bDontChangeInheritanceStatusOnChange = true;
                    attribute.ValueInheritanceStatus = inheritanceStatus;
                    attribute.ReadParentValueFrom(this.CurrentConfiguration, attribute.Key);
                    bDontChangeInheritanceStatusOnChange = false;
                    break;
                default:
                    throw new Exception("ModifyInheritanceStatus: invalid inheritanceStatus " + inheritanceStatus.ToString());
            }
            
            dicCaptions[attribute].UpdateValueInheritanceStatus();

        }

        /// <summary>
        /// Ignored while values load. Otherwise it enables Apply and recomputes the section's
        /// enabled controls, since sibling rules may depend on the new value. It clears this
        /// attribute's error marks. An inherited value edited by the user becomes a local one.
        /// Finally the section's error flag is cleared and its info text refreshed.
        /// </summary>
        private void attributeControl_Change(object sender, EventArgs e)
        {
            if (bInitializing)
            {
                return;
            }
            cmdApply.Enabled = true;
            if (dicControls.ContainsKey((ConfigDialogControl)sender))
            {
                IConfigDialogItem changedConfigurationItem = dicControls[(ConfigDialogControl)sender];

                // SectionForAttribute returns null for an attribute outside every registered
                // section; this path is reached only for registered attributes.
                EnableOrDisableControlsOnSection(SectionForAttribute((ConfigDialogAttribute)changedConfigurationItem));

                if (dicCaptions.ContainsKey(changedConfigurationItem))
                {
                    SectionAttributeCaption caption = dicCaptions[changedConfigurationItem];
                    
                    ConfigDialogAttribute changingAttribute = (ConfigDialogAttribute)changedConfigurationItem;
                    caption.Error = false;
                    changingAttribute.Control.Error = false;

                    // A reload triggered by ModifyInheritanceStatus also raises Change; the flag
                    // stops that reload from undoing the switch to ValueFromParent.
                    if (!bDontChangeInheritanceStatusOnChange 
                        && changingAttribute.ValueInheritanceStatus == ValueInheritanceStatusEnum.ValueFromParent)
                    {
                        ModifyInheritanceStatus(changingAttribute, ValueInheritanceStatusEnum.ValueFromMySelf);
                    }
                }
            }

            if (configDialogSectionSelected != null)
            {
                configDialogSectionSelected.Error = false;
            }

            UpdateSelectedSectionInfo();                    
        }

        /// <summary>
        /// An attribute counts as disabled by the caller when its own key or its section's key is
        /// in KeysToDisable.
        /// </summary>
        private bool IsDisabledByUser(ConfigDialogSection parent, ConfigDialogAttribute attribute)
        {
            return (KeysToDisable.Contains(attribute.Key) || KeysToDisable.Contains(parent.Key));
        }
        private bool IsDisabledByUser(ConfigDialogSection section)
        {
            return KeysToDisable.Contains(section.Key);
        }

        /// <summary>
        /// If the whole section is listed, every control is disabled and grayed. Otherwise the
        /// disable list is KeysToDisable plus every sibling named by any attribute's
        /// SibilingsShouldDisable, turned into full keys with settings.MakeKey. For example, if
        /// attribute A names "Port" and MakeKey gives B's key, B is disabled. A control forced from
        /// the parent also stays disabled, but only the disable list grays its caption.
        /// </summary>
        private void EnableOrDisableControlsOnSection(ConfigDialogSection sectionToEnableOrDisableControls)
        {
            if (!IsDisabledByUser(sectionToEnableOrDisableControls))
            {
                List<string> listAllDisabledKeysForCurrentSection = new List<string>();
                listAllDisabledKeysForCurrentSection.AddRange(this.KeysToDisable);
                // The sibling lists are read again on every call, so each change picks up whatever
                // they currently return.
                foreach (ConfigDialogAttribute attribute in sectionToEnableOrDisableControls.Children)
                {
                    foreach (string strSibilingKey in attribute.SibilingsShouldDisable)
                    {
                        listAllDisabledKeysForCurrentSection.Add(settings.MakeKey(strSibilingKey, sectionToEnableOrDisableControls));
                    }
                }
                bool isEnabled;
                foreach (ConfigDialogAttribute attribute in sectionToEnableOrDisableControls.Children)
                {
                    isEnabled = !listAllDisabledKeysForCurrentSection.Contains(attribute.Key);
                    attribute.Control.Enabled = isEnabled && attribute.ValueInheritanceStatus != ValueInheritanceStatusEnum.ValueFromParentForced;
                    dicCaptions[attribute].Disabled = !isEnabled;
                }

            }
            else
            {
                // display disabled entries grayed out and disable controls
                foreach (ConfigDialogAttribute attribute in sectionToEnableOrDisableControls.Children)
                {
                    attribute.Control.Enabled = false;
                    dicCaptions[attribute].Disabled = true;
                }
            }

        }

        /// <summary>
        /// Linear search over all sections; returns null when no section contains the attribute.
        /// </summary>
        private ConfigDialogSection SectionForAttribute(ConfigDialogAttribute attribute)
        {
            foreach (ConfigDialogSection section in this.Sections)
            {
                if (section.Children.Contains(attribute))
                {
                    return section;
                }
            }
            return null;
        }

        private TreeNode TreeNodeForConfiguration(ConfigDialogSection configDialogSection)
        {
            return TreeNodeForConfiguration(configDialogSection, this.treeViewConfiguration.Nodes);
        }
        /// <summary>
        /// Depth-first search that compares Tag by reference; returns null when the section has no
        /// node in the current tree, as happens after a search filters it out.
        /// </summary>
        private TreeNode TreeNodeForConfiguration(ConfigDialogSection configDialogSection, TreeNodeCollection nodes)
        {
            foreach (TreeNode itemNode in nodes)
            {
                if (itemNode.Tag == configDialogSection)
                {
                    return itemNode;
                }
                else
                {
                    TreeNode newNode = TreeNodeForConfiguration(configDialogSection, itemNode.Nodes);
                    if (newNode != null)
                    {
                        return newNode;
                    }
                }
            }
            return null;
        }
        #endregion

        #region Exchange Data between Configuration and Controls values
        private void ConfigurationToDialogDataExchange()
        {
         
        }
        #endregion

        #region Section information panel
        /// <summary>
        /// Does nothing while no section is shown.
        /// </summary>
        private void UpdateSelectedSectionInfo()
        {
            if (configDialogSectionSelected != null)
            {
                ShowSectionInfo(configDialogSectionSelected);
            }
        }
        /// <summary>
        /// A section without an error shows its description, or a default prompt when the
        /// description is empty, in labelNoSettings' color. A section with an error shows its error
        /// message in red.
        /// </summary>
        private void ShowSectionInfo(ConfigDialogSection section)
        {
            if (!section.Error)
            {
                labelSectionInfo.ForeColor = labelNoSettings.ForeColor;
                labelSectionInfo.Text = (section.Locale.Description != string.Empty) ? section.Locale.Description : Selledor.Baseline.Configuration.Properties.Resources.configDialog_useThePanelBelowToConfigureThisSection;
            }
            else
            {
                labelSectionInfo.ForeColor = Color.Red;
                labelSectionInfo.Text = section.ErrorLocalizedMessage;
            }
        }

        #endregion

        /// <summary>
        /// Does nothing when the section is already shown, so callers set
        /// configDialogSectionSelected to null first to force a reload. The previous panel is
        /// hidden and enabled states recomputed. A panel with controls is shown, plus the reset
        /// button if at least one attribute is not disabled by the caller. An empty panel shows the
        /// no-settings label instead.
        /// </summary>
        private void ShowConfigurationPanelForSection(ConfigDialogSection section, bool bSelectTreeNode)
        {
            if (this.configDialogSectionSelected == section)
            {
                return;
            }
            if (configDialogSectionSelected != null)
            {
                configDialogSectionSelected.Control.Visible = false;
            }

            this.SuspendLayout();
            configDialogSectionSelected = section;
            EnableOrDisableControlsOnSection(configDialogSectionSelected);            
            
            
            if (configDialogSectionSelected.Control.Controls.Count > 0)
            {
                configDialogSectionSelected.Control.Visible = true;
                labelNoSettings.Visible = false;
                cmdResetSection.Visible = false;
                foreach (ConfigDialogAttribute attribute in configDialogSectionSelected.Children)
                {
                    if (!IsDisabledByUser(configDialogSectionSelected, attribute))
                    {
                        cmdResetSection.Visible = true;
                        break;
                    }
                }
            }
            else
            {
                configDialogSectionSelected.Control.Visible = false;
                labelNoSettings.Visible = true;
                cmdResetSection.Visible = false;
                labelNoSettings.BringToFront();
            }
            labelSectionCaption.Text = configDialogSectionSelected.Locale.Title;
            ShowSectionInfo(configDialogSectionSelected);
            
            // Passing true keeps the tree in step when the section was chosen by code, for example
            // by error handling or a search, rather than by a click.
            if (bSelectTreeNode)
            {
                // to avoid infinite recursion we remove this event from the control                
                treeViewConfiguration.BeforeSelect -= new TreeViewCancelEventHandler(treeViewConfiguration_BeforeSelect);
                treeViewConfiguration.SelectedNode = TreeNodeForConfiguration(configDialogSectionSelected);
                treeViewConfiguration.BeforeSelect += new TreeViewCancelEventHandler(treeViewConfiguration_BeforeSelect);
            }
            
            
            // The new panel has its own size, so the reset button is repositioned for it.
            panelConfiguration_SizeChanged(this, EventArgs.Empty);
            this.ResumeLayout(true);
        }

        /// <summary>
        /// The reset button sits 10 pixels inside the panel's bottom-right corner, or below and
        /// right-aligned with the section table if that reaches further. For example, a 400x300
        /// panel, an 80x25 button and a table ending at Right 350 and Bottom 200 give Left =
        /// max(260, 310) = 310 and Top = max(205, 265) = 265.
        /// </summary>
        private void panelConfiguration_SizeChanged(object sender, EventArgs e)
        {
            if (bInitializing)
            {
                return;
            }
            if (configDialogSectionSelected != null)
            {
                cmdResetSection.Left = Math.Max(configDialogSectionSelected.Control.Control.Right - cmdResetSection.Width - 10, panelConfiguration.ClientRectangle.Width - cmdResetSection.Width - 10);
                cmdResetSection.Top = Math.Max(configDialogSectionSelected.Control.Control.Bottom + 5, panelConfiguration.ClientRectangle.Height - cmdResetSection.Height - 10);
            }
        }

        /// <summary>
        /// Callers check that a section is selected first. The section's own Hide result decides;
        /// an apply exception is reported and counts as a refusal, so the user stays on the
        /// section.
        /// </summary>
        private bool HideCurrentPanel()
        {
            try
            {
                return configDialogSectionSelected.Hide();                
            }
            catch (ConfigDialogSectionApplyException ex)
            {
                ShowMessageForException(this.configDialogSectionSelected, ex);
                return false;
            }
        }

        /// <summary>
        /// After confirmation, every attribute of the shown section is reloaded from the
        /// configuration, both value and inheritance status. Enabled states are recomputed whether
        /// or not the user confirmed.
        /// </summary>
        private void cmdResetSection_Click(object sender, EventArgs e)
        {
            if (configDialogSectionSelected == null)
            {
                return;
            }
            if (MessageBox.Show(Selledor.Baseline.Configuration.Properties.Resources.configDialog_resetAllItemsToTheirInitialValues, this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                foreach (ConfigDialogAttribute attribute in configDialogSectionSelected.Children)
                {
                    InitializeValueFor(attribute, this.CurrentConfiguration);
                }
            }
            EnableOrDisableControlsOnSection(configDialogSectionSelected);
        }

        /// <summary>
        /// On success the written values are committed, Apply is disabled until the next change,
        /// and the dialog stays open.
        /// </summary>
        private void cmdApply_Click(object sender, EventArgs e)
        {
            if (this.ApplyConfiguration())
            {
                cmdApply.Enabled = false;
                bConfigurationChanged = true;
            }
        }

        /// <summary>
        /// Closes with OK only after a successful commit; on failure the errors are shown and the
        /// dialog stays open.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (OkConfiguration())
            {
                this.DialogResult = DialogResult.OK;
                bConfigurationChanged = true;
                this.Close();
            }
        }

        /// <summary>
        /// Returns false after the errors have been shown to the user.
        /// </summary>
        private bool OkConfiguration()
        {
            try
            {
                DialogToConfigurationDataExchange();
            }
            catch (ConfigDialogDataExchangeException ex)
            {
                ShowMessageForException(ex);
                return false;
            }
            return true;
        }
        #region Apply configuration from controls to configuration
        private bool ApplyConfiguration()
        {
            try
            {
                DialogToConfigurationDataExchange();
            }
            catch (ConfigDialogDataExchangeException ex)
            {
                ShowMessageForException(ex);
                return false;
            }
            return true;

        }
        /// <summary>
        /// Each section applies into a new transaction, even after an earlier one failed, so all
        /// errors are gathered in one pass. Attributes forced from their parent are marked
        /// read-only in the transaction. Any failure throws before the commit, leaving
        /// CurrentConfiguration untouched. Otherwise the transaction is committed into it.
        /// </summary>
        private void DialogToConfigurationDataExchange()
        {
            // lock any error in a section until not solved
            Dictionary<ConfigDialogSection, ConfigDialogSectionApplyException> dicSectionsExceptions = new Dictionary<ConfigDialogSection, ConfigDialogSectionApplyException>();

            // using a transaction allow us to lock non applied attributes and also avoid changing the real configuration until we have checked everything
            TransactionConfiguration transactionConfiguration = new TransactionConfiguration();
            transactionConfiguration.BeginTransaction();
            // request each section of each attribute to apply its value
            // this is done in two phases: firstly Apply to the transaction and then in Commit if everything was applied ok
            foreach (ConfigDialogSection section in Sections)
            {
                // apply section
                try
                {
                    section.ApplyTo(transactionConfiguration, section.Key, true);
                }
                catch (ConfigDialogSectionApplyException ex)
                {
                    // Catching per section lets the remaining sections still apply and report
                    // their own errors.
                    dicSectionsExceptions[section] = ex;
                } 
                foreach (ConfigDialogAttribute attribute in section.Children)
                {
                    if (attribute.ValueInheritanceStatus == ValueInheritanceStatusEnum.ValueFromParentForced)
                    {
                        transactionConfiguration.SetReadOnly(attribute.Key, true);
                    }
                }
            }
            if (dicSectionsExceptions.Count > 0)
            {
                throw new ConfigDialogDataExchangeException(dicSectionsExceptions);
            }
            transactionConfiguration.CommitTransactionTo(CurrentConfiguration);
        }

        #endregion
        #region Error processing

        /// <summary>
        /// Wraps a single section failure, for example one raised while hiding a panel, so the
        /// common reporting path can handle it.
        /// </summary>
        private void ShowMessageForException(ConfigDialogSection section, ConfigDialogSectionApplyException ex)
        {
            Dictionary<ConfigDialogSection, ConfigDialogSectionApplyException> dicSectionsExceptions = new Dictionary<ConfigDialogSection, ConfigDialogSectionApplyException>();
            dicSectionsExceptions[section] = ex;
            ShowMessageForException(new ConfigDialogDataExchangeException(dicSectionsExceptions));
        }

        /// <summary>
        /// All error marks are cleared first, so only the current failures stay marked. One failing
        /// section is shown with either its validator message or its failing attributes marked, and
        /// the first of those attributes focused. With several failing sections, the first is
        /// shown, every failure is marked, and the message lists the section titles.
        /// </summary>
        private void ShowMessageForException(ConfigDialogDataExchangeException exception)
        {
            this.SuspendLayout();
            foreach (ConfigDialogSection section in Sections)
            {
                section.Error = false;

                foreach (ConfigDialogAttribute attribute in section.Children)
                {
                    attribute.Control.Error = false;
                    dicCaptions[attribute].Error = false;
                }
            }


            ConfigDialogMessageBoxEnum errorFlags = ConfigDialogMessageBoxEnum.None; 
            string[] exceptionsMessagesForFlags = null;            

            if (exception.SectionExceptions.Count == 1)
            {  // there was only one section with problems

                // get its only item
                foreach (KeyValuePair<ConfigDialogSection, ConfigDialogSectionApplyException> item in exception.SectionExceptions)
                {
                    // get the section and the exception found
                    ConfigDialogSectionApplyException ownerException = item.Value;
                    ConfigDialogSection sectionException = item.Key;
                    ShowConfigurationPanelForSection(sectionException, true);

                    if (ownerException.IsValidatorException)
                    {   // a section that has a section validator
                        item.Key.SetError(item.Value.ValidatorException.LocalizedMessage);
                        errorFlags = ConfigDialogMessageBoxEnum.SingleSectionValidationError;
                        exceptionsMessagesForFlags = new string[] { sectionException.Locale.Title, ownerException.ValidatorException.LocalizedMessage };
                    }
                    else
                    {

                        // there are several attributes with errors and we have to display a list of them
                        ConfigDialogAttribute firstAttributeFound = null;
                        string strAttributesMessage = String.Empty;
                        // Each failing attribute gets a red control, and its caption shows the
                        // message in the error balloon tooltip.
                        foreach (KeyValuePair<ConfigDialogAttribute, ConfigDialogApplyException> itemChildException in ownerException.ChildrenExceptions)
                        {                            
                            itemChildException.Key.Control.Error = true;
                            dicCaptions[itemChildException.Key].SetError(((ConfigDialogAttributeApplyException)itemChildException.Value).LocalizedMessage, toolTipError);
                            // Entries are built as "\n - Title,"; the trailing comma is removed
                            // below, so Host and Port become "\n - Host,\n - Port".
                            strAttributesMessage += "\n - " + itemChildException.Key.Locale.Title + ",";
                            if (firstAttributeFound == null)
                            {
                                firstAttributeFound = itemChildException.Key;
                            }
                        }
                        // Puts the user on the first failing attribute.
                        firstAttributeFound.Control.Control.Focus();
                        if (ownerException.ChildrenExceptions.Count == 1)
                        {  // only one attribute has problems
                            errorFlags = ConfigDialogMessageBoxEnum.SingleAttributeError;
                            // The two strings fill the attribute name and error placeholders of
                            // the formatted message.
                            exceptionsMessagesForFlags = new string[] { firstAttributeFound.Locale.Title, ((ConfigDialogAttributeApplyException)ownerException.ChildrenExceptions[firstAttributeFound]).LocalizedMessage };

                        }
                        else
                        {
                            errorFlags = ConfigDialogMessageBoxEnum.MultipleAttributeInSectionError;
                            exceptionsMessagesForFlags = new string[] { strAttributesMessage.Remove(strAttributesMessage.Length - 1) };
                        }

                    }

                }
            }
            else
            {
                // we have more than one section with errors, so we have to show a list in the Messagebox
                bool bFirstSectionFound = true;
                // Only the first failing section gets its panel shown; the others are just marked,
                // so their marks appear when the user opens them.
                errorFlags = ConfigDialogMessageBoxEnum.MultipleSectionError; 
                string strSectionsMessage = String.Empty;
                foreach (KeyValuePair<ConfigDialogSection, ConfigDialogSectionApplyException> item in exception.SectionExceptions)
                {
                    // we will need to see if there are more than one section with problems
                    ConfigDialogSectionApplyException sectionException = item.Value;
                    ConfigDialogSection sectionOwner = item.Key;
                    if (bFirstSectionFound)
                    {
                        // set focus on the first one found
                        ShowConfigurationPanelForSection(sectionOwner, true);
                        bFirstSectionFound = false;
                    }

                    if (sectionException.IsValidatorException)
                    {
                        item.Key.SetError(item.Value.ValidatorException.LocalizedMessage);
                    }
                    else
                    {
                        foreach (KeyValuePair<ConfigDialogAttribute, ConfigDialogApplyException> attributeException in sectionException.ChildrenExceptions)
                        {
                            attributeException.Key.Control.Error = true;
                            dicCaptions[attributeException.Key].SetError(((ConfigDialogAttributeApplyException)attributeException.Value).LocalizedMessage, toolTipError);
                        }
                    }
                    strSectionsMessage += "\n - " + sectionOwner.Locale.Title + ",";
                }
                // Drops the trailing comma from the last entry.
                exceptionsMessagesForFlags = new string[] { strSectionsMessage.Remove(strSectionsMessage.Length - 1) };
            }

            // SetError changes the shown section's error text, so the info label is refreshed
            // before layout resumes.
            UpdateSelectedSectionInfo();
            this.ResumeLayout(true);
            ShowMessageBox(errorFlags, exceptionsMessagesForFlags);
        }

        /// <summary>
        /// Formats the matching resource text with the given strings and shows it with a Hand icon;
        /// None shows nothing and returns Cancel.
        /// </summary>
        private DialogResult ShowMessageBox(ConfigDialogMessageBoxEnum message, String[] strParams)
        {
            string strCaption = Selledor.Baseline.Configuration.Properties.Resources.nameBaselineConfiguration;
            switch (message)
            {
                case ConfigDialogMessageBoxEnum.SingleAttributeError:
                    return MessageBox.Show(String.Format(Selledor.Baseline.Configuration.Properties.Resources.configDialog_thereWasAnErrorWithAttributeNameError, strParams),
                        strCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                case ConfigDialogMessageBoxEnum.MultipleAttributeInSectionError:
                    return MessageBox.Show(String.Format(Selledor.Baseline.Configuration.Properties.Resources.configDialog_thereWereErrorsInTheFollowingAttributes, strParams),
                        strCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                case ConfigDialogMessageBoxEnum.SingleSectionValidationError:
                    return MessageBox.Show(String.Format(Selledor.Baseline.Configuration.Properties.Resources.configDialog_thereWasAnErrorInSection, strParams),
                        strCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                case ConfigDialogMessageBoxEnum.MultipleSectionError:
                    return MessageBox.Show(String.Format(Selledor.Baseline.Configuration.Properties.Resources.configDialog_thereWereErrorsInTheFollowingSections, strParams),
                        strCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);                    
                default:
                    break; 
            }
            return DialogResult.Cancel;
        }
        #endregion

        #region Search box

        /// <summary>
        /// Set while the previous search text is restored, so that change does not run another
        /// search.
        /// </summary>
        private bool bIgnoreSearchBoxEvents = false;

        // here store the previous string in search box in case we need to cancel the search
        private string strPreviousSearch = String.Empty;

        /// <summary>
        /// A search runs once the text has at least two non-space characters, so "p" restores the
        /// full tree and "po" filters it. The text is remembered only after a search that ran or
        /// after a clear, so a refused search can restore it.
        /// </summary>
        private void txtSearchBox_TextChanged(object sender, EventArgs e)
        {
            if (bIgnoreSearchBoxEvents)
            {
                return;
            }
            if (txtSearchBox.Text.Trim().Length >= 2)
            {
                if (Search())
                {
                    this.strPreviousSearch = txtSearchBox.Text;
                }
            }
            else
            {
                ClearSearch();
                this.strPreviousSearch = txtSearchBox.Text;
            }
        }
        /// <summary>
        /// Setting the text to empty already rebuilds the tree through TextChanged when the box
        /// held text; the explicit call also rebuilds it when the box was already empty and no
        /// event fires.
        /// </summary>
        private void cmdClearSearch_Click(object sender, EventArgs e)
        {
            txtSearchBox.Text = string.Empty;
            ClearSearch();
        }

        /// <summary>
        /// Rebuilds the whole tree in registration order with its hierarchy, in normal colors, and
        /// clears every caption's search highlight. It then reselects the previous section, or the
        /// first root. Selection goes through BeforeSelect, which reloads that section's panel
        /// because the current section was set to null.
        /// </summary>
        private void ClearSearch()
        {
            ConfigDialogSection previousSection = this.configDialogSectionSelected;
            // to ensure that select event will not prevent us from removing all nodes
            configDialogSectionSelected = null;
            treeViewConfiguration.Nodes.Clear();
            foreach (ConfigDialogSection section in configDialogSections)
            {
                AddTreeNodeFor(section).ForeColor = SystemColors.ControlText;
                foreach (ConfigDialogAttribute attribute in section.Children)
                {
                    this.dicCaptions[attribute].SearchHit = false;
                }
            }
            // Assumes at least one section is registered; an empty tree makes this indexer throw.
            treeViewConfiguration.Nodes[0].Expand();
            treeViewConfiguration.SelectedNode = previousSection != null ? TreeNodeForConfiguration(previousSection) : treeViewConfiguration.Nodes[0];
        }

        /// <summary>
        /// Computes the hits, which also marks matching captions. If the shown section is not among
        /// them it must hide first; on refusal the box gets its previous text back and false is
        /// returned. The tree is rebuilt with the hits and their ancestors. The shown section is
        /// kept if it is a hit; otherwise the first root's section is shown, which may be an
        /// ancestor of a hit.
        /// </summary>
        private bool Search()
        {
            IList<ConfigDialogSection> hits = SectionsHitForSearch(txtSearchBox.Text);

            //before searching, we MUST attempt to change the focus out of the current container
            if (!hits.Contains(this.configDialogSectionSelected))
            {
                if (this.configDialogSectionSelected != null)
                {
                    if (!HideCurrentPanel())
                    {
                        bIgnoreSearchBoxEvents = true;
                        txtSearchBox.Text = strPreviousSearch;
                        bIgnoreSearchBoxEvents = false;
                        return false;
                    }
                }
            }
            
            this.SuspendLayout();
            treeViewConfiguration.Nodes.Clear();
            if (hits.Count > 0)
            {
                treeViewConfiguration.BeginUpdate();
                // add tree view nodes for those sections that are not in the tree and keep the others
                foreach (ConfigDialogSection section in hits)
                {
                    TreeNode addedNode = AddTreeNodeFor(section);
                    // Ancestors added for hierarchy keep the regular font; a hit that was already
                    // added as an ancestor is found and recolored here.
                    addedNode.ForeColor = Color.Blue;
                    addedNode.NodeFont = fontTreeNodeHit;
                }

                if (hits.Contains(this.configDialogSectionSelected))
                {
                    ConfigDialogSection previousSection = this.configDialogSectionSelected;
                    this.configDialogSectionSelected = null; // to ensure reloading panel
                    ShowConfigurationPanelForSection(previousSection, true);
                    TreeNodeForConfiguration(previousSection).EnsureVisible();
                }
                else
                {
                    // The first root can be an ancestor added only to hold a hit, so its section
                    // may itself not match.
                    ShowConfigurationPanelForSection((ConfigDialogSection)treeViewConfiguration.Nodes[0].Tag, true);
                }

                treeViewConfiguration.Nodes[0].Expand();
                treeViewConfiguration.EndUpdate();
            }
            else
            {
                // Clearing the selection lets the placeholder node, which has no Tag, be selected
                // without hiding or showing any panel.
                this.configDialogSectionSelected = null;
                treeViewConfiguration.Nodes.Add(Selledor.Baseline.Configuration.Properties.Resources.configDialog_noHits);
                labelSectionCaption.Text = Selledor.Baseline.Configuration.Properties.Resources.configDialog_noConfigurationSettingsMatchesTheSearchFilter;
                labelSectionInfo.ForeColor = Color.Red;
                labelSectionInfo.Text = Selledor.Baseline.Configuration.Properties.Resources.configDialog_tryANewSearch;
                cmdResetSection.Visible = false;
            }
            this.ResumeLayout(true);
            return true;
        }

        /// <summary>
        /// Add if necessary this section to the tree view (to keep hierarchy if needed) and return the created or already present node
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        private TreeNode AddTreeNodeFor(ConfigDialogSection section)
        {
            TreeNode existingNode = TreeNodeForConfiguration(section);
            if (existingNode != null)
            {
                return existingNode;
            }

            // if we reach this point, there's no such section in tree view, so
            TreeNode parentNode = null;

            // search in the parent and add it (recursively)
            if (dicParent[section] != null)
            {
                // Recursion adds missing ancestors first, so each section lands under its parent;
                // a section never registered throws here because it has no entry in dicParent.
                parentNode = AddTreeNodeFor(dicParent[section]);
            }
            TreeNodeCollection treeViewNodes = parentNode != null ? parentNode.Nodes : treeViewConfiguration.Nodes;

            TreeNode nodeChild = treeViewNodes.Add(section.Locale.Title);
            nodeChild.Tag = section;
            nodeChild.SelectedImageIndex = ImageIndexFor(section.Icon);
            nodeChild.ImageIndex = ImageIndexFor(section.Icon);
            nodeChild.NodeFont = fontTreeNode;
            return nodeChild;
        }

        /// <summary>
        /// Return sections that have attributes matching the search string
        /// </summary>
        /// <param name="strSearch"></param>
        /// <returns></returns>
        private IList<ConfigDialogSection> SectionsHitForSearch(string strSearch)
        {
            // A section is a hit when its own title or description matches, or when any of its
            // attributes matches. Each attribute's SearchHit flag is set or cleared as a side
            // effect. Hits keep registration order, and each section appears once.
            List<ConfigDialogSection> listHits = new List<ConfigDialogSection>();
            foreach (ConfigDialogSection section in configDialogSections)
            {
                if (SearchFilterMatches(section.Locale.Title, strSearch)
                    || SearchFilterMatches(section.Locale.Description, strSearch))
                {
                    listHits.Add(section);
                }

                foreach (ConfigDialogAttribute attribute in section.Children)
                {
                    if (SearchFilterMatches(attribute.Locale.Title, strSearch)
                        || SearchFilterMatches(attribute.Locale.Description, strSearch))
                    {
                        if (!listHits.Contains(section))
                        {
                            listHits.Add(section);
                        }
                        this.dicCaptions[attribute].SearchHit = true;
                    }
                    else
                    {
                        this.dicCaptions[attribute].SearchHit = false;
                    }
                }
            }
            return listHits;
        }

        /// <summary>
        /// Case-insensitive substring test; only the filter is trimmed. For example, " port "
        /// matches "Server Port".
        /// </summary>
        private bool SearchFilterMatches(string strText, string strFilter)
        {
            return strText.ToUpper().Contains(strFilter.Trim().ToUpper());
        }
        #endregion

    }
}
