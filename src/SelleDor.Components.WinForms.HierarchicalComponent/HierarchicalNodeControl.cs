namespace SelleDor.Components.WinForms.HierarchicalComponent
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for HierarchicalNodeControl.
	/// </summary>
	internal class HierarchicalNodeControl : System.Windows.Forms.Control
	{
		#region Constructors
		/// <summary>
		/// The node and owner are kept as given. The red back color is set here, but
		/// OnPaintBackground never paints it.
		/// </summary>
		public HierarchicalNodeControl(BaseHierarchicalControl anOwner, HierarchicalNode aNode)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			node = aNode;
			owner = anOwner;
			BackColor = Color.Red;
		}
		#endregion Constructors

		#region Reuglar code

		#region Properties
		/// <summary>
		/// HierarchicalNode owner of this HierarchicalNodeControl.
		/// </summary>
		public HierarchicalNode Node
		{
			get
			{
				return node;
			}
		}
		
		/// <summary>
		/// BaseHierarchicalControl owner of this HierarchicalNodeControl.
		/// </summary>
		public BaseHierarchicalControl Owner
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// WS_EX_TRANSPARENT makes the windows beneath paint first, so this control is
				// see-through over the drawn nodes.
				cp.ExStyle |= 0x20; // WS_EX_TRANSPARENT
				return cp;
			}
		}  
		#endregion Properties

		#region Methods

		/// <summary>
		/// This is left empty on purpose: erasing the background would hide what is drawn
		/// underneath.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		#endregion Methods
		#endregion Regular code    

		#region Generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when disposing is true. The base class always
			// runs.
			if( disposing )
			{
				if( components != null )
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
			this.SuspendLayout();
			// 
			// HierarchicalNodeControl
			// 
			this.Cursor = Cursors.Hand;
			this.ResumeLayout(false);
		}
		#endregion Component Designer generated code
		#endregion Generated code


		#region Fields
		private HierarchicalNode node;
		private BaseHierarchicalControl owner;
		private System.ComponentModel.IContainer components;
		#endregion Fields
	}
}
