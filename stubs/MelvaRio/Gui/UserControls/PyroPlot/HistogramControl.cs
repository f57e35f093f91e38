// Part of the stand-in of the host program (see stubs/): the host's histogram plot, drawn with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Sellezo.MelvaRio.Gui.UserControls.PyroChartControl;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.Gui.UserControls.PyroPlot
{
    /// <summary>
    /// A histogram: one bar per dispensation with the dispensed nucleotide under it. A bar whose
    /// least and greatest heights differ shows the range between them hatched.
    /// </summary>
    public class HistogramControl : UserControl
    {
        private double[] positions = new double[0];
        private string labels = String.Empty;
        private List<ValuePair<float, float>> heights = new List<ValuePair<float, float>>();
        private float[] subtractions = new float[0];
        private DispensationRegionType[] regionTypes = new DispensationRegionType[0];
        private string title = String.Empty;

        /// <summary>
        /// Creates an empty histogram.
        /// </summary>
        public HistogramControl()
        {
            Histogram = new PlotSeries(Colors.PyrogramColor) { Width = 0.5f };
            VariableRegionPlot = new PlotSeries(Colors.VariablePositionColor);
        }

        /// <summary>
        /// How the bars are drawn.
        /// </summary>
        public PlotSeries Histogram { get; private set; }

        /// <summary>
        /// How the dispensations of the variable position are marked.
        /// </summary>
        public PlotSeries VariableRegionPlot { get; private set; }

        /// <summary>
        /// The title written above the plot.
        /// </summary>
        public string Title
        {
            set { title = value ?? String.Empty; }
        }

        /// <summary>
        /// Forgets the bars, subtractions and regions.
        /// </summary>
        public void Clear()
        {
            positions = new double[0];
            labels = String.Empty;
            heights = new List<ValuePair<float, float>>();
            subtractions = new float[0];
            regionTypes = new DispensationRegionType[0];
        }

        /// <summary>
        /// Sets the bars.
        /// </summary>
        /// <param name="x">The x position of each bar.</param>
        /// <param name="dispensationOrder">The letter written under each bar.</param>
        /// <param name="heights">The least (Value1) and greatest (Value2) height of each bar.</param>
        public void SetIntensities(double[] x, string dispensationOrder, List<ValuePair<float, float>> heights)
        {
            positions = x ?? new double[0];
            labels = dispensationOrder ?? String.Empty;
            this.heights = heights ?? new List<ValuePair<float, float>>();
        }

        /// <summary>
        /// Sets the part of each bar's height that is subtracted (negative values), drawn hatched at
        /// the top of the bar.
        /// </summary>
        /// <param name="values">One value per bar.</param>
        public void SetNonSpecificSignalSubstraction(float[] values)
        {
            subtractions = values ?? new float[0];
        }

        /// <summary>
        /// Sets the region type of each bar; the bars of out-of-phase regions, the variable
        /// position, get a background in <see cref="VariableRegionPlot"/>'s colour.
        /// </summary>
        /// <param name="types">The region type of each bar.</param>
        /// <param name="regions">The region number of each bar.</param>
        public void SetRegions(DispensationRegionType[] types, int[] regions)
        {
            regionTypes = types ?? new DispensationRegionType[0];
        }

        /// <summary>
        /// Draws the histogram.
        /// </summary>
        /// <param name="width">The width of the picture in pixels.</param>
        /// <param name="height">The height of the picture in pixels.</param>
        /// <returns>The picture as PNG, positioned at its end.</returns>
        public MemoryStream GetImageStream(int width, int height)
        {
            int count = Math.Min(positions.Length, heights.Count);
            double xMax = 1;
            double yMax = 1;

            for (int i = 0; i < count; i++)
            {
                xMax = Math.Max(xMax, positions[i] + 0.5);
                yMax = Math.Max(yMax, heights[i].Value2);
            }

            MemoryStream stream = new MemoryStream();

            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f, GraphicsUnit.Pixel))
            using (Brush regionBrush = new SolidBrush(VariableRegionPlot.Color))
            using (Brush barBrush = Histogram.CreateBarBrush(BackColor))
            using (Brush rangeBrush = new HatchBrush(HatchStyle.BackwardDiagonal, Histogram.Color, BackColor))
            using (Brush subtractionBrush = new HatchBrush(HatchStyle.Percent50, Color.White, Histogram.Color))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(BackColor);
                PlotArea area = new PlotArea(width, height, title.Length > 0, 0, xMax, 0, yMax * 1.1);

                for (int i = 0; i < count && i < regionTypes.Length; i++)
                {
                    if (regionTypes[i] == DispensationRegionType.OutOfPhase)
                    {
                        g.FillRectangle(regionBrush, area.Box(positions[i] - 0.5, positions[i] + 0.5, area.YMin, area.YMax));
                    }
                }

                double half = Histogram.Width / 2.0;
                for (int i = 0; i < count; i++)
                {
                    double least = heights[i].Value1;
                    double greatest = heights[i].Value2;
                    g.FillRectangle(barBrush, area.Box(positions[i] - half, positions[i] + half, 0, least));

                    if (greatest > least)
                    {
                        g.FillRectangle(rangeBrush, area.Box(positions[i] - half, positions[i] + half, least, greatest));
                    }

                    if (i < subtractions.Length && subtractions[i] < 0)
                    {
                        g.FillRectangle(subtractionBrush, area.Box(positions[i] - half, positions[i] + half, greatest + subtractions[i], greatest));
                    }

                    if (i < labels.Length)
                    {
                        area.DrawLabel(g, font, labels[i].ToString(), positions[i]);
                    }
                }

                area.DrawFrame(g, font, title);
                bitmap.Save(stream, ImageFormat.Png);
            }

            return stream;
        }
    }
}
