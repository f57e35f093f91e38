// Part of the stand-in of the host program (see shared/host-standin.md): what analysis steps hand on
// to each other.
namespace Sellezo.MelvaRio.Analysis
{
    /// <summary>
    /// Measured run data of one well: the light trace and the dispensations.
    /// </summary>
    public interface IRunDataProvider
    {
        /// <summary>The trace: one intensity per time stamp.</summary>
        double[] Intensities { get; }

        /// <summary>The times of the trace samples (ms).</summary>
        int[] TimeStamps { get; }

        /// <summary>The moment of each letter of the dispensation order (ms).</summary>
        int[] DispMoments { get; }

        /// <summary>The whole dispensation order, E and S included.</summary>
        string DispOrder { get; }
    }

    /// <summary>
    /// The result of the baseline step: the trace with its baseline known.
    /// </summary>
    public interface IFilteredPyrogramProvider
    {
    }

    /// <summary>
    /// The result of the peak step: the peaks of the nucleotide dispensations.
    /// </summary>
    public interface IPeakPropertiesProvider
    {
    }
}
