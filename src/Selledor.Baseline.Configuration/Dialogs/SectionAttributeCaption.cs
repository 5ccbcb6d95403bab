/*
 * A WinForms user control that lays out one configuration attribute as a single row: an
 * inheritance-status icon, an optional error icon, a caption label and a panel hosting the
 * attribute's own control. The constructor builds the designer controls, then sets the initial
 * status icon and layout; AttachOwnControl later moves the attribute's control into the panel. The
 * Disabled, SearchHit and Error setters do nothing when the value is unchanged; otherwise they
 * recolor the caption and call ArrangeIcons, which recomputes every left position and the
 * control's Width from zero. Clicks on the status icon are raised as InheritanceStatusClick only
 * while the control is not disabled.
 */
using System;
using System.Windows.Forms;

namespace Selledor.Baseline.Configuration.Dialogs
{

	public class SectionAttributeCaption : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// In UpdateLabelCaptionForeColor, bError takes precedence over bSearchHit: red wins over
		/// blue.
		/// </summary>
		private bool bError, bSearchHit, bDisabled;
		private ImageList imageListInheritance;
		private ConfigDialogAttribute attributeTarget;
		// The main part of this user control: an atribute control
		private Control attachedControl;
		/// <summary>
		/// Running x-offset rebuilt by each ArrangeIcons call; afterwards it holds the caption
		/// label's left edge.
		/// </summary>
		private int iIconWidth;
		#region Public interface
		public SectionAttributeCaption( ImageList imageListInheritance, TitlePositionEnum titlePosition, ConfigDialogAttribute attributeTarget)
		{
			this.attributeTarget = attributeTarget;
			// attributeTarget must be assigned first, because Initialize calls
			// UpdateValueInheritanceStatus, which reads AttributeTarget.ValueInheritanceStatus.
			Initialize( imageListInheritance, titlePosition);
		}

		void Initialize( ImageList imageListInheritance, TitlePositionEnum titlePosition)
		{
			this.imageListInheritance = imageListInheritance;			InitializeComponent();
			switch( titlePosition)
			{
				// With the label hidden and zero-width, ArrangeIcons puts the panel right after
				// the icons, the Text setter ignores new text, and the empty text makes
				// UpdateLabelCaptionForeColor color the attached control instead.
				case TitlePositionEnum.None:
					// Caption is turned of (e.g. when it is already in the device dialog)
					labelCaption.Visible = false;
					labelCaption.AutoSize = false;
					labelCaption.Text = string.Empty;
					labelCaption.Width = 0;
					break;
				case TitlePositionEnum.Left:
					break;
			}
			// Initialize all indicators
			UpdateValueInheritanceStatus();
			ArrangeIcons();
		}
		// Associated config dialog attribute
		public ConfigDialogAttribute AttributeTarget
		{
			get
			{
				return attributeTarget;
			}
		}

		// Disabled status property
		public bool Disabled
		{
			get
			{
				return bDisabled;
			}
			set
			{
				if( value == bDisabled)
					return;
				bDisabled = value;
				// Disabled feeds both the caption color and the status image index and label
				// enabling, so both updates are needed.
				UpdateLabelCaptionForeColor();				UpdateValueInheritanceStatus();
				ArrangeIcons();
			}
		}

		//SearchHit status property
		public bool SearchHit
		{
			get
			{
				return bSearchHit;
			}
			set
			{
				if( value == SearchHit)
					return;
				bSearchHit = value;
				UpdateLabelCaptionForeColor();
				ArrangeIcons();
			}
		}

