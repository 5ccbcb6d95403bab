namespace Selledor.Baseline.GUI.Gauss.TestControl
{
    partial class TestGaussForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gaussCurve1 = new Selledor.Baseline.GUI.Gauss.GaussCurve();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(235, 414);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // gaussCurve1
            // 
            this.gaussCurve1.BackColor = System.Drawing.Color.White;
            this.gaussCurve1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gaussCurve1.Location = new System.Drawing.Point(0, 0);
            this.gaussCurve1.Name = "gaussCurve1";
            this.gaussCurve1.ProjectName = "Project";
            this.gaussCurve1.Size = new System.Drawing.Size(472, 464);
            this.gaussCurve1.TabIndex = 0;
            this.gaussCurve1.UseCalendar = true;
            // 
            // TestGaussForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(472, 464);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.gaussCurve1);
            this.Name = "TestGaussForm";
            this.Text = "TestGaussForm";
            this.ResumeLayout(false);

        }

        #endregion

        private GaussCurve gaussCurve1;
        private System.Windows.Forms.Button button1;
    }
}
