/*
 * Shows a ParetoControl docked over the form, with buttons that change its language, select one
 * fixed task, or load a result file named in the text box. The constructor only builds the
 * controls. Data arrives when a caller sets XmlFileName and TypeOfRisk and then calls InitPareto,
 * which reads the file as text, deserializes it and loads it into the control. The Load button
 * skips those properties and reads the typed path directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Selledor.Util;
using Selledor.Baseline.Risk.Result;
using static Selledor.Baseline.GUI.Common.GenericBaselineResultControl;

namespace Selledor.Baseline.GUI.Pareto.TestControl
{
    /// <summary>
    /// Test window for ParetoControl, with buttons for language, task selection and loading a
    /// chosen result file.
    /// </summary>
    public class TestControlForm : Form
    {
        paretoDiagram _lookAndFeel = null;
        private IContainer components;
        private Button button1;
        private Button button2;
        private Button button3;
        public ParetoControl paretoControl1;
        public TextBox resultFile;
        private Button button4;
        /// <summary>
        /// Relative path, resolved against the working directory when InitPareto runs.
        /// </summary>
        private String xmlFileName = "TestControl\\paretoCashflowResult.xml";
        /// <summary>
        /// Default risk type that InitPareto uses when the TypeOfRisk property is left unchanged.
        /// </summary>
        private TypeOfRisk typeOfRisk = TypeOfRisk.Cashflow;

        public paretoDiagram LookAndFeel
        {
            get
            {
                return _lookAndFeel;
            }
            set
            {
                _lookAndFeel = value;
            }
        }

        public TypeOfRisk TypeOfRisk
        {
            get { return typeOfRisk; }
            set { typeOfRisk = value; }
        }

        public string XmlFileName
        {
            get { return xmlFileName; }
            set { xmlFileName = value; }
        }
        

        public TestControlForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The constructor never calls this, so the caller does. XmlFileName and TypeOfRisk must be
        /// set first, because both are read here.
        /// </summary>
        public void InitPareto()
        {
            String fileName = XmlFileName;
            StreamReader reader = new StreamReader(fileName);

            // The file is read fully into a string and deserialized from that string, rather than
            // through DeserializeFromFile as the other loaders do.
            string xmlProject = reader.ReadToEnd();
            // Replaces the "My Project" name set by InitializeComponent.
            paretoControl1.ProjectName = "MyProject";

            ResultCollection resultCollection =
                Serialization.DeserializeFromString<ResultCollection>(xmlProject);
            
            paretoControl1.LoadResultCollection(resultCollection, typeOfRisk, Guid.Empty);
        }

        private void paretoControl1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The signature matches ParetoControl.OnElementClickedEvent, which supplies the clicked
        /// element's index and item name.
        /// </summary>
        private void paretoControl1_OnElementClicked(int index, string itemName)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The two language buttons differ only in the number they pass to SetLanguage.
            paretoControl1.SetLanguage(4);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            paretoControl1.SetLanguage(1);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // The task id is a fixed string, so nothing but the id changes what gets selected.
            paretoControl1.SelectTaskItem("d9ee634b-adbd-44f0-84a1-c2924c9c48ef");

            
        }

        private void button4_Click(object sender, EventArgs e)
        {
            ResultCollection tmp = Serialization.DeserializeFromFile<ResultCollection>(resultFile.Text);
            // Always loads as TypeOfRisk.Time and ignores the TypeOfRisk property, unlike
            // InitPareto.
            paretoControl1.LoadResultCollection(tmp, TypeOfRisk.Time, Guid.Empty);
        }

        /// <summary>
        /// InitializeComponent here never assigns components, so it stays null and the check is
        /// skipped. The child controls are still disposed by base.Dispose through the Controls
        /// collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The buttons and text box are added before paretoControl1, so they draw above the docked
        /// control that fills the 631x393 client area. resultFile starts at y 373 with height 20,
        /// so it ends on the bottom edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new Button();
            this.paretoControl1 = new ParetoControl();
            this.button2 = new Button();
            this.button3 = new Button();
            this.resultFile = new TextBox();
            this.button4 = new Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new Point(510, 124);
            this.button1.Name = "button1";
            this.button1.Size = new Size(44, 49);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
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
            this.paretoControl1.PathColor = Color.FromArgb(0, 100, 0);
            this.paretoControl1.PriorityHeader = "%";
            this.paretoControl1.ProjectName = "My Project";
            this.paretoControl1.Size = new Size(631, 393);
            this.paretoControl1.TabIndex = 0;
            this.paretoControl1.TaskColor = Color.FromArgb(64, 64, 255);
            this.paretoControl1.Load += new EventHandler(this.paretoControl1_Load);
            this.paretoControl1.OnElementClicked += new ParetoControl.OnElementClickedEvent(this.paretoControl1_OnElementClicked);
            // 
            // button2
            // 
            this.button2.Location = new Point(510, 179);
            this.button2.Name = "button2";
            this.button2.Size = new Size(44, 49);
            this.button2.TabIndex = 2;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new Point(510, 234);
            this.button3.Name = "button3";
            this.button3.Size = new Size(44, 49);
            this.button3.TabIndex = 3;
            this.button3.Text = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // resultFile
            // 
            this.resultFile.Location = new Point(0, 373);
            this.resultFile.Name = "resultFile";
            this.resultFile.Size = new Size(471, 20);
            this.resultFile.TabIndex = 4;
            // 
            // button4
            // 
            this.button4.Location = new Point(480, 360);
            this.button4.Name = "button4";
            this.button4.Size = new Size(92, 32);
            this.button4.TabIndex = 5;
            this.button4.Text = "Load";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new EventHandler(this.button4_Click);
            // 
            // TestControlForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(631, 393);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.resultFile);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.paretoControl1);
            this.Name = "TestControlForm";
            this.Text = "TestControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
