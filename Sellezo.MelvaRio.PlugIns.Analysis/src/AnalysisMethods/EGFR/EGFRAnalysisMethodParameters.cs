using Sellezo.MelvaRio.Analysis.AnalysisMethods;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CalculateQuality;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CompensateTheoreticalHistogram;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ComputeScaleAndDropOff;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CreateTheoreticalHistogram;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.DetermineUseOfPeaks;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.MeasureBaseLine;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ParseSequence;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PeakCharacterisation;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
    /// <summary>
    /// Container for the method's parameters.
    /// One instance is created for each AnalyserWorker.
    /// </summary>
    public class EGFRAnalysisMethodParameters : IEGFRAnalysisMethodParameters
    {
        /// <summary>
        /// Constructor, create the parameters
        /// </summary>
        public EGFRAnalysisMethodParameters()
        {
            // One set of defaults feeds every step that takes a provider, so all such steps start
            // from the same values.
            EGFRDefaultParameters defaultValues = new EGFRDefaultParameters();

            // The three steps below take their settings from the defaults; each later step is
            // built after the one it follows.
            this.MeasureBaseLineParameters = new MeasureBaseLineParameters(defaultValues);
            this.PeakCharacterisationParameters = new PeakCharacterisationParameters(defaultValues);
            this.DetermineUseOfPeaksParameters = new DetermineUseOfPeaksParameters(defaultValues);
            this.CompensateTheoreticalHistogramParameters = new CompensateTheoreticalHistogramParameters(defaultValues);
            // This overrides the default factor after construction, so the 0.9 always wins over
            // the provider value for this method.
            this.CompensateTheoreticalHistogramParameters.APeakAdjustmentFactor = 0.9;

            // These three steps take no provider and start from their own built-in settings.
            this.ParseSequenceParameters = new ParseSequenceParameters();
            this.ComputeScaleAndDropOffParameters = new ComputeScaleAndDropOffParameters();
            this.CreateTheoreticalHistogramParameters = new CreateTheoreticalHistogramParameters();

            // Both EGFR steps copy ReAnalyzationLimit from the same defaults, so the two limits
            // start equal.
            this.EGFRCalculateFrequencyParameters = new EGFRCalculateFrequencyParameters(defaultValues);
            this.EGFRCalculateQualityParameters = new EGFRCalculateQualityParameters(defaultValues);
            // The cutoff pair is set after construction, replacing any value the base set from the
            // defaults.
            this.EGFRCalculateQualityParameters.RluCutoffLimits = new ValuePair<double, double>(30, 10);
        }
        #region IEGFRAnalysisMethodParameters Members

        /// <summary>
        /// Parameters for the corresponding step
        /// </summary>
        public MeasureBaseLineParameters MeasureBaseLineParameters { get; set; }
        /// <summary>
        /// Parameters for the corresponding step
        /// </summary>
        public PeakCharacterisationParameters PeakCharacterisationParameters { get; set; }
        /// <summary>
        /// Parameters for the corresponding step
        /// </summary>
        public ParseSequenceParameters ParseSequenceParameters { get; set; }
        /// <summary>
        /// Parameters for the corresponding step
        /// </summary>
        public DetermineUseOfPeaksParameters DetermineUseOfPeaksParameters { get; set; }
        /// <summary>
        /// Parameters for the corresponding step
        /// </summary>
        public CreateTheoreticalHistogramParameters CreateTheoreticalHistogramParameters { get; set; }
        /// <summary>
        /// Parameters for the corresponding step
        /// </summary>
        public ComputeScaleAndDropOffParameters ComputeScaleAndDropOffParameters { get; set; }
        /// <summary>
        /// Parameters for the corresponding step
        /// </summary>
        public CompensateTheoreticalHistogramParameters CompensateTheoreticalHistogramParameters { get; set; }
        /// <summary>
        /// Parameters for the corresponding step
        /// </summary>
        public EGFRCalculateFrequencyParameters EGFRCalculateFrequencyParameters { get; set; }
        /// <summary>
        /// Parameters for the corresponding step
        /// </summary>
        public EGFRCalculateQualityParameters EGFRCalculateQualityParameters { get; set; }
        /// <summary>
        /// Name of the running run, only used for tuning purpose
        /// </summary>
        public string RunName { get; set; }
        /// <summary>
        /// Current well, only used for tuning purpose
        /// </summary>
        public int WellNr { get; set; }
        #endregion
    }
}
