// Part of the stand-in of the host program (see stubs/): the host's pyrogram plot, drawn with System.Drawing.
using System;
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
    /// A pyrogram: the light trace of a well over time, its baseline and peak heights, the dispensed
    /// nucleotides under their moments, and optionally a histogram of expected heights drawn over it.
    /// </summary>
    public class PyrogramControl : UserControl
    {
        private int[] timestamps = new int[0];
        private double[] intensities = new double[0];
        private int[] momentIndices = new int[0];
        private int[] baseLineMoments = new int[0];
        private double[] baseLine = new double[0];
        private double[] peakHeights = new double[0];
        private int[] reagentMoments = new int[0];
        private string reagents = String.Empty;
        private int[] histogramMoments = new int[0];
        private decimal[] histograms = new decimal[0];
        private DispensationRegionType[] regionTypes = new DispensationRegionType[0];
        private bool showHistograms;
        private string title = String.Empty;

        /// <summary>
        /// Creates an empty pyrogram.
        /// </summary>
        public PyrogramControl()
        {
            Pyrogram = new PlotSeries(Colors.PyrogramColor);
            VariableRegionPlot = new PlotSeries(Colors.VariablePositionColor);
            Histogram = new PlotSeries(Colors.OverlaidHistogramColor);
        }

        /// <summary>
        /// How the trace is drawn.
        /// </summary>
        public PlotSeries Pyrogram { get; private set; }

        /// <summary>
        /// How the dispensations of the variable position are marked.
        /// </summary>
        public PlotSeries VariableRegionPlot { get; private set; }

        /// <summary>
        /// How the histogram drawn over the trace is drawn; its width is in the units of the timestamps.
        /// </summary>
        public PlotSeries Histogram { get; private set; }

        /// <summary>
        /// Whether the histogram set by <see cref="SetHistograms"/> is drawn.
        /// </summary>
        public bool ShowHistograms
        {
            set { showHistograms = value; }
        }

        /// <summary>
        /// The title written above the plot.
        /// </summary>
        public string Title
        {
            set { title = value ?? String.Empty; }
        }

        /// <summary>
        /// Forgets everything that was set, keeping the series' looks.
        /// </summary>
        public void Clear()
        {
            timestamps = new int[0];
            intensities = new double[0];
            momentIndices = new int[0];
            baseLineMoments = new int[0];
            baseLine = new double[0];
            peakHeights = new double[0];
            reagentMoments = new int[0];
            reagents = String.Empty;
            histogramMoments = new int[0];
            histograms = new decimal[0];
            regionTypes = new DispensationRegionType[0];
            showHistograms = false;
        }

        /// <summary>
        /// Sets the trace.
        /// </summary>
        /// <param name="timestamps">The time of each sample.</param>
        /// <param name="intensities">The intensity of each sample.</param>
        /// <param name="momentIndices">The index of the sample at each dispensation, marked on the x axis.</param>
        public void SetIntensities(int[] timestamps, double[] intensities, int[] momentIndices)
        {
            this.timestamps = timestamps ?? new int[0];
            this.intensities = intensities ?? new double[0];
            this.momentIndices = momentIndices ?? new int[0];
        }

        /// <summary>
        /// Sets the baseline of each dispensation.
        /// </summary>
        /// <param name="moments">The dispensation moments.</param>
        /// <param name="baseLine">The baseline at each moment.</param>
        public void SetBaseLine(int[] moments, double[] baseLine)
        {
            baseLineMoments = moments ?? new int[0];
            this.baseLine = baseLine ?? new double[0];
        }

        /// <summary>
        /// Sets the peak height, above the baseline, of each dispensation given to
        /// <see cref="SetBaseLine"/>; each is marked by a short line.
        /// </summary>
        /// <param name="heights">The peak heights.</param>
        public void SetPeakHeights(double[] heights)
        {
            peakHeights = heights ?? new double[0];
        }

        /// <summary>
        /// Sets the nucleotides written under the trace. When there are more moments than letters
        /// (moments of E and S given with letters without them), the letters go with the last moments.
        /// </summary>
        /// <param name="moments">The dispensation moments.</param>
        /// <param name="dispensations">The dispensed letters.</param>
        public void SetReagents(int[] moments, string dispensations)
        {
            reagentMoments = moments ?? new int[0];
            reagents = dispensations ?? String.Empty;
        }

        /// <summary>
        /// Sets the histogram drawn over the trace: a bar per moment, standing on the baseline.
        /// </summary>
        /// <param name="moments">The moment of each bar.</param>
        /// <param name="histograms">The height of each bar, in the trace's units.</param>
        public void SetHistograms(int[] moments, decimal[] histograms)
        {
            histogramMoments = moments ?? new int[0];
            this.histograms = histograms ?? new decimal[0];
        }

        /// <summary>
        /// Sets the region type of each dispensation given to <see cref="SetBaseLine"/>; the time
        /// from an out-of-phase dispensation, the variable position, to the next gets a background
        /// in <see cref="VariableRegionPlot"/>'s colour.
        /// </summary>
        /// <param name="types">The region type of each dispensation.</param>
        /// <param name="regions">The region number of each dispensation.</param>
        public void SetRegions(DispensationRegionType[] types, int[] regions)
        {
            regionTypes = types ?? new DispensationRegionType[0];
        }

        /// <summary>
        /// Draws the pyrogram.
        /// </summary>
        /// <param name="width">The width of the picture in pixels.</param>
        /// <param name="height">The height of the picture in pixels.</param>
        /// <returns>The picture as PNG, positioned at its end.</returns>
        public MemoryStream GetImageStream(int width, int height)
        {
            int samples = Math.Min(timestamps.Length, intensities.Length);
            double xMin = Double.MaxValue, xMax = Double.MinValue, yMin = 0, yMax = 1;

            for (int i = 0; i < samples; i++)
            {
                xMin = Math.Min(xMin, timestamps[i]);
                xMax = Math.Max(xMax, timestamps[i]);
                yMin = Math.Min(yMin, intensities[i]);
                yMax = Math.Max(yMax, intensities[i]);
            }

            foreach (int moment in reagentMoments)
            {
                xMin = Math.Min(xMin, moment);
                xMax = Math.Max(xMax, moment);
            }

            if (xMin > xMax)
            {
                xMin = 0;
                xMax = 1;
            }

            for (int i = 0; showHistograms && i < Math.Min(histogramMoments.Length, histograms.Length); i++)
            {
                yMax = Math.Max(yMax, BaseLineAt(histogramMoments[i]) + (double)histograms[i]);
            }

            MemoryStream stream = new MemoryStream();

            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f, GraphicsUnit.Pixel))
            using (Brush regionBrush = new SolidBrush(VariableRegionPlot.Color))
            using (Brush barBrush = Histogram.CreateBarBrush(BackColor))
            using (Pen barPen = new Pen(Histogram.Color))
            using (Pen tracePen = new Pen(Pyrogram.Color, 1.5f))
            using (Pen baseLinePen = new Pen(Color.DarkGray) { DashStyle = DashStyle.Dash })
            using (Pen peakPen = new Pen(Color.Black))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(BackColor);
                PlotArea area = new PlotArea(width, height, title.Length > 0, xMin, xMax, yMin, yMax * 1.05);
                double interval = baseLineMoments.Length > 1 ? (baseLineMoments[baseLineMoments.Length - 1] - baseLineMoments[0]) / (double)(baseLineMoments.Length - 1) : (xMax - xMin) / 10;

                for (int i = 0; i < regionTypes.Length && i < baseLineMoments.Length; i++)
                {
                    if (regionTypes[i] == DispensationRegionType.OutOfPhase)
                    {
                        double end = i + 1 < baseLineMoments.Length ? baseLineMoments[i + 1] : baseLineMoments[i] + interval;
                        g.FillRectangle(regionBrush, area.Box(baseLineMoments[i], end, area.YMin, area.YMax));
                    }
                }

                if (showHistograms)
                {
                    for (int i = 0; i < Math.Min(histogramMoments.Length, histograms.Length); i++)
                    {
                        double start = histogramMoments[i] - (Histogram.BarAlignment == Alignment.Left ? 0 : Histogram.Width / 2.0);
                        double bottom = BaseLineAt(histogramMoments[i]);
                        RectangleF bar = area.Box(start, start + Histogram.Width, bottom, bottom + (double)histograms[i]);
                        g.FillRectangle(barBrush, bar);
                        g.DrawRectangle(barPen, bar.X, bar.Y, bar.Width, bar.Height);
                    }
                }

                if (baseLineMoments.Length > 1)
                {
                    PointF[] line = new PointF[Math.Min(baseLineMoments.Length, baseLine.Length)];
                    for (int i = 0; i < line.Length; i++)
                    {
                        line[i] = new PointF(area.X(baseLineMoments[i]), area.Y(baseLine[i]));
                    }

                    if (line.Length > 1)
                    {
                        g.DrawLines(baseLinePen, line);
                    }
                }

                if (samples > 1)
                {
                    PointF[] trace = new PointF[samples];
                    for (int i = 0; i < samples; i++)
                    {
                        trace[i] = new PointF(area.X(timestamps[i]), area.Y(intensities[i]));
                    }

                    g.DrawLines(tracePen, trace);
                }

                for (int i = 0; i < Math.Min(peakHeights.Length, Math.Min(baseLineMoments.Length, baseLine.Length)); i++)
                {
                    float y = area.Y(baseLine[i] + peakHeights[i]);
                    g.DrawLine(peakPen, area.X(baseLineMoments[i] - interval / 8), y, area.X(baseLineMoments[i] + interval / 4), y);
                }

                foreach (int index in momentIndices)
                {
                    if (index >= 0 && index < samples)
                    {
                        float x = area.X(timestamps[index]);
                        g.DrawLine(peakPen, x, area.Bounds.Bottom, x, area.Bounds.Bottom + 3);
                    }
                }

                int skipped = Math.Max(0, reagentMoments.Length - reagents.Length);
                for (int i = 0; i < reagents.Length && i + skipped < reagentMoments.Length; i++)
                {
                    area.DrawLabel(g, font, reagents[i].ToString(), reagentMoments[i + skipped]);
                }

                area.DrawFrame(g, font, title);
                bitmap.Save(stream, ImageFormat.Png);
            }

            return stream;
        }

        /// <summary>
        /// The baseline at a time, taken from the nearest earlier baseline moment (0 without a baseline).
        /// </summary>
        private double BaseLineAt(int time)
        {
            double value = baseLine.Length > 0 ? baseLine[0] : 0;

            for (int i = 0; i < Math.Min(baseLineMoments.Length, baseLine.Length) && baseLineMoments[i] <= time; i++)
            {
                value = baseLine[i];
            }

            return value;
        }
    }
}
