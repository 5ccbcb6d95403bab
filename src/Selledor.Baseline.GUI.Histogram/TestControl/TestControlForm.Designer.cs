namespace Selledor.Baseline.GUI.Histogram.TestControl
{
    partial class TestControlForm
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
            this.button1 = new System.Windows.Forms.Button();
            this.histogramControl1 = new Selledor.Baseline.GUI.Histogram.HistogramControl();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(393, 259);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(85, 58);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // histogramControl1
            // 
            this.histogramControl1.BackColor = System.Drawing.Color.White;
            this.histogramControl1.CummulativeHistogram = true;
            this.histogramControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.histogramControl1.Location = new System.Drawing.Point(0, 0);
            this.histogramControl1.Name = "histogramControl1";
            this.histogramControl1.ProjectName = "";
            this.histogramControl1.Size = new System.Drawing.Size(631, 393);
            this.histogramControl1.TabIndex = 0;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(291, 259);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(85, 58);
            this.button2.TabIndex = 2;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // TestControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(631, 393);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.histogramControl1);
            this.Name = "TestControlForm";
            this.Text = "TestControl";
            this.ResumeLayout(false);

        }

        #endregion

        private HistogramControl histogramControl1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;

    }
}
