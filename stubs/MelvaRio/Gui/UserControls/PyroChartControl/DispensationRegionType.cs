// Part of the stand-in of the host program (see stubs/): settings of the host's plot controls.
namespace Sellezo.MelvaRio.Gui.UserControls.PyroChartControl
{
    /// <summary>
    /// The kind of region of the theoretical histogram that a dispensation belongs to.
    /// </summary>
    public enum DispensationRegionType
    {
        /// <summary>A region where the alleles are out of phase: the variable position.</summary>
        OutOfPhase,

        /// <summary>A region where the alleles are in phase.</summary>
        InPhaseRegion,

        /// <summary>A dispensation outside the regions.</summary>
        VariableRegion
    }
}
