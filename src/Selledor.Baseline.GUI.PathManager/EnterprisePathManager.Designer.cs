namespace Selledor.Baseline.GUI.PathManager
{
    partial class EnterprisePathManager
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterprisePathManager));
            this.pathManager = new PathManager();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // pathManager
            // 
            this.pathManager.AllowBranchingChange = false;
            this.pathManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pathManager.Location = new System.Drawing.Point(0, 0);
            this.pathManager.Name = "pathManager";
            this.pathManager.ReadOnly = false;
            this.pathManager.Size = new System.Drawing.Size(795, 480);
            this.pathManager.TabIndex = 0;
            this.pathManager.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pathManager_KeyDown);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Yellow;
            this.imageList.Images.SetKeyName(0, "bmpConditional.bmp");
            this.imageList.Images.SetKeyName(1, "bmpProbabilistic.bmp");
            // 
            // EnterprisePathManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pathManager);
            this.Name = "EnterprisePathManager";
            this.Size = new System.Drawing.Size(795, 480);
            this.ResumeLayout(false);
        }

        #endregion

        private PathManager pathManager;
        private System.Windows.Forms.ImageList imageList;
    }
}
