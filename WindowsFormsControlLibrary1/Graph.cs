/*
 * Draws a fixed 0–10 axis chart with one vertical bar per entry of an integer array. The
 * constructor sets the spacing and margins, builds the pens and brush, and works out the geometry.
 * Each paint recomputes the axis polyline and per-unit pixel steps from the current Width and
 * Height, then draws the ticks, labels and bars. The color setters rebuild the drawing objects and
 * repaint, while the data setters only repaint.
 */
namespace WindowsFormsControlLibrary1 {
    using System.Windows.Forms;
    using System.Drawing;
    using System;
    using System.ComponentModel;

    public partial class Graph : UserControl {

        /// <summary>
        /// These start empty; each getter substitutes a default color on first read and stores it.
        /// </summary>
        Color axisColor, dataColor, stringColor;
        Pen penAxis, penData;
        Point[] pointsAxis;
        /// <summary>
        /// pointCountX and pointCountY hold pixels per unit step along each axis, recomputed by
        /// SetPoint.
        /// </summary>
        int pointCountX, pointCountY, distanceX, distanceY, offsetY, offsetX;
        [Description("Set axis colo")]
        public Color AxisColor {
            get {
                if (axisColor.IsEmpty) axisColor = Color.Blue;
                return axisColor;
            }
            set {
                axisColor = value;
                SetPenBrush();
                Refresh();
            }
        }
        [Description("Set data color")]
        public Color DataColor {
            get {
                if (dataColor.IsEmpty) dataColor = Color.Red;
                return dataColor;
            }
            set {
                dataColor = value;
                SetPenBrush();
                Refresh();
            }
        }
        /// <summary>
        /// Each value is a bar height in y units, shown until Histogram or SetData replaces it.
        /// </summary>
        private int[] histogram =  {
            5,   10, 1, 3, 8, 7, 5, 6, 1, 2, 3, 4, 8, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10,    1, 2, 2, 2
        };
        [Description("Data collection.")]
        public int[] Histogram {
            get {
                return histogram;
            }
            set {
                histogram = value;
                Refresh();
            }
        }
        Font font;
        SolidBrush brush;
        [Description("Color of axis numbers")]
        public Color StringColor {
            get {
                if (stringColor.IsEmpty) stringColor = Color.Red;
                return stringColor;
            }
            set {
                stringColor = value;
                SetPenBrush();
                Refresh();
            }
        }
        /// <summary>
        /// Old GDI objects are disposed before being replaced; colors are read through the getters,
        /// so empty fields get their defaults here.
        /// </summary>
        void SetPenBrush() {
            brush?.Dispose(); penAxis?.Dispose(); penData?.Dispose();
            brush = new SolidBrush(StringColor);
            penAxis = new Pen(AxisColor, 0.5f);
            penData = new Pen(DataColor, 0.5f);
        }

        /// <summary>
        /// Width and Height are set before SetPoint because it derives all geometry from them.
        /// </summary>
        public Graph() {
            InitializeComponent();
            Width = 320;
            Height = 240;
            distanceX = 10;
            distanceY = 10;
            offsetY = 10;
            offsetX = 10;
            font = new Font("Arial", 10);
            SetPenBrush();
            SetPoint();
            Refresh();
        }
        /// <summary>
        /// The three points trace an L shape: from the top of the y axis down to the origin, then
        /// right along the x axis.
        /// </summary>
        void SetPoint() {
            pointsAxis = new Point[3] {
                new Point(distanceX+offsetX,distanceY),
                new Point(distanceX+offsetX,this.Height-distanceY-offsetY),
                new Point(this.Width-distanceX,this.Height-distanceY-offsetY)
            };
            // At 320×240 with all margins at 10, x gives (320-20)/11 = 27 and y gives (240-30)/11
            // = 19 pixels per unit.
            pointCountX = (-distanceX+(this.Width-distanceX))/11;
            pointCountY = (-distanceY+(this.Height-distanceY-offsetY))/11;
        }
        protected override void OnPaint(PaintEventArgs e) {
            // Geometry is recomputed on every paint, so resizing takes effect without a separate
            // handler.
            SetPoint();
            e.Graphics.DrawLines(penAxis, pointsAxis);
            // The loop runs over the larger of the 11 tick positions and the data length; ticks
            // are drawn only for i below 11.
            for (int i = 0; i < Math.Max(11, histogram.Length); i++) {
                if (i < 11) {
                    //strings x:
                    e.Graphics.DrawLine(penAxis, new Point(i * pointCountX + distanceX + offsetX, Height - distanceY - 2 - offsetY), new Point(i * pointCountX + distanceX + offsetX, Height - distanceY + 2 - offsetY));
                    e.Graphics.DrawString(i + "", font, brush, i * pointCountX + distanceX, Height - distanceY + 4 - offsetY);

                    //string y
                    e.Graphics.DrawLine(penAxis, new Point(distanceX - 2 + offsetX, Height - i * pointCountY - distanceY - offsetY), new Point(distanceX + distanceX - 8 + offsetX, Height - i * pointCountY - distanceY - offsetY));
                    if(i>=1)
                        e.Graphics.DrawString(i + "", font, brush, distanceX + distanceX - 10 - offsetX, Height - i * pointCountY - distanceY - offsetY);
                }
                // A bar rises from the x axis by pointCountY pixels per unit. At 320×240 a value
                // of 10 gives 190 px, from y 220 up to 30.
                if (i < histogram.Length)
                    e.Graphics.DrawLine(penData, new Point(i * pointCountX + distanceX + offsetX, Height - distanceY - offsetY), 
                        new Point(i * pointCountX + distanceX + offsetX, Height-distanceY - offsetY - pointCountY*histogram[i]));
            }

            //strings:
            e.Graphics.DrawString("m", font, brush, (11 * pointCountX + distanceX ), Height - distanceY + 4 - offsetY);
            // The unit label sits at y level 11, just above the top tick.
            e.Graphics.DrawString("*10%", font, brush, (distanceX + distanceX - 10 - offsetX), (Height - 11 * pointCountY - distanceY - offsetY));
            base.OnPaint(e);
        }

        /// <summary>
        /// The property setter already calls Refresh inside the lock on key; Invalidate then queues
        /// another repaint.
        /// </summary>
        public void SetData(int[] data) {
            lock (key) {
                Histogram=data;
            }
            this.Invalidate();
        }
        object key = new Object();

        protected override void OnPaintBackground(PaintEventArgs e) {
            base.OnPaintBackground(e);
        }
    }
}
