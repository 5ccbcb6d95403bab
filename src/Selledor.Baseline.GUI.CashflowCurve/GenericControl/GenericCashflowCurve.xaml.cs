/*
 * Creates the component container at initialization and disposes it, when disposing is true,
 * before the base control disposes itself.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.CashflowCurve.GenericControl {
    internal partial class GenericCashflowCurve {
        System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if ((components != null)) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Called from the constructor after the paint styles are set; uses font-based auto
        /// scaling.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
