using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.CalculateQuality;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    /// <summary>
    /// Parameters used in AQ Calculate Quality for EGFR.
    /// </summary>
    public class EGFRCalculateQualityParameters : AQCalculateQualityParameters
    {
        /// <summary>
        /// Constructor, note that the ReAnalyzationLimit is set in the defaultParameters.
        /// </summary>
        /// <param name="defaultValues"></param>
        public EGFRCalculateQualityParameters(IEGFRCalculateQualityDefaultParameterProvider defaultValues)
            : base(defaultValues)
        {
            ReAnalyzationLimit = defaultValues.ReAnalyzationLimit;
        }

        /// <summary>
        /// Pattern Deviation above which the TestProtocol is said to be biased and fails.
        /// </summary>
        public double ReAnalyzationLimit { get; private set; }
    }
}
