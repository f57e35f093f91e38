namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
    /// <summary>
    /// Interface for default parameters common for all EGFR methods.
    /// </summary>
    public interface IEGFRMethodDefaultParameterProvider
    {
        /// <summary>
        /// Gets wild type sequence.
        /// </summary>
        string WildType { get; }

        /// <summary>
        /// Gets dispensation order.
        /// </summary>
        string DispensationOrder { get; }

        /// <summary>
        /// Gets sequence to analyze.
        /// </summary>
        string SequenceToAnalyze { get; }
    }
}
