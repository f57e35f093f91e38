// Part of the stand-in of the host program (see stubs/): settings of the host's plot controls.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Sellezo.MelvaRio.Gui.UserControls.PyroChartControl
{
    /// <summary>
    /// How one series of a plot (a trace, bars or shaded regions) is drawn.
    /// </summary>
    public class PlotSeries
    {
        /// <summary>
        /// Creates a series drawn in a colour.
        /// </summary>
        /// <param name="color">The colour.</param>
        internal PlotSeries(Color color)
        {
            Color = color;
            Width = 1;
        }

        /// <summary>
        /// The colour of the series.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// The width of a bar, in the units of the x axis.
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Where bars stand relative to their x values; centred on them when not set.
        /// </summary>
        public Alignment? BarAlignment { get; set; }

        /// <summary>
        /// The hatching bars are filled with; solid when not set.
        /// </summary>
        public HatchStyle? HatchStyle { get; set; }

        /// <summary>
        /// Whether the gaps of a hatching let the plot behind show through.
        /// </summary>
        public bool Transparent { get; set; }

        /// <summary>
        /// The brush that fills a bar of the series.
        /// </summary>
        /// <param name="background">The plot's background colour.</param>
        internal Brush CreateBarBrush(Color background)
        {
            if (HatchStyle.HasValue)
            {
                return new HatchBrush(HatchStyle.Value, Color, Transparent ? Color.Transparent : background);
            }

            return new SolidBrush(Color);
        }
    }
}
