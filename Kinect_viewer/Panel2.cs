/*
 * A panel that skips background painting. It takes either a fixed 640x480 default size, or another
 * panel's position and size along with a given parent.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Kinect_viewer
{
    public class Panel2 : Panel
    {
        public Panel2()
        {
            this.Location = new System.Drawing.Point(0, 0);
            this.Width = 640;
            this.Height = 480;
        }

        public Panel2(Panel panel, Control form)
        {
            this.Location = panel.Location;
            this.Width = panel.Width;
            this.Height = panel.Height;
            this.Parent = form;
        }

        /// <summary>
        /// Left empty so the default BackColor fill is skipped and only OnPaint output shows.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
