using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsControlLibrary1;
using Xunit;

public class GraphTests
{
    static Bitmap Draw(Graph graph)
    {
        Bitmap bitmap = new Bitmap(graph.Width, graph.Height);
        graph.DrawToBitmap(bitmap, new Rectangle(Point.Empty, graph.Size));
        return bitmap;
    }

    static bool Has(Bitmap bitmap, Rectangle area, Func<Color, bool> match)
    {
        for (int x = area.Left; x < area.Right; x++)
            for (int y = area.Top; y < area.Bottom; y++)
                if (match(bitmap.GetPixel(x, y))) return true;
        return false;
    }

    static void AssertColor(Color expected, Bitmap bitmap, int x, int y)
    {
        Assert.Equal(expected.ToArgb(), bitmap.GetPixel(x, y).ToArgb());
    }

    [Fact]
    public void DrawsAxesLabelsAndDataToItsCurrentSize()
    {
        // At 400x300 the origin is at (20, 280), x ticks are 34 pixels apart and y ticks 24; value i
        // stands on x tick i.
        Graph graph = new Graph { Size = new Size(400, 300), Histogram = new[] { 0, 4 } };
        Bitmap bitmap = Draw(graph);
        Color background = bitmap.GetPixel(200, 150);

        AssertColor(Color.Blue, bitmap, 380, 280);
        AssertColor(Color.Blue, bitmap, 20, 30);
        AssertColor(Color.Red, bitmap, 54, 186);
        Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(54, 182).ToArgb());
        // Labels 10 under the last x tick and beside the top y tick, though there are only two values.
        Assert.True(Has(bitmap, new Rectangle(350, 284, 16, 14), c => c != background));
        Assert.True(Has(bitmap, new Rectangle(0, 40, 18, 14), c => c != background));
        // Each value stands on its own x tick: at the default size the eleventh default value, 3, rises
        // 57 pixels at tick 10.
        AssertColor(Color.Red, Draw(new Graph()), 290, 170);
    }

    [Fact]
    public void SetDataFromAnotherThreadRepaintsWithThatData()
    {
        // At 320x240 the origin is at (20, 220) and y ticks are 19 pixels apart.
        Graph graph = new Graph();
        Form form = new Form { ClientSize = graph.Size };
        form.Controls.Add(graph);
        form.Show();
        Application.DoEvents();
        int[] painted = null, data = { 0, 5 };
        graph.Paint += (sender, e) => painted = graph.Histogram;

        Thread thread = new Thread(() => graph.SetData(data));
        thread.Start();
        thread.Join();
        Application.DoEvents();
        form.Close();

        Assert.Same(data, painted);
        Bitmap bitmap = Draw(graph);
        AssertColor(Color.Red, bitmap, 47, 126);
        Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(47, 120).ToArgb());
    }

    [Fact]
    public void ColorsFallBackToBlueRedRedAndRebuildThePens()
    {
        Graph graph = new Graph { Histogram = new[] { 0, 10 } };
        Rectangle label = new Rectangle(280, 224, 16, 14);
        Bitmap before = Draw(graph);
        AssertColor(Color.Blue, before, 200, 220);
        AssertColor(Color.Red, before, 47, 100);
        Assert.True(Has(before, label, c => c.ToArgb() == Color.Red.ToArgb()));

        graph.AxisColor = Color.Green;
        AssertColor(Color.Green, Draw(graph), 200, 220);
        graph.DataColor = Color.Black;
        AssertColor(Color.Black, Draw(graph), 47, 100);
        graph.StringColor = Color.Magenta;
        Assert.True(Has(Draw(graph), label, c => c.ToArgb() == Color.Magenta.ToArgb()));
    }
}
