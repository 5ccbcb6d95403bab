/*
 * Shows an EEParetoControl docked over the whole form, with buttons and a path text box drawn on
 * top of it near the bottom. The constructor reads a saved ResultCollection from a path relative
 * to the working directory. It wraps that collection in a one-entry dictionary keyed by load time
 * and passes it to the control as Cashflow data. The click handlers then act on the same control,
 * either reinitializing it or replacing its data from a file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selledor.Baseline.Risk.Result;
using Selledor.Util;
using static Selledor.Baseline.GUI.Common.GenericBaselineResultControl;


namespace Selledor.Baseline.GUI.Pareto.TestControl
{
    /// <summary>
    /// Test window that hosts an EEParetoControl and loads saved ResultCollection files into it.
    /// </summary>
    public class AnotherTestControlForm : Form
    {
        private DateTime _now;
        private IContainer components;
        private EEParetoControl paretoControl1;
        private Button button1;
        private Button button2;
        private Button button3;
        public TextBox resultFile;

        public AnotherTestControlForm()
        {
            // This call must come first, because paretoControl1 only exists once it has run and
            // the lines below use it.
            InitializeComponent();
            string projectName = "TestControl\\paretoCashflowResult.xml";
            // Relative paths resolve against the process working directory, so the TestControl
            // folder must sit there.
            ResultCollection tmp = Serialization.DeserializeFromFile<ResultCollection>(projectName);
            projectName = "TestControl\\ParetoReCheto2.xml";
            ResultCollection tmp2 = Serialization.DeserializeFromFile<ResultCollection>(projectName);
            Dictionary<DateTime, ResultCollection> list = new Dictionary<DateTime, ResultCollection>();
            // The load time is kept in a field and used as the single dictionary key.
            _now = DateTime.Now;
            list.Add(_now, tmp);
            // Replaces the empty ProjectName set by InitializeComponent.
            paretoControl1.ProjectName = "MyProject";
            // With one dictionary entry, the control receives exactly one collection in this call.
            paretoControl1.LoadListOfResultCollections(list, TypeOfRisk.Cashflow, Guid.Empty);

        }

        private void button1_Click(object sender, EventArgs e)
        {
            paretoControl1.InitializeControl();

        }

        private void button2_Click(object sender, EventArgs e)
        {
            string projectName = "TestControl\\ParetoReCheto2.xml";
            ResultCollection tmp = Serialization.DeserializeFromFile<ResultCollection>(projectName);
            // Passes one collection directly instead of a dictionary, so no time key is created,
            // and the file is read again on every click.
            paretoControl1.LoadResultCollection(tmp, TypeOfRisk.Cashflow, Guid.Empty);

        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Loads the path typed into the text box as TypeOfRisk.Time, while the constructor and
            // button2 use Cashflow.
            ResultCollection tmp = Serialization.DeserializeFromFile<ResultCollection>(resultFile.Text);
            paretoControl1.LoadResultCollection(tmp, TypeOfRisk.Time, Guid.Empty);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The buttons and text box are added before paretoControl1, so they sit above it in
        /// z-order and stay visible even though the control fills the whole 773x537 client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.button1 = new Button();
            this.button2 = new Button();
            this.resultFile = new TextBox();
            this.button3 = new Button();
            this.paretoControl1 = new EEParetoControl();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new Point(140, 439);
            this.button1.Name = "button1";
            this.button1.Size = new Size(188, 20);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new Point(368, 439);
            this.button2.Name = "button2";
            this.button2.Size = new Size(188, 20);
            this.button2.TabIndex = 2;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // resultFile
            // 
            this.resultFile.Location = new Point(12, 465);
            this.resultFile.Name = "resultFile";
            this.resultFile.Size = new Size(544, 20);
            this.resultFile.TabIndex = 3;
            // 
            // button3
            // 
            this.button3.Location = new Point(573, 459);
            this.button3.Name = "button3";
            this.button3.Size = new Size(81, 30);
            this.button3.TabIndex = 4;
            this.button3.Text = "Load";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // paretoControl1
            // 
            this.paretoControl1.BackColor = Color.White;
            this.paretoControl1.BarBackColor1 = Color.White;
            this.paretoControl1.BarBackColor2 = Color.LightGray;
            this.paretoControl1.BarHeader = "Risk";
            this.paretoControl1.BenefitColor = Color.FromArgb(60, 179, 113);
            this.paretoControl1.DefaultExternalRiskColor = Color.FromArgb(255, 90, 90);
            this.paretoControl1.Dock = DockStyle.Fill;
            this.paretoControl1.DrawHeader = true;
            this.paretoControl1.FactorHeader = "Factor";
            this.paretoControl1.HeaderBackColor = Color.DarkGray;
            this.paretoControl1.Location = new Point(0, 0);
            this.paretoControl1.Name = "paretoControl1";
            this.paretoControl1.PathColor = Color.FromArgb(128, 255, 255);
            this.paretoControl1.PriorityHeader = "%";
            this.paretoControl1.ProjectName = "";
            this.paretoControl1.Size = new Size(773, 537);
            this.paretoControl1.TabIndex = 0;
            this.paretoControl1.TaskColor = Color.FromArgb(64, 64, 255);
            // 
            // AnotherTestControlForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(773, 537);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.resultFile);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.paretoControl1);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "AnotherTestControlForm";
            this.Text = "TestControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
