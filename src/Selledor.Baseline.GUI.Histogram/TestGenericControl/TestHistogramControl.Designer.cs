namespace Selledor.Baseline.GUI.Histogram.TestGenericControl
{
    partial class TestHistogramControl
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
            this.histogramControl1 = new Selledor.Baseline.GUI.Histogram.GenericControl.GenericHistogramControl();
            this.SuspendLayout();
            // 
            // histogramControl1
            // 
            this.histogramControl1.BackColor = System.Drawing.Color.White;
            this.histogramControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.histogramControl1.Location = new System.Drawing.Point(0, 0);
            this.histogramControl1.Name = "histogramControl1";
            this.histogramControl1.Size = new System.Drawing.Size(725, 444);
            this.histogramControl1.TabIndex = 0;
            this.histogramControl1.Text = "histogramControl1";
            // 
            // TestHistogramControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(725, 444);
            this.Controls.Add(this.histogramControl1);
            this.Name = "TestHistogramControl";
            this.Text = "TestHistogramControl";
            this.ResumeLayout(false);

        }

        #endregion

        private Selledor.Baseline.GUI.Histogram.GenericControl.GenericHistogramControl histogramControl1;
    }
}
