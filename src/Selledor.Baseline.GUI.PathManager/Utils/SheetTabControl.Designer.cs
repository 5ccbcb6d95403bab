namespace Selledor.Baseline.GUI.PathManager.Utils
{
   partial class SheetTabControl
   {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SheetTabControl));
         this.imageList = new System.Windows.Forms.ImageList(this.components);
         this.panelTabs = new System.Windows.Forms.Panel();
         this.panelBorder = new System.Windows.Forms.Panel();
         this.buttonFullLeft = new System.Windows.Forms.Button();
         this.buttonLeft = new System.Windows.Forms.Button();
         this.buttonFullRight = new System.Windows.Forms.Button();
         this.buttonRight = new System.Windows.Forms.Button();
         this.SuspendLayout();
         // 
         // imageList
         // 
         this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
         this.imageList.TransparentColor = System.Drawing.Color.Yellow;
         this.imageList.Images.SetKeyName(0, "arrow1.bmp");
         this.imageList.Images.SetKeyName(1, "arrow2.bmp");
         this.imageList.Images.SetKeyName(2, "arrow2.bmp");
         this.imageList.Images.SetKeyName(3, "arrow1.bmp");
         // 
         // panelTabs
         // 
         this.panelTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.panelTabs.BackColor = System.Drawing.SystemColors.Control;
         this.panelTabs.Location = new System.Drawing.Point(70, 0);
         this.panelTabs.Name = "panelTabs";
         this.panelTabs.Size = new System.Drawing.Size(324, 109);
         this.panelTabs.TabIndex = 4;
         this.panelTabs.TabStop = true;
         this.panelTabs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelTabs_MouseDown);
         this.panelTabs.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTabs_Paint);
         // 
         // panelBorder
         // 
         this.panelBorder.BackColor = System.Drawing.Color.Black;
         this.panelBorder.Location = new System.Drawing.Point(20, 96);
         this.panelBorder.Name = "panelBorder";
         this.panelBorder.Size = new System.Drawing.Size(50, 10);
         this.panelBorder.TabIndex = 5;
         // 
         // buttonFullLeft
         // 
         this.buttonFullLeft.FlatAppearance.BorderSize = 0;
         this.buttonFullLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.buttonFullLeft.ImageIndex = 2;
         this.buttonFullLeft.ImageList = this.imageList;
         this.buttonFullLeft.Location = new System.Drawing.Point(3, 28);
         this.buttonFullLeft.Name = "buttonFullLeft";
         this.buttonFullLeft.Size = new System.Drawing.Size(14, 28);
         this.buttonFullLeft.TabIndex = 0;
         this.buttonFullLeft.UseVisualStyleBackColor = true;
         this.buttonFullLeft.Click += new System.EventHandler(this.buttonFullLeft_Click);
         this.buttonFullLeft.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SheetTabControl_KeyDown);
         // 
         // buttonLeft
         // 
         this.buttonLeft.FlatAppearance.BorderSize = 0;
         this.buttonLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.buttonLeft.ImageIndex = 3;
         this.buttonLeft.ImageList = this.imageList;
         this.buttonLeft.Location = new System.Drawing.Point(20, 28);
         this.buttonLeft.Name = "buttonLeft";
         this.buttonLeft.Size = new System.Drawing.Size(14, 28);
         this.buttonLeft.TabIndex = 1;
         this.buttonLeft.UseVisualStyleBackColor = true;
         this.buttonLeft.Click += new System.EventHandler(this.buttonLeft_Click);
         this.buttonLeft.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SheetTabControl_KeyDown);
         // 
         // buttonFullRight
         // 
         this.buttonFullRight.FlatAppearance.BorderSize = 0;
         this.buttonFullRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.buttonFullRight.ImageIndex = 1;
         this.buttonFullRight.ImageList = this.imageList;
         this.buttonFullRight.Location = new System.Drawing.Point(50, 28);
         this.buttonFullRight.Name = "buttonFullRight";
         this.buttonFullRight.Size = new System.Drawing.Size(14, 28);
         this.buttonFullRight.TabIndex = 3;
         this.buttonFullRight.UseVisualStyleBackColor = true;
         this.buttonFullRight.Click += new System.EventHandler(this.buttonFullRight_Click);
         this.buttonFullRight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SheetTabControl_KeyDown);
         // 
         // buttonRight
         // 
         this.buttonRight.FlatAppearance.BorderSize = 0;
         this.buttonRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.buttonRight.ImageIndex = 0;
         this.buttonRight.ImageList = this.imageList;
         this.buttonRight.Location = new System.Drawing.Point(34, 9);
         this.buttonRight.Name = "buttonRight";
         this.buttonRight.Size = new System.Drawing.Size(14, 28);
         this.buttonRight.TabIndex = 2;
         this.buttonRight.UseVisualStyleBackColor = true;
         this.buttonRight.Click += new System.EventHandler(this.buttonRight_Click);
         this.buttonRight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SheetTabControl_KeyDown);
         // 
         // SheetTabControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.SystemColors.Control;
         this.Controls.Add(this.panelBorder);
         this.Controls.Add(this.buttonRight);
         this.Controls.Add(this.buttonFullRight);
         this.Controls.Add(this.buttonLeft);
         this.Controls.Add(this.buttonFullLeft);
         this.Controls.Add(this.panelTabs);
         this.DoubleBuffered = true;
         this.Name = "SheetTabControl";
         this.Size = new System.Drawing.Size(393, 109);
         this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SheetTabControl_KeyDown);
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.Panel panelTabs;
      private System.Windows.Forms.ImageList imageList;
      private System.Windows.Forms.Panel panelBorder;
      private System.Windows.Forms.Button buttonFullLeft;
      private System.Windows.Forms.Button buttonLeft;
      private System.Windows.Forms.Button buttonFullRight;
      private System.Windows.Forms.Button buttonRight;
   }
}
