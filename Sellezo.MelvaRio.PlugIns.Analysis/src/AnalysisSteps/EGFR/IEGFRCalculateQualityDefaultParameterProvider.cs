namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.CalculateQuality;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.CalculateQuality;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.VariablePositionCalculateQuality;

    /// <summary>
    /// Interface for EGFR specific default parameter provider for calculation of quality.
    /// </summary>
    public interface IEGFRCalculateQualityDefaultParameterProvider : IAQCalculateQualityDefaultParameterProvider, IVariablePositionCalculateQualityDefaultParameterProvider, ICalculateQualityDefaultParameterProvider
    {
        /// <summary>
        /// Gets re-analysis limit.
        /// </summary>
        double ReAnalyzationLimit { get; }
    }
}
