// Part of the stand-in of the host program (see stubs/): the run data as the report plug-ins read it.
namespace Sellezo.MelvaRio.Interfaces
{
    /// <summary>
    /// The measured data of one well: its dispensations and its light trace.
    /// </summary>
    public interface IWellData
    {
        /// <summary>
        /// The whole dispensation order, E and S included.
        /// </summary>
        string GetDispensationOrder();

        /// <summary>
        /// The dispensation order without the letters E and S.
        /// </summary>
        string GetDispensationOrderWithoutES();

        /// <summary>
        /// The time of every dispensation of the whole order, in milliseconds.
        /// </summary>
        int[] GetDispensationMoments();

        /// <summary>
        /// The times of the dispensations other than E and S, in milliseconds.
        /// </summary>
        int[] GetDispensationMomentsWithoutES();

        /// <summary>
        /// The light trace: one intensity per timestamp.
        /// </summary>
        double[] GetInstensities();

        /// <summary>
        /// The times of the light trace's samples, in milliseconds.
        /// </summary>
        int[] GetIntensityTimestamps();
    }
}
