namespace Kinect_viewer
{
    partial class Form1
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

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.imagePanel = new System.Windows.Forms.Panel();
            this.depthPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // imagePanel
            // 
            this.imagePanel.Location = new System.Drawing.Point(0, 0);
            this.imagePanel.Name = "imagePanel";
            this.imagePanel.Size = new System.Drawing.Size(320, 240);
            // 
            // depthPanel
            // 
            this.depthPanel.Location = new System.Drawing.Point(320, 0);
            this.depthPanel.Name = "depthPanel";
            this.depthPanel.Size = new System.Drawing.Size(320, 240);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 240);
            this.Controls.Add(this.depthPanel);
            this.Controls.Add(this.imagePanel);
            this.Name = "Form1";
            this.Text = "SimpleViewer";
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Panel imagePanel;
        private System.Windows.Forms.Panel depthPanel;
    }
}
