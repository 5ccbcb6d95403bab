using System.Windows.Forms;
using System.Drawing;

namespace Selledor.Baseline.GUI.Common
{
	/// <summary>
	/// Hosts a PictureBox in a ToolStrip.
	/// </summary>
	public class ToolStripPictureBox : ToolStripControlHost
	{
		/// <summary>
		/// These are public delegate fields, not events. OnMouseClick and OnMouseDoubleClick invoke
		/// them with this item as the sender.
		/// </summary>
		public MouseEventHandler MouseClick;
		public MouseEventHandler MouseDoubleClick;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ToolStripPictureBox() : this(null) 
		{
		}

		public ToolStripPictureBox(System.ComponentModel.IContainer container)
			: base(new PictureBox())
		{
			if (container != null)
				container.Add(this);

			InitializeComponent();
		}

		public PictureBox PictureBoxControl
		{
			get { return this.Control as PictureBox; }
		}

		public override Image Image
		{
			get
			{
				return this.PictureBoxControl.Image;
			}
			set
			{
				this.PictureBoxControl.Image = value;
			}
		}

		/// <summary>
		/// Setting null clears the image and leaves the previous MaximumSize and position as they
		/// were. A non-null image caps the control at the image size and then recenters it in this
		/// item.
		/// </summary>
		public Image Picture {
			get { return this.Image; }
			set {
				this.Image = value;
				if (Image == null) return;
				this.PictureBoxControl.MaximumSize = value.Size;
				CenterPictureBox();
			}
		}

		public PictureBoxSizeMode SizeMode {
			get { return this.PictureBoxControl.SizeMode; }
			set { this.PictureBoxControl.SizeMode = value; }
		}

		protected void OnMouseClick(MouseEventArgs e)
		{
			if (this.MouseClick != null)
			{
				this.MouseClick(this, e);
			}
		}

		protected void OnMouseDoubleClick(MouseEventArgs e)
		{
			if (MouseDoubleClick != null)
			{
				MouseDoubleClick(this, e);
			}
		}

		/// <summary>
		/// Routes the hosted PictureBox's clicks and double-clicks to the public delegates.
		/// </summary>
		protected override void OnSubscribeControlEvents(Control c)
		{
			base.OnSubscribeControlEvents(c);
			PictureBox p = c as PictureBox;
			p.MouseClick += new MouseEventHandler(pictureBox_MouseClick);
			p.MouseDoubleClick += new MouseEventHandler(pictureBox_MouseDoubleClick);
		}

		protected override void OnUnsubscribeControlEvents(Control c)
		{
			base.OnUnsubscribeControlEvents(c);
			PictureBox p = c as PictureBox;
			p.MouseClick -= new MouseEventHandler(pictureBox_MouseClick);
			p.MouseDoubleClick -= new MouseEventHandler(pictureBox_MouseDoubleClick);
		}

		void pictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			OnMouseDoubleClick(e);
		}

		void pictureBox_MouseClick(object sender, MouseEventArgs e)
		{
			OnMouseClick(e);
		}

		/// <summary>
		/// Centers the control within this item's bounds. For example, a 40x24 item with a 16x16
		/// control gives location (12, 4). If the control is larger than the item, the offsets are
		/// negative.
		/// </summary>
		private void CenterPictureBox()
		{
			int x = (this.Width - PictureBoxControl.Size.Width) / 2;
			int y = (this.Height - PictureBoxControl.Size.Height) / 2;
			PictureBoxControl.Location = new System.Drawing.Point(x, y);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			//The PictureBoxControl has to be a fixed Size, because otherwise it will 
			//expand only to its left. This shifts the contained PictureBox to the 
			//right, which makes it non centered.

			PictureBoxControl.Size = new Size(16, 16);
			PictureBoxControl.SizeMode = PictureBoxSizeMode.AutoSize;
			PictureBoxControl.Dock = DockStyle.None;
			PictureBoxControl.Anchor = AnchorStyles.None;

		}

		#endregion
	}
}
