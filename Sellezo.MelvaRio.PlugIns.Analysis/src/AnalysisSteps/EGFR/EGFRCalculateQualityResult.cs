/*
 * Holds EGFR quality-calculation results; it adds nothing to AQCalculateQualityResult and only
 * passes the theoretical histogram to the base constructor.
 */
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.CalculateQuality;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    public class EGFRCalculateQualityResult : AQCalculateQualityResult
    {
        public EGFRCalculateQualityResult(TheoreticalHistogram theoreticalHistogram) : base(theoreticalHistogram)
        { }

    }
}
