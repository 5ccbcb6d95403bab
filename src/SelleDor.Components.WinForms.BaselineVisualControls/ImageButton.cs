#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace SelleDor.Components.WinForms.BaselineVisualControls
{
	/// <summary>
	/// ImageButton allows you to specify four images that represent 
	/// the four states: default, clicked, hover and disabled.
	/// No matter what the graphical content of the images are,
	/// the ImageButton will adapt to the images sizes.
	/// Transparency is obviously possible using PNGs with alpha channels.
	/// </summary>
	public class ImageButton : Button
	{
		private enum ImageButtonState
		{
			Normal,
			MouseOver,
			Pressed
		}

		#region Fields

		private ImageButtonState state;
		private Image imageNormal;
		private Image imagePressed;
		private Image imageSelected;
		private Image imageMouseOver;
		private Image imageDisbled;

		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the ImageButton class.
		/// </summary>
		public ImageButton() {
			InitializeComponent();
			this.DoubleBuffered = true;
			// Turning off Opaque keeps background painting active, which the transparency in
			// OnPaintBackground relies on.
			this.SetStyle(ControlStyles.Opaque, false);
		}

		#endregion

		#region Properties

		public Image ImageNormal {
			get {
				return this.imageNormal;
			}
			set {
				this.imageNormal = value;
				// Setting null keeps the current size.
				if (ImageNormal != null)
				{
					this.Height = ImageNormal.Height;
					this.Width = ImageNormal.Width;
				}
			}
		}

		public Image ImagePressed {
			get {
				return this.imagePressed;
			}
			set {
				this.imagePressed = value;
			}
		}

		public Image ImageSelected {
			get {
				return this.imageSelected;
			}
			set {
				this.imageSelected = value;
			}
		}

		public Image ImageMouseOver {
			get {
				return this.imageMouseOver;
			}
			set {
				this.imageMouseOver = value;
			}
		}

		public Image ImageDisbled {
			get {
				return this.imageDisbled;
			}
			set {
				this.imageDisbled = value;
			}
		}

		#endregion

		#region Methods

		protected override void OnMouseEnter(System.EventArgs e) {
			this.state = ImageButtonState.MouseOver;
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(System.EventArgs e) {
			this.state = ImageButtonState.Normal;
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs mevent)
		{
			this.state = ImageButtonState.Pressed;
			base.OnMouseDown(mevent);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs mevent)
		{
			// After release the cursor is treated as still over the button.
			this.state = ImageButtonState.MouseOver;
			base.OnMouseUp(mevent);
		}

		protected override void OnPaint(PaintEventArgs pevent) {
			// An alpha of 0 makes this fill invisible, leaving the background painted earlier in
			// view.
			Color color = Color.FromArgb(0, Color.Transparent);
			using (SolidBrush b = new SolidBrush(color)) {
				pevent.Graphics.FillRectangle(b, this.ClientRectangle);
			}

			Image imageStatus = StatusImage();
			if (imageStatus != null) {
				// The image is drawn at its own size, not scaled. The control is sized only to the
				// normal image, so a larger state image is clipped.
				pevent.Graphics.DrawImage(imageStatus, 0, 0, imageStatus.Width, imageStatus.Height);
			}
			else {
				// A red cross marks a state that has no image set.
				Pen p = Pens.Red;
				pevent.Graphics.DrawLine(p, 0, 0, this.Width, this.Height);
				pevent.Graphics.DrawLine(p, this.Width, 0, 0, this.Height);
				// Subtracting 1 keeps the right and bottom edges of the outline inside the client
				// area.
				pevent.Graphics.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e) {
			if (Parent != null) {
				// Save the state
				System.Drawing.Drawing2D.GraphicsContainer container = e.Graphics.BeginContainer();

				// Translate accordingly
				e.Graphics.TranslateTransform(-this.Left, -this.Top);

				// Create a new cliprect
				Rectangle newClipRect = e.ClipRectangle;
				// Moves the clip area into parent coordinates as well. For example, with Left 10
				// and Top 20, a clip of (0,0,5,5) becomes (10,20,5,5).
				newClipRect.Offset(this.Left, this.Top);

				// Create a new PaintEventArgs to draw the background
				PaintEventArgs newPaintArgs = new PaintEventArgs(e.Graphics, newClipRect);
				// Paints the parent's background into this control so transparent areas of the
				// state image show the container behind them.
				InvokePaintBackground(Parent, newPaintArgs);

				// Restore the state
				e.Graphics.EndContainer(container);
			} else {
				// With no parent there is nothing to show through, so the standard background is
				// used.
				base.OnPaintBackground(e);
			}
		}

		protected Image StatusImage() {
			// A disabled button always shows the disabled image, whatever the mouse state.
			if (!this.Enabled) {
				return ImageDisbled;
			}
			
			switch (state) {
				case ImageButtonState.Normal:
					return ImageNormal;
				case ImageButtonState.Pressed:
					return ImagePressed;
				case ImageButtonState.MouseOver:
					return ImageMouseOver;
				
				default:
					return null;
			}
		}
		
		#region IDisposable implementation

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
		}

		#endregion

		#endregion

	}
}
