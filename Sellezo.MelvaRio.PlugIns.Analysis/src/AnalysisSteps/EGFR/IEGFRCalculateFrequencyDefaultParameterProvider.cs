namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.FrequencyCalculation;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.PolymorphismCalculation;

    /// <summary>
    /// Interface for default parameter provider for the EGFR specific frequency calculation.
    /// </summary>
    public interface IEGFRCalculateFrequencyDefaultParameterProvider : IFrequencyCalculationDefaultParameterProvider, IPolymorphismCalculationDefaultParameterProvider
    {
        /// <summary>
        /// Gets re-analysis limit.
        /// </summary>
        double ReAnalyzationLimit { get; }
    }
}
