// Part of the stand-in of the host program (see stubs/): the run data as the report plug-ins read it.
namespace Sellezo.MelvaRio.Interfaces
{
    /// <summary>
    /// The measured data of a run, well by well.
    /// </summary>
    public interface IRunData
    {
        /// <summary>
        /// The ID of the plate the run was made on.
        /// </summary>
        string PlateID { get; }

        /// <summary>
        /// The measured data of a well.
        /// </summary>
        /// <param name="well">The well.</param>
        IWellData GetWellData(int well);

        /// <summary>
        /// The sample ID of a well.
        /// </summary>
        /// <param name="well">The well.</param>
        string GetWellInfoSampleNote(int well);

        /// <summary>
        /// The baseline of the trace at each nucleotide dispensation of a well.
        /// </summary>
        /// <param name="well">The well.</param>
        double[] GetBaseLineOffsets(int well);

        /// <summary>
        /// The peak height of each nucleotide dispensation of a well, above its baseline.
        /// </summary>
        /// <param name="well">The well.</param>
        double[] GetSignalValues(int well);
    }
}
