// Part of the stand-in of the host program (see stubs/): settings of the host's plot controls.
namespace Sellezo.MelvaRio.Gui.UserControls.PyroChartControl
{
    /// <summary>
    /// Where a bar stands relative to its x value.
    /// </summary>
    public enum Alignment
    {
        /// <summary>The bar starts at its x value.</summary>
        Left
    }
}
