using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.FrequencyCalculation;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    /// <summary>
    /// Parameters used in AQ Calculate Frequency
    /// </summary>
    public class EGFRCalculateFrequencyParameters : FrequencyCalculationParameters
    {
        /// <summary>
        /// Constructor, note that the ReAnalyzationLimit is set in the defaultParameters.
        /// </summary>
        /// <param name="defaultParameters"></param>
        public EGFRCalculateFrequencyParameters(IEGFRCalculateFrequencyDefaultParameterProvider defaultParameters)
            : base(defaultParameters)
        {
            // The base constructor runs first and this limit is copied only once, so later changes
            // in the provider do not reach this instance.
            ReAnalyzationLimit = defaultParameters.ReAnalyzationLimit;
        }

        /// <summary>
        /// Pattern Deviation above which the TestProtocol is said to be biased and fails.
        /// </summary>
        public double ReAnalyzationLimit { get; private set; }

    }
}
