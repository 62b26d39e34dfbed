namespace WindowsFormsControlLibrary1 {
    using System.Windows.Forms;
    using System.Drawing;
    partial class Graph {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // Graph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "Graph";
            this.Size = new System.Drawing.Size(397, 368);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
