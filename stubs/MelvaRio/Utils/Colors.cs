// Part of the stand-in of the host program (see stubs/): the fixed colours of the host's plots and reports.
using System;
using System.Drawing;

namespace Sellezo.MelvaRio.Utils
{
    /// <summary>
    /// The colours the host draws pyrograms, histograms and results with.
    /// </summary>
    public static class Colors
    {
        /// <summary>
        /// The colour of a pyrogram trace and of histogram bars.
        /// </summary>
        public static Color PyrogramColor
        {
            get { return Color.FromArgb(0, 51, 153); }
        }

        /// <summary>
        /// The colour that marks the dispensations of a variable position.
        /// </summary>
        public static Color VariablePositionColor
        {
            get { return Color.FromArgb(255, 236, 170); }
        }

        /// <summary>
        /// The colour of the theoretical histogram drawn over a pyrogram.
        /// </summary>
        public static Color OverlaidHistogramColor
        {
            get { return Color.FromArgb(150, 150, 150); }
        }

        /// <summary>
        /// The background of a failed result.
        /// </summary>
        public static Color FailedColor
        {
            get { return Color.FromArgb(255, 160, 160); }
        }

        /// <summary>
        /// A colour moved towards white: each component c becomes c + (255 - c) * factor, so 0 keeps
        /// the colour and 1 gives white.
        /// </summary>
        /// <param name="color">The colour to brighten.</param>
        /// <param name="factor">How far to move towards white, from 0 to 1.</param>
        public static Color GetBrightColor(Color color, double factor)
        {
            factor = Math.Max(0.0, Math.Min(1.0, factor));
            return Color.FromArgb(color.A, Brighten(color.R, factor), Brighten(color.G, factor), Brighten(color.B, factor));
        }

        private static int Brighten(int component, double factor)
        {
            return (int)Math.Round(component + (255 - component) * factor);
        }
    }
}
