/*
 * Shared setup for the projection readers. It opens an OpenNI context from the samples XML config,
 * finds the depth and image generators, and allocates a 24-bit RGB bitmap sized to the image
 * stream's resolution. Subclasses fill that bitmap in their reader loops while ShouldRun stays
 * true.
 */
using System.Drawing;
using OpenNI;
using System;

namespace Kinect_viewer.Projection
{
    abstract class AProjection
    {
        /// <summary>
        /// Falls back to the default install folder when the OPEN_NI_INSTALL_PATH environment
        /// variable is unset.
        /// </summary>
        protected readonly String SAMPLE_XML_FILE = System.IO.Path.Combine(Environment.GetEnvironmentVariable("OPEN_NI_INSTALL_PATH") ?? @"C:\Program Files\OpenNI", "Data", "SamplesConfig.xml");

        protected Context context;
        protected ScriptNode scriptNode;
        protected DepthGenerator depth;
        protected ImageGenerator image;

        private bool shouldRun = false;
        public bool ShouldRun { get { return this.shouldRun; } set { this.shouldRun = value; } }

        protected Bitmap imageBitmap;
        public Bitmap ImageBitmap { get { lock (imageBitmap) { return this.imageBitmap; } } set { lock (imageBitmap) { this.imageBitmap = value; } } }
        
        protected int[] histogram;
        protected ImageMetaData imageMD;

        public static object lockj = new object();

        public AProjection()
        {
            context = Context.CreateFromXmlFile(SAMPLE_XML_FILE, out scriptNode);

            depth = context.FindExistingNode(NodeType.Depth) as DepthGenerator;
            image = context.FindExistingNode(NodeType.Image) as ImageGenerator;

            // If either node is missing from the config, construction throws.
            if (depth == null || image == null)
            {
                throw new Exception("Viewer must have a depth node!");
            }

            MapOutputMode imageMapOutputMode = image.MapOutputMode;
            MapOutputMode depthMapOutputMode = depth.MapOutputMode;

            // Readers write three bytes per pixel into this bitmap, matching Format24bppRgb.
            imageBitmap = new Bitmap(imageMapOutputMode.XRes, imageMapOutputMode.YRes, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        }
    }
}
