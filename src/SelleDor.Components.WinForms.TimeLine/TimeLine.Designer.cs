namespace SelleDor.Components.WinForms.TimeLine
{
    partial class TimeLine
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fromHere_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toHere_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.attributeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.intervalFromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.intervalStartToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.intervalToEndToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblLeftEnd = new System.Windows.Forms.Label();
            this.lblRightEnd = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.slider = new SelleDor.Components.WinForms.SliderControl.Slider();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(61, 4);
            // 
            // fromHere_ToolStripMenuItem
            // 
            this.fromHere_ToolStripMenuItem.Name = "fromHere_ToolStripMenuItem";
            this.fromHere_ToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // toHere_ToolStripMenuItem
            // 
            this.toHere_ToolStripMenuItem.Name = "toHere_ToolStripMenuItem";
            this.toHere_ToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 6);
            // 
            // zoomInToolStripMenuItem
            // 
            this.zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
            this.zoomInToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // zoomOutToolStripMenuItem
            // 
            this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            this.zoomOutToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // attributeContextMenuStrip
            // 
            this.attributeContextMenuStrip.Name = "attributeContextMenuStrip";
            this.attributeContextMenuStrip.Size = new System.Drawing.Size(61, 4);
            // 
            // selectToolStripMenuItem
            // 
            this.selectToolStripMenuItem.Name = "selectToolStripMenuItem";
            this.selectToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // intervalFromToolStripMenuItem
            // 
            this.intervalFromToolStripMenuItem.Name = "intervalFromToolStripMenuItem";
            this.intervalFromToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // intervalStartToToolStripMenuItem
            // 
            this.intervalStartToToolStripMenuItem.Name = "intervalStartToToolStripMenuItem";
            this.intervalStartToToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // intervalToEndToolStripMenuItem
            // 
            this.intervalToEndToolStripMenuItem.Name = "intervalToEndToolStripMenuItem";
            this.intervalToEndToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // lblLeftEnd
            // 
            this.lblLeftEnd.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblLeftEnd.BackColor = System.Drawing.Color.Transparent;
            this.lblLeftEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLeftEnd.Location = new System.Drawing.Point(10, 74);
            this.lblLeftEnd.Name = "lblLeftEnd";
            this.lblLeftEnd.Size = new System.Drawing.Size(100, 13);
            this.lblLeftEnd.TabIndex = 6;
            this.lblLeftEnd.Text = "label3";
            this.lblLeftEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRightEnd
            // 
            this.lblRightEnd.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblRightEnd.BackColor = System.Drawing.Color.Transparent;
            this.lblRightEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRightEnd.Location = new System.Drawing.Point(304, 74);
            this.lblRightEnd.Name = "lblRightEnd";
            this.lblRightEnd.Size = new System.Drawing.Size(96, 13);
            this.lblRightEnd.TabIndex = 7;
            this.lblRightEnd.Text = "label3";
            this.lblRightEnd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "label1";
            this.label1.Visible = false;
            // 
            // slider
            // 
            this.slider.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.slider.BackColor = System.Drawing.Color.White;
            this.slider.ButtonColor = System.Drawing.Color.BurlyWood;
            this.slider.Location = new System.Drawing.Point(116, 66);
            this.slider.MaxValue = 25;
            this.slider.MinimumSize = new System.Drawing.Size(32, 20);
            this.slider.Name = "slider";
            this.slider.Size = new System.Drawing.Size(179, 21);
            this.slider.SlideInterval = 100;
            this.slider.SliderColor = System.Drawing.Color.LightGray;
            this.slider.TabIndex = 5;
            this.slider.Slide += new SelleDor.Components.WinForms.SliderControl.SlideEventHandler(this.slider_Slide);
            // 
            // TimeLine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.slider);
            this.Controls.Add(this.lblRightEnd);
            this.Controls.Add(this.lblLeftEnd);
            this.Name = "TimeLine";
            this.Size = new System.Drawing.Size(400, 92);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fromHere_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toHere_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem zoomInToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomOutToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip attributeContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem selectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem intervalFromToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem intervalStartToToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem intervalToEndToolStripMenuItem;
        private SelleDor.Components.WinForms.SliderControl.Slider slider;
        private System.Windows.Forms.Label lblLeftEnd;
        private System.Windows.Forms.Label lblRightEnd;
        private System.Windows.Forms.Label label1;
    }
}