		// Error status property
		// Error flag control
		public bool Error
		{
			get
			{
				return bError;
			}
			set
			{
				if( value == Error)
					return;
				bError =  value;
				UpdateLabelCaptionForeColor();
				ArrangeIcons();
			}
		}
		public void SetError( string strErrorMsg, ToolTip toolTip)
		{
			Error = true;
			toolTip.SetToolTip( pictureBoxError, strErrorMsg);
		}
		// Update the value inheritance status
		public void UpdateValueInheritanceStatus()
		{
			// The caption is grayed when disabled or when the value is forced from the parent; the
			// hand cursor appears only when neither holds.
			labelCaption.Enabled = !Disabled && ( ValueInheritanceStatus != ValueInheritanceStatusEnum.ValueFromParentForced);
			pictureBoxInheritanceStatus.Cursor = ( ValueInheritanceStatus != ValueInheritanceStatusEnum.ValueFromParentForced) && !Disabled
				? Cursors.Hand
				: Cursors.Default;
			// Display status image
			if( imageListInheritance != null)
			{
				// Image list layout: indexes 0 to 3 per status, disabled variants at +4, so a
				// disabled ValueFromParent uses index 6 and the list needs eight images.
				switch( ValueInheritanceStatus)
				{
					case ValueInheritanceStatusEnum.ValueFromMySelf :
						pictureBoxInheritanceStatus.Image = imageListInheritance.Images[ Disabled ? 0 + 4 : 0 ];
						toolTipInheritanceStatus.SetToolTip( pictureBoxInheritanceStatus, Selledor.Baseline.Configuration.Properties.Resources.nameLocalValue);
						break;
					case ValueInheritanceStatusEnum.ValueFromMySelfEnforceOnChildren :
						pictureBoxInheritanceStatus.Image = imageListInheritance.Images[ Disabled ? 1 + 4 : 1 ];
						toolTipInheritanceStatus.SetToolTip( pictureBoxInheritanceStatus, Selledor.Baseline.Configuration.Properties.Resources.nameLocalValueEnforcedToChildren);
						break;
					case ValueInheritanceStatusEnum.ValueFromParent :
						pictureBoxInheritanceStatus.Image = imageListInheritance.Images[ Disabled ? 2 + 4 : 2 ];
						toolTipInheritanceStatus.SetToolTip( pictureBoxInheritanceStatus, Selledor.Baseline.Configuration.Properties.Resources.nameInheritValueFromParent);
						break;
					case ValueInheritanceStatusEnum.ValueFromParentForced :
						pictureBoxInheritanceStatus.Image = imageListInheritance.Images[ Disabled ? 3 + 4 : 3 ];
						toolTipInheritanceStatus.SetToolTip( pictureBoxInheritanceStatus, Selledor.Baseline.Configuration.Properties.Resources.nameForcedInheritedValueFromParent);
						break;
					default:
						throw new Exception( "Unknown ValueInheritanceStatusEnum value");
				}
			}
			else
				pictureBoxInheritanceStatus.Image = null;
			ArrangeIcons();
		}
		public ValueInheritanceStatusEnum ValueInheritanceStatus
		{
			get
			{
				return AttributeTarget.ValueInheritanceStatus;
			}
		}

		// Content property
		public override string Text
		{
			get
			{
				return labelCaption.Text;
			}
			set
			{
				if( labelCaption.Visible == false)
					return;
				labelCaption.Text = value;
				// Row height is the taller of label and icon, e.g. a 13 px label and 14 px icon
				// give 14.
				Height = Math.Max( labelCaption.Height, pictureBoxInheritanceStatus.Height);
				ArrangeIcons();
			}
		}

		int IconWidth
		{
			get
			{
				return iIconWidth;
			}
		}

		void UpdateLabelCaptionForeColor()
		{
			// Colors the label when it has text, otherwise the attribute's own control.
			Control targetControl = labelCaption.Text != string.Empty ? labelCaption : attributeTarget.Control.Control;
			if( Error)
			{
				targetControl.ForeColor = System.Drawing.Color.Red;
				return;
			}
			if( SearchHit)
			{
				targetControl.ForeColor = System.Drawing.Color.Blue;
				return;
			}
			targetControl.ForeColor = System.Drawing.SystemColors.ControlText;
		}

		/// <summary>
		/// Worked example with a 14 px status icon and spacing 3: status icon at 0; if Error, error
		/// icon at 17 and caption at 34, otherwise caption at 17; the panel starts 3 px right of
		/// the caption's right edge.
		/// </summary>
		void ArrangeIcons()
		{
			const int iSpacing	= 3;
			iIconWidth = 0;
			// Inheritance status icon
			pictureBoxInheritanceStatus.Visible = true;
			pictureBoxInheritanceStatus.Left = iIconWidth;
			iIconWidth += pictureBoxInheritanceStatus.Width + iSpacing;
			// Error icon
			if( Error)
			{
				pictureBoxError.Visible = true;
				pictureBoxError.Left = iIconWidth;
				iIconWidth += pictureBoxInheritanceStatus.Width + iSpacing;
			}
			else
				pictureBoxError.Visible = false;

			// Label title
			labelCaption.Left = IconWidth;
			// Own control
			if( attachedControl != null)
			{
				panelOwnControlContainer.Size = attachedControl.Size;
			}
			panelOwnControlContainer.Top = -2;
			panelOwnControlContainer.Left = labelCaption.Right + iSpacing;
			// Width ends 3 px past the panel's right edge, so the row grows or shrinks with
			// caption text and attached control size.
			Width = panelOwnControlContainer.Right + iSpacing;
		}

