namespace Sellezo.MelvaRio.PlugIns.Analysis.Utils
{
    /// <summary>
    /// Property to sort results by.
    /// </summary>
    public enum ResultSortProperty
    {
        /// <summary>
        /// Pattern.
        /// </summary>
        PATTERN,

        /// <summary>
        /// Frequency.
        /// </summary>
        FREQUENCY,

        /// <summary>
        /// Intended sample.
        /// </summary>
        IntendedSample,

        /// <summary>
        /// Well index.
        /// </summary>
        WellIndex,

        /// <summary>
        /// Sample ID.
        /// </summary>
        SampleID,

        /// <summary>
        /// Mutation code.
        /// </summary>
        MutationCode
    }
}
