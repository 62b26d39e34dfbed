/*
 * Each test builds its own temporary config folder, holding raw recordings and a SamplesConfig.xml
 * under Data, and points OPEN_NI_INSTALL_PATH at it before making Form1 or a projection. The
 * colour and depth tests run a projection's ReaderThread on the test thread while a watcher thread
 * clears ShouldRun once the frame has landed, then check the bitmap pixel by pixel. The window
 * test samples the screen instead, and the closing test inspects the reader threads Form1 started.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Kinect_viewer;
using Kinect_viewer.Projection;
using Xunit;

// Windows Forms under Mono is not safe for forms made on several threads at once, and each viewer
// test points OPEN_NI_INSTALL_PATH at a config of its own: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ViewerTests
{
    static void WriteConfig(int xRes, int yRes, byte[] image, ushort[] depth)
    {
        // A random temp folder keeps one test's recordings apart from another's.
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), data = Path.Combine(folder, "Data");
        string nodes = "";
        Directory.CreateDirectory(data);
        // A null array leaves that node out of the config entirely, as the missing-depth test
        // needs.
        if (image != null)
            nodes += Node(data, "Image", image, xRes, yRes);
        if (depth != null)
        {
            // BlockCopy writes each ushort in the machine's byte order, two bytes per depth, so
            // six depths give 12 bytes.
            byte[] depthBytes = new byte[depth.Length * 2];
            Buffer.BlockCopy(depth, 0, depthBytes, 0, depthBytes.Length);
            nodes += Node(data, "Depth", depthBytes, xRes, yRes);
        }
        File.WriteAllText(Path.Combine(data, "SamplesConfig.xml"), "<OpenNI><ProductionNodes>" + nodes + "</ProductionNodes></OpenNI>");
        Environment.SetEnvironmentVariable("OPEN_NI_INSTALL_PATH", folder);
    }

    static string Node(string folder, string type, byte[] recording, int xRes, int yRes)
    {
        File.WriteAllBytes(Path.Combine(folder, type + ".raw"), recording);
        // The FPS attribute is written, but the config reader takes only type, file, xRes and
        // yRes.
        return "<Node type=\"" + type + "\" file=\"" + type + ".raw\"><Configuration><MapOutputMode xRes=\"" + xRes + "\" yRes=\"" + yRes + "\" FPS=\"30\"/></Configuration></Node>";
    }

    /// <summary>Runs the reader on this thread until pixel (1, 0) of its bitmap is no longer black.</summary>
    static void RunUntilDrawn(IProjection projection)
    {
        projection.ShouldRun = true;
        // The watcher polls every 10 ms, at most 500 times (about 5 s), then clears ShouldRun
        // whether or not the pixel changed. This means ReaderThread below always returns.
        new Thread(() =>
        {
            // Pixel (1, 0) is non-black in both frame tests: (40, 50, 60) in the colour test and
            // the 500 mm shade in the depth test.
            for (int i = 0; i < 500 && IsBlack(projection.ImageBitmap, 1, 0); i++)
                Thread.Sleep(10);
            projection.ShouldRun = false;
        }).Start();
        projection.ReaderThread();
    }

    static bool IsBlack(Bitmap bitmap, int x, int y)
    {
        // Takes the lock the reader holds on the bitmap, so GetPixel never reads a frame half
        // written.
        lock (bitmap)
            return bitmap.GetPixel(x, y).ToArgb() == Color.Black.ToArgb();
    }

    /// <summary>Scaling the frame to the panel may shift a channel by a step or two.</summary>
    static bool Near(Color[] expected, Color[] actual)
    {
        // Only R, G and B are compared, each within 2, so (199, 101, 50) passes for (200, 100,
        // 50).
        return expected.Zip(actual, (e, a) => Math.Abs(e.R - a.R) <= 2 && Math.Abs(e.G - a.G) <= 2 && Math.Abs(e.B - a.B) <= 2).All(near => near);
    }

    static void AssertPixels(Bitmap bitmap, params Color[] expected)
    {
        // Index i walks the bitmap row by row. At width 3, i = 4 is pixel (1, 1).
        for (int i = 0; i < expected.Length; i++)
            Assert.Equal(expected[i].ToArgb(), bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width).ToArgb());
    }

    [Fact]
    public void OpeningWithoutADepthNodeFailsWithTheViewersMessage()
    {
        WriteConfig(2, 1, new byte[6], null);
        // Assert.Throws needs exactly Exception, not a subtype, and it must be thrown while Form1
        // is being constructed.
        Assert.Equal("Viewer must have a depth node!", Assert.Throws<Exception>(() => new Form1()).Message);
    }

    [Fact]
    public void ColourFrameReachesTheBitmapInItsOwnColours()
    {
        // Three pixels a row, so the bitmap's rows are padded past the source's.
        WriteConfig(3, 2, new byte[] { 1, 2, 3, 40, 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180 }, new ushort[6]);
        using (Form1 form = new Form1())
        {
            // The form is never shown, so only this projection, run by hand, writes its bitmap.
            Image_projection projection = new Image_projection(form);
            RunUntilDrawn(projection);
            AssertPixels(projection.ImageBitmap, Color.FromArgb(1, 2, 3), Color.FromArgb(40, 50, 60), Color.FromArgb(70, 80, 90),
                Color.FromArgb(100, 110, 120), Color.FromArgb(130, 140, 150), Color.FromArgb(160, 170, 180));
        }
    }

    [Fact]
    public void DepthFrameIsShadedByItsCumulativeHistogram()
    {
        // Four points: two at 500 mm or nearer, three at 1000, four at 2000; 0 is no reading.
        WriteConfig(3, 2, new byte[18], new ushort[] { 0, 500, 500, 1000, 2000, 0 });
        using (Form1 form = new Form1())
        {
            Depth_projection projection = new Depth_projection(form);
            RunUntilDrawn(projection);
            // The expected shades fit 256 × (1 − share at or nearer). For 500 mm that is 256 × (1
            // − 2/4) = 128, for 1000 mm 64, and for 2000 mm 0. Blue stays 0.
            AssertPixels(projection.ImageBitmap, Color.Black, Color.FromArgb(128, 128, 0), Color.FromArgb(128, 128, 0),
                Color.FromArgb(64, 64, 0), Color.Black, Color.Black);
        }
    }

    [Fact]
    public void ShownWindowShowsTheColourAndTheDepthFramesSideBySide()
    {
        WriteConfig(2, 2, new byte[] { 200, 100, 50, 200, 100, 50, 200, 100, 50, 200, 100, 50 }, new ushort[] { 1000, 1000, 1000, 2000 });
        using (Form1 form = new Form1())
        {
            form.Show();
            Rectangle client = form.RectangleToScreen(form.ClientRectangle);
            Bitmap screen = new Bitmap(client.Width, client.Height);
            // The centre of each panel's top left source pixel: the colour, and the shade of 1000 mm.
            Point image = new Point(client.Width / 8, client.Height / 4), depth = new Point(client.Width * 5 / 8, client.Height / 4);
            Color[] expected = { Color.FromArgb(200, 100, 50), Color.FromArgb(64, 64, 0) }, seen = new Color[2];
            // Up to 100 tries, 50 ms apart, pumping messages each time. seen starts at zero RGB,
            // so the first try always runs.
            for (int i = 0; i < 100 && !Near(expected, seen); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
                using (Graphics graphics = Graphics.FromImage(screen))
                    graphics.CopyFromScreen(client.Location, Point.Empty, client.Size);
                seen = new[] { screen.GetPixel(image.X, image.Y), screen.GetPixel(depth.X, depth.Y) };
            }
            Assert.True(Near(expected, seen), string.Join(", ", seen));
            form.Close();
        }
    }

    [Fact]
    public void ClosingTheWindowEndsBothReaders()
    {
        WriteConfig(2, 1, new byte[6], new ushort[2]);
        Form1 form = new Form1();
        form.Show();
        Application.DoEvents();
        // DoEvents lets the Shown event fire, and OnShown starts one thread per projection, two
        // here.
        Assert.Equal(2, form.threads.Length);
        Assert.All(form.threads, thread => Assert.True(thread.IsAlive));

        form.Close();
        // Close runs OnFormClosing, which joins both readers before returning, so no waiting is
        // needed here.
        Assert.All(form.threads, thread => Assert.False(thread.IsAlive));
    }
}