		#endregion

		#region Private Interface
		internal void AttachOwnControl()
		{
			if( attributeTarget != null)
			{
				// Adding the attribute's control to the panel's Controls moves it under this
				// caption; ArrangeIcons then resizes the panel and the row to fit it.
				attachedControl = attributeTarget.Control.Control;
				attachedControl.Visible = true;
				panelOwnControlContainer.Size = attachedControl.Size;
				panelOwnControlContainer.Controls.Add( attachedControl);
				ArrangeIcons();
			}
		}

		#region Generate event OnInheritanceStatusClick

		public event EventHandler InheritanceStatusClick;
		protected void OnInheritanceStatusClick( EventArgs e)
		{
			if( InheritanceStatusClick != null)
				InheritanceStatusClick( this, e);
		}
		#endregion

		void pictureBoxInheritanceStatus_Click(object sender, System.EventArgs e)
		{
			// A forced-from-parent status only changes the cursor; a click still raises the event
			// unless Disabled is set.
			if( !Disabled)
				OnInheritanceStatusClick( EventArgs.Empty);
		}
		#endregion

		#region Visual Studio Generated Code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionAttributeCaption));
			this.labelCaption = new System.Windows.Forms.Label();
			this.pictureBoxError = new System.Windows.Forms.PictureBox();
			this.pictureBoxInheritanceStatus = new System.Windows.Forms.PictureBox();
			this.panelOwnControlContainer = new System.Windows.Forms.Panel();
			this.toolTipInheritanceStatus = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxInheritanceStatus)).BeginInit();
			this.SuspendLayout();
			// 
			// labelCaption
			// 
			this.labelCaption.AutoSize = true;
			this.labelCaption.Location = new System.Drawing.Point(38, 2);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(35, 13);
			this.labelCaption.TabIndex = 0;
			this.labelCaption.Text = "label1";
			// 
			// pictureBoxError
			// 
			this.pictureBoxError.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxError.Image")));
			this.pictureBoxError.Location = new System.Drawing.Point(29, 3);
			this.pictureBoxError.Name = "pictureBoxError";
			this.pictureBoxError.Size = new System.Drawing.Size(10, 10);
			this.pictureBoxError.TabIndex = 4;
			this.pictureBoxError.TabStop = false;
			// 
			// pictureBoxInheritanceStatus
			// 
			this.pictureBoxInheritanceStatus.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBoxInheritanceStatus.Image = global::Selledor.Baseline.Configuration.Properties.Resources.bmpLock;
			this.pictureBoxInheritanceStatus.Location = new System.Drawing.Point(184, 2);
			this.pictureBoxInheritanceStatus.Name = "pictureBoxInheritanceStatus";
			this.pictureBoxInheritanceStatus.Size = new System.Drawing.Size(14, 14);
			this.pictureBoxInheritanceStatus.TabIndex = 5;
			this.pictureBoxInheritanceStatus.TabStop = false;
			this.toolTipInheritanceStatus.SetToolTip(this.pictureBoxInheritanceStatus, "Pepe");
			this.pictureBoxInheritanceStatus.Click += new System.EventHandler(this.pictureBoxInheritanceStatus_Click);
			// 
			// panelOwnControlContainer
			// 
			this.panelOwnControlContainer.AutoSize = true;
			this.panelOwnControlContainer.BackColor = System.Drawing.Color.Transparent;
			this.panelOwnControlContainer.Location = new System.Drawing.Point(247, 4);
			this.panelOwnControlContainer.Name = "panelOwnControlContainer";
			this.panelOwnControlContainer.Size = new System.Drawing.Size(0, 0);
			this.panelOwnControlContainer.TabIndex = 6;
			// 
			// SectionAttributeCaption
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.panelOwnControlContainer);
			this.Controls.Add(this.pictureBoxInheritanceStatus);
			this.Controls.Add(this.pictureBoxError);
			this.Controls.Add(this.labelCaption);
			this.Name = "SectionAttributeCaption";
			this.Size = new System.Drawing.Size(474, 20);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxInheritanceStatus)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label labelCaption;
		private System.Windows.Forms.PictureBox pictureBoxError;
		private System.Windows.Forms.PictureBox pictureBoxInheritanceStatus;
		private System.Windows.Forms.Panel panelOwnControlContainer;
		#endregion
		private System.Windows.Forms.ToolTip toolTipInheritanceStatus;
	}
}
