using System;
using OpenNI;
using System.Drawing;
using System.Threading;

namespace Kinect_viewer.Projection
{
    class Depth_projection : AProjection, IProjection
    {
        private Form1 form;
        private DepthMetaData depthMD;

        public Depth_projection(Form1 form)
        {
            this.form = form;
            // Indexed directly by the raw depth value, so it has one slot per possible depth.
            histogram = new int[depth.DeviceMaxDepth];
        }

        public unsafe void ReaderThread()
        {
            depthMD = new DepthMetaData();
            while (ShouldRun)
            {
                try
                {
                    context.WaitAnyUpdateAll();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                depth.GetMetaData(depthMD);
                // The lookup table is rebuilt from this frame before the bitmap lock is taken.
                CreateHistogramData(depthMD);

                // copy RGB data 
                // Lock Bits. 
                lock (ImageBitmap)
                {

                    lock (ImageBitmap)
                    {
                        Rectangle imageBitmapRect = new Rectangle(0, 0, ImageBitmap.Width, ImageBitmap.Height);
                        System.Drawing.Imaging.BitmapData imageBitmapData = ImageBitmap.LockBits(imageBitmapRect,
                            System.Drawing.Imaging.ImageLockMode.WriteOnly,
                            System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                        byte* imgMemPtr = (byte*)image.ImageMapPtr.ToPointer();
                        UInt16* depthMemPtr = (UInt16*)depth.DepthMapPtr.ToPointer();
                        for (int y = 0; y < depthMD.YRes; ++y)
                        {
                            byte* pDest = (byte*)imageBitmapData.Scan0.ToPointer() + y * imageBitmapData.Stride;

                            for (int x = 0; x < depthMD.XRes; ++x, ++depthMemPtr)
                            {
                                // Zero depth means no reading; histogram[0] stays 0, so those
                                // pixels are black.
                                byte pixel = (byte)histogram[*depthMemPtr];

                                // BGR values
                                *pDest = 0;
                                *(pDest + 1) = pixel;
                                *(pDest + 2) = pixel;

                                pDest = pDest + 3;
                                imgMemPtr = imgMemPtr + 3;
                            }
                        }

                        ImageBitmap.UnlockBits(imageBitmapData);
                    }
                    form.SetDepthDataToDraw(ImageBitmap);
                }
                // At most about ten frames a second.
                Thread.Sleep(100);
            }
        }

        int[] hist= new int[10000];
        delegate void SetTextDeleg(int[] x);

        SetTextDeleg g;

        /// <summary>
        /// This method creates the pixels data for depth histogram. 
        /// histogram data is saved to the histogram array, and the raw counts to the hist array.
        /// each depth gets a value on a 0-255 scale. closer depths get higher values, and the value decreases as the depth gets farther.
        /// The histogram is calculated by using the shared memory space of the DepthMetaData object, and parsing it as we see fit in 16-bit ushort values.
        /// </summary>
        /// <param name="depthMD">DepthMetaData object containing the current depth frame data.</param>
        private unsafe void CreateHistogramData(DepthMetaData depthMD)
        {
            //calculate histogram
            for (int i = 0; i < histogram.Length; ++i)
            {
                histogram[i] = 0;
                hist[i] = 0;
            }

            ushort* pDepth = (ushort*)depthMD.DepthMapPtr.ToPointer();

            int points = 0;
            for (int y = 0; y < depthMD.YRes; ++y)
            {
                for (int x = 0; x < depthMD.XRes; ++x, ++pDepth)
                {
                    ushort depthValue = *pDepth;

                    if (depthValue != 0)
                    {
                        histogram[depthValue]++;
                        hist[depthValue]++;
                        points++;
                    }
                }
            }

            // Running total: histogram[i] becomes the number of points at depth i or nearer.
            for (int i = 1; i < histogram.Length; ++i)
            {
                histogram[i] += histogram[i - 1];
            }

            // With no valid points every entry is already 0, so the division is skipped and the
            // frame stays black.
            if (points > 0)
            {
                for (int i = 1; i < histogram.Length; ++i)
                {
                    // Nearer depths get brighter values. With 1000 points, 250 of them at depth i
                    // or nearer: 256 * (1 - 0.25) = 192. The farthest depth gets 0.
                    histogram[i] = (int)(256 * (1.0f - (histogram[i] / (float)points)));
                }
            }
        }
    }
}
