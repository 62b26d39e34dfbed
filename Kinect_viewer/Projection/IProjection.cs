/*
 * Lets a caller start or stop a projection's reader loop and fetch its bitmap.
 */
using System.Drawing;

namespace Kinect_viewer.Projection
{
    interface IProjection
    {
        bool ShouldRun { get; set; }
        Bitmap ImageBitmap { get; set; }
        void ReaderThread();
    }
}
