/*
 * Holds the input data for the EGFR quality calculation. It passes the run data, the theoretical
 * histogram, the filtered pyrogram, the peak properties and the results of the scale and drop-off
 * step and the peak-usage step to the AQ quality base. It then adds the mutation and control site
 * indexes taken from the assay setup.
 */
using Sellezo.MelvaRio.Analysis;
using Sellezo.MelvaRio.Analysis.AnalysisMethods.AQAnalysis;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.CalculateQuality;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ComputeScaleAndDropOff;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.DetermineUseOfPeaks;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
	public class EGFRCalculateQualityInData: AQCalculateQualityInData
	{
		public EGFRCalculateQualityInData(IRunDataProvider analysisInData, TheoreticalHistogram analyzedTheoreticalHistogram, IFilteredPyrogramProvider filteredPyrogram, IPeakPropertiesProvider peakProperties, ComputeScaleAndDropOffResult computeScaleAndDropOffResult, DetermineUseOfPeaksResult determineUseOfPeaksResult, IEGFRAssaySetupProvider assaySetup)
            : base(analysisInData, analyzedTheoreticalHistogram, filteredPyrogram, peakProperties, computeScaleAndDropOffResult, determineUseOfPeaksResult)
        {
            // Both indexes are copied once at construction, and their private setters keep them
            // fixed for the object's lifetime. A null assaySetup throws here.
            MutationSiteIdx = assaySetup.MutationSiteIdx;
            ControlSiteIdx = assaySetup.ControlSiteIdx;
        }

        public int MutationSiteIdx { get; private set; }

        public int ControlSiteIdx { get; private set; }

    }
}
