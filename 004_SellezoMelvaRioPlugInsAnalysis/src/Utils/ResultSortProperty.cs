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
        FREQUENCY
    }
}
