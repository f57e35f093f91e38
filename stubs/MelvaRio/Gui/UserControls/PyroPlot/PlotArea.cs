// Part of the stand-in of the host program (see stubs/): shared drawing code of the host's plot controls.
using System;
using System.Drawing;
using System.Globalization;

namespace Sellezo.MelvaRio.Gui.UserControls.PyroPlot
{
    /// <summary>
    /// The plotting rectangle of a picture and the mapping of data values onto it.
    /// </summary>
    internal class PlotArea
    {
        private const int LeftMargin = 50;
        private const int RightMargin = 12;
        private const int BottomMargin = 24;

        internal PlotArea(int width, int height, bool hasTitle, double xMin, double xMax, double yMin, double yMax)
        {
            int top = hasTitle ? 26 : 10;
            Bounds = new Rectangle(LeftMargin, top, Math.Max(1, width - LeftMargin - RightMargin), Math.Max(1, height - top - BottomMargin));
            XMin = xMin;
            XMax = xMax > xMin ? xMax : xMin + 1;
            YMin = yMin;
            YMax = yMax > yMin ? yMax : yMin + 1;
        }

        internal Rectangle Bounds { get; private set; }

        internal double XMin { get; private set; }

        internal double XMax { get; private set; }

        internal double YMin { get; private set; }

        internal double YMax { get; private set; }

        internal float X(double value)
        {
            return (float)(Bounds.Left + (value - XMin) / (XMax - XMin) * Bounds.Width);
        }

        internal float Y(double value)
        {
            return (float)(Bounds.Bottom - (value - YMin) / (YMax - YMin) * Bounds.Height);
        }

        /// <summary>
        /// A rectangle between two x values and two y values, clipped to the plotting rectangle.
        /// </summary>
        internal RectangleF Box(double x1, double x2, double y1, double y2)
        {
            float left = Math.Max(Bounds.Left, Math.Min(X(x1), X(x2)));
            float right = Math.Min(Bounds.Right, Math.Max(X(x1), X(x2)));
            float top = Math.Max(Bounds.Top, Math.Min(Y(y1), Y(y2)));
            float bottom = Math.Min(Bounds.Bottom, Math.Max(Y(y1), Y(y2)));
            return new RectangleF(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top));
        }

        /// <summary>
        /// Draws the axes, the y axis with about five round ticks, and the title.
        /// </summary>
        internal void DrawFrame(Graphics g, Font font, string title)
        {
            using (Pen axis = new Pen(Color.Black))
            using (Brush text = new SolidBrush(Color.Black))
            {
                g.DrawLine(axis, Bounds.Left, Bounds.Top, Bounds.Left, Bounds.Bottom);
                g.DrawLine(axis, Bounds.Left, Bounds.Bottom, Bounds.Right, Bounds.Bottom);

                double step = NiceStep((YMax - YMin) / 5);
                for (double tick = Math.Ceiling(YMin / step) * step; tick <= YMax; tick += step)
                {
                    float y = Y(tick);
                    g.DrawLine(axis, Bounds.Left - 4, y, Bounds.Left, y);
                    string label = tick.ToString("0.###", CultureInfo.InvariantCulture);
                    SizeF size = g.MeasureString(label, font);
                    g.DrawString(label, font, text, Bounds.Left - 6 - size.Width, y - size.Height / 2);
                }

                if (!String.IsNullOrEmpty(title))
                {
                    g.DrawString(title, font, text, Bounds.Left, 4);
                }
            }
        }

        /// <summary>
        /// Writes a text centred under the x axis at an x value.
        /// </summary>
        internal void DrawLabel(Graphics g, Font font, string label, double x)
        {
            using (Brush text = new SolidBrush(Color.Black))
            {
                SizeF size = g.MeasureString(label, font);
                g.DrawString(label, font, text, X(x) - size.Width / 2, Bounds.Bottom + 3);
            }
        }

        private static double NiceStep(double raw)
        {
            if (raw <= 0 || Double.IsNaN(raw) || Double.IsInfinity(raw))
            {
                return 1;
            }

            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double fraction = raw / magnitude;
            return (fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10) * magnitude;
        }
    }
}
