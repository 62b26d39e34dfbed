/*
 * Starts one background reader thread per projection once the window is first shown, and draws
 * each bitmap a projection hands in onto that projection's panel. The designer's two panels are
 * taken out of Controls and replaced by Panel2 objects built from them, before the projections are
 * created. Closing clears every projection's ShouldRun flag and then joins each thread, so the
 * window only finishes closing after every reader has seen the cleared flag and returned.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Kinect_viewer.Projection;

namespace Kinect_viewer
{
    /// <summary>
    /// Shows the colour and the depth frames side by side. Each projection's reader thread hands
    /// its bitmap in while it holds the bitmap's lock, so the frame is drawn on that thread.
    /// </summary>
    public partial class Form1 : Form
    {
        private readonly Panel2 imageView, depthView;
        private readonly IProjection[] projections;
        internal Thread[] threads;

        public Form1()
        {
            InitializeComponent();
            // Each designer panel is swapped for a Panel2 built from it. The draw methods below
            // draw onto these Panel2 objects.
            imageView = TakePlaceOf(imagePanel);
            depthView = TakePlaceOf(depthPanel);
            projections = new IProjection[] { new Image_projection(this), new Depth_projection(this) };
        }

        private Panel2 TakePlaceOf(Panel panel)
        {
            Controls.Remove(panel);
            return new Panel2(panel, this);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Threads are made only when the window is first shown. IsBackground keeps a reader
            // that is still running from holding the process open.
            threads = Array.ConvertAll(projections, projection =>
            {
                projection.ShouldRun = true;
                Thread thread = new Thread(projection.ReaderThread) { IsBackground = true };
                thread.Start();
                return thread;
            });
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // All flags are cleared before any Join, so the readers wind down together rather than
            // one after another.
            foreach (IProjection projection in projections)
                projection.ShouldRun = false;
            foreach (Thread thread in threads)
                thread.Join();
            base.OnFormClosing(e);
        }

        public void SetImageToDraw(Bitmap bitmap)
        {
            Draw(imageView, bitmap);
        }

        public void SetDepthDataToDraw(Bitmap bitmap)
        {
            Draw(depthView, bitmap);
        }

        /// <summary>
        /// Draws at once, on the calling reader thread, with a fresh Graphics. The bitmap is scaled
        /// to fill the panel's client rectangle.
        /// </summary>
        private static void Draw(Panel panel, Bitmap bitmap)
        {
            using (Graphics graphics = panel.CreateGraphics())
                graphics.DrawImage(bitmap, panel.ClientRectangle);
        }
    }
}
