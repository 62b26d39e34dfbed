/*
 * Copies color frames from the OpenNI image generator into the shared bitmap and hands the bitmap
 * to the form. ReaderThread loops while ShouldRun is true. Each pass blocks for the next update,
 * converts the RGB buffer to the bitmap's BGR layout, then sleeps 200 ms.
 */
using System;
using OpenNI;
using System.Drawing;
using System.Threading;

namespace Kinect_viewer.Projection
{
    class Image_projection : AProjection, IProjection
    {
        private Form1 form;

        public Image_projection(Form1 form)
        {
            this.form = form;
        }

        public unsafe void ReaderThread()
        {
            imageMD = new ImageMetaData();
            // Clearing ShouldRun stops the loop only after the current wait and copy finish.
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

                image.GetMetaData(imageMD);

                // copy RGB data 
                // Lock Bits. 
                lock (ImageBitmap)
                {
                    Rectangle imageBitmapRect = new Rectangle(0, 0, ImageBitmap.Width, ImageBitmap.Height);
                    // Rows are addressed through Stride because a bitmap row may be padded beyond
                    // Width*3 bytes.
                    System.Drawing.Imaging.BitmapData imageBitmapData = ImageBitmap.LockBits(imageBitmapRect,
                        System.Drawing.Imaging.ImageLockMode.WriteOnly,
                        System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                    byte* imgMemPtr = (byte*)image.ImageMapPtr.ToPointer();
                    for (int y = 0; y < imageMD.YRes; ++y)
                    {
                        byte* pDest = (byte*)imageBitmapData.Scan0.ToPointer() + y * imageBitmapData.Stride;
                        for (int x = 0; x < imageMD.XRes; ++x)
                        {
                            byte b, g, r;
                            // Source pixels are packed R,G,B but the bitmap stores B,G,R. For
                            // example, source bytes 10,20,30 are written as 30,20,10.
                            r = *(imgMemPtr + 0);
                            g = *(imgMemPtr + 1);
                            b = *(imgMemPtr + 2);

                            // set BGR values
                            *pDest++ = b;
                            *pDest++ = g;
                            *pDest++ = r;

                            imgMemPtr = imgMemPtr + 3;
                        }
                    }

                    ImageBitmap.UnlockBits(imageBitmapData);
                    // The form gets the bitmap while it is still locked against the next frame's
                    // write.
                    form.SetImageToDraw(ImageBitmap);
                }
                Thread.Sleep(200);
            }
        }
    }
}
