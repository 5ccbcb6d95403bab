/*
 * Hosts a LabeledPictureBox inside a ToolStrip. Image, Picture, Caption, Text and BorderStyle pass
 * straight through to the hosted control. The control's MouseUp is relayed as this item's own
 * MouseUp.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Selledor.Baseline.GUI.Common
{
	public partial class ToolStripLabeledPictureBox : ToolStripControlHost
	{
		/// <summary>
		/// Chains to the container constructor with null, so the item is not registered with any
		/// container.
		/// </summary>
		public ToolStripLabeledPictureBox() : this(null) 
		{
		}

		public ToolStripLabeledPictureBox(System.ComponentModel.IContainer container)
			: base(new LabeledPictureBox())
		{
			// Registering with a container makes the container dispose this item when the
			// container itself is disposed.
			if (container != null)
				container.Add(this);

			// InitializeComponent, in the designer half of this partial class, only creates the
			// components container that Dispose releases.
			InitializeComponent();
			
			// Auto-sizing of the hosted control is switched off once, after the base class has
			// taken ownership of it.
			this.LabeledPictureBox.AutoSize = false;
		}

		public LabeledPictureBox LabeledPictureBox {
			// The constructor always hosts a LabeledPictureBox, so this cast finds one.
			get { return this.Control as LabeledPictureBox; }
		}

		/// <summary>
		/// Picture and Image read and write the same property of the hosted control.
		/// </summary>
		public Image Picture
		{
			get { return LabeledPictureBox.Image; }
			set { LabeledPictureBox.Image = value; }
		}

		/// <summary>
		/// The image to display. 
		/// </summary>
		public override Image Image
		{
			get
			{
				return this.LabeledPictureBox.Image;
			}
			set
			{
				this.LabeledPictureBox.Image = value;
			}
		}

		public string Caption
		{
			get { return this.LabeledPictureBox.Caption; }
			set { this.LabeledPictureBox.Caption = value;}
		}

		public override string Text
		{
			get { return this.LabeledPictureBox.Text; }
			set { this.LabeledPictureBox.Text = value; }
		}

		public BorderStyle BorderStyle
		{
			get { return this.LabeledPictureBox.BorderStyle; }
			set { this.LabeledPictureBox.BorderStyle = value; }
		}

		/// <summary>
		/// ToolStripControlHost calls this to hook the hosted control's events; MouseUp is added on
		/// top of the base subscriptions.
		/// </summary>
		protected override void OnSubscribeControlEvents(Control control)
		{
			base.OnSubscribeControlEvents(control);
			LabeledPictureBox p = control as LabeledPictureBox;
			p.MouseUp += new MouseEventHandler(labeledPictureBox_MouseUp);
		}

		protected override void OnUnsubscribeControlEvents(Control control)
		{
			base.OnUnsubscribeControlEvents(control);
			LabeledPictureBox p = control as LabeledPictureBox;
			// A new delegate for the same method and target compares equal, so this removes the
			// handler added on subscribe.
			p.MouseUp -= new MouseEventHandler(labeledPictureBox_MouseUp);
		}

		private void labeledPictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			// Raises the item's MouseUp with the control's own event args, so the coordinates are
			// relative to the hosted control.
			OnMouseUp(e);
		}
	}
}
