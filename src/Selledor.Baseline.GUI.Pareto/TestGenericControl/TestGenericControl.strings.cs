/*
 * A form hosts a fill-docked WeightedParetoControl and a button. It loads four sample items into
 * the control when the form opens, and the button switches the chart to the not-weighted type.
 * InitializeComponent runs from the constructor, so both controls and the Load and Click handlers
 * are wired before Load fires. The ItemSelected handler is empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Pareto.GenericControl;


namespace Selledor.Baseline.GUI.Pareto.TestGenericControl
{
    public class TestGenericControl : Form
    {
        private IContainer components;
        private WeightedParetoControl pc;
        private Button button1;

        public TestGenericControl()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            List <WeightedParetoControl.WeightedParetoItem> lisValores = new List<WeightedParetoControl.WeightedParetoItem>();
           
            // Values are fractions. The four Percentage values sum to 0.92 (0.40 + 0.3 + 0.2 +
            // 0.02).
            WeightedParetoControl.WeightedParetoItem pItem = new WeightedParetoControl.WeightedParetoItem();
            pItem.Name = "NombreMuyLargoQueTengoQueExtenderTodo";
            pItem.OptionalParetoColor = Color.LightGray;
            pItem.NegativePercentage = 0.2;
            pItem.Percentage = 0.40;
            pItem.PositivePercentage = 0.20;
            lisValores.Add(pItem);

            // In this item and the next two, NegativePercentage and PositivePercentage are each
            // half of Percentage, for example 0.3 gives 0.15 and 0.15.
            WeightedParetoControl.WeightedParetoItem pItem2 = new WeightedParetoControl.WeightedParetoItem();
            pItem2.Name = "Chau";
            pItem2.Percentage = 0.3;
            pItem2.NegativePercentage = 0.15;
            pItem2.PositivePercentage = 0.15;
            pItem2.OptionalParetoColor = Color.LightGray;
            lisValores.Add(pItem2);

            WeightedParetoControl.WeightedParetoItem pItem3 = new WeightedParetoControl.WeightedParetoItem();
            pItem3.Name = "Prueba3";
            pItem3.OptionalParetoColor = Color.LightGray;
            pItem3.Percentage = 0.2;
            pItem3.NegativePercentage = 0.1;
            pItem3.PositivePercentage = 0.1;
            lisValores.Add(pItem3);

            WeightedParetoControl.WeightedParetoItem pItem4 = new WeightedParetoControl.WeightedParetoItem();
            // This item has the same name as the third one, so only its smaller values tell them
            // apart.
            pItem4.Name = "Prueba3";
            pItem4.OptionalParetoColor = Color.LightGray;
            pItem4.Percentage = 0.02;
            pItem4.NegativePercentage = 0.01;
            pItem4.PositivePercentage = 0.01;
            lisValores.Add(pItem4);

            pc.BarBackColor2 = Color.White;
            pc.DrawPercentages = false; 
            pc.LoadPareto(lisValores);
            pc.ItemSelected += new ItemSelection(pc_ItemSelected);
        }

        void pc_ItemSelected(int index, WeightedParetoControl.WeightedParetoItem anItem)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // InitializeComponent sets the type to Weighted, and this form has no way to switch it
            // back.
            pc.TypeOfPareto = WeightedParetoControl.ParetoType.NotWeighted;
        }

        protected override void Dispose(bool disposing)
        {
            // Nothing in InitializeComponent assigns components, so it stays null and only
            // base.Dispose runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Button is added before pc, which puts it on top in z-order and keeps it visible over the
        /// fill-docked chart.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new Button();
            this.pc = new WeightedParetoControl();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new Point(507, 98);
            this.button1.Name = "button1";
            this.button1.Size = new Size(66, 69);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // pc
            // 
            this.pc.AutoScroll = true;
            this.pc.AutoScrollMargin = new Size(0, 25);
            this.pc.AutoScrollMinSize = new Size(588, -5);
            this.pc.BackColor = Color.White;
            this.pc.Dock = DockStyle.Fill;
            this.pc.GradientDif = 100;
            this.pc.InternalPadding = new Padding(5);
            this.pc.ItemHeight = 20;
            this.pc.ItemVerticalSeparation = 5;
            this.pc.Location = new Point(0, 0);
            this.pc.Name = "pc";
            this.pc.NegativeColor = Color.DarkGray;
            this.pc.Padding = new Padding(50, 32, 20, 0);
            this.pc.ParetoColor = Color.FromArgb(90, 180, 90);
            this.pc.PositiveColor = Color.Gainsboro;
            this.pc.Size = new Size(628, 401);
            this.pc.TabIndex = 0;
            this.pc.TypeOfPareto = WeightedParetoControl.ParetoType.Weighted;
            // 
            // TestGenericControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(628, 401);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.pc);
            this.Name = "TestGenericControl";
            this.Text = "Form1";
            this.Load += new EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }
    }
}
