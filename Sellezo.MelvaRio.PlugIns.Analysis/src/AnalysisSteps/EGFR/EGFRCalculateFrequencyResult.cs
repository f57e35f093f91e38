/*
 * Frequency-calculation result that adds the indices of the mutation site and the control site to
 * the base theoretical histogram. Both indices are set only in the constructor.
 */
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.FrequencyCalculation;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    public class EGFRCalculateFrequencyResult : FrequencyCalculationResult
    {
        public EGFRCalculateFrequencyResult(TheoreticalHistogram theoreticalHistogram, int mutationSiteIdx, int controlSiteIdx)
            : base (theoreticalHistogram)
		{
            MutationSiteIdx = mutationSiteIdx;
            ControlSiteIdx = controlSiteIdx;
        }

        public int MutationSiteIdx { get; private set; }
        public int ControlSiteIdx { get; private set; }
    }
}
