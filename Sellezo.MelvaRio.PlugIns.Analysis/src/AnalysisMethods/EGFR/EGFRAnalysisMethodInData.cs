namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
    using Sellezo.MelvaRio.Analysis.AnalysisMethods;
    using Sellezo.MelvaRio.Analysis.Structures;
    using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;

    /// <summary>
    /// Analysis Method In data
    /// </summary>
    public class EGFRAnalysisMethodInData : AnalysisInData, IEGFRAnalysisMethodInData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EGFRAnalysisMethodInData"/> class.
        /// </summary>
        /// <param name="intensities">Intensities</param>
        /// <param name="timeStamps">Time stamps</param>
        /// <param name="dispMoments">Disp moment</param>
        /// <param name="dispOrder">Disp order.</param>
        /// <param name="assaySetup">Assay setup</param>
        public EGFRAnalysisMethodInData(double[] intensities, int[] timeStamps, int[] dispMoments, string dispOrder, IEGFRAssaySetupProvider assaySetup)
            : base(intensities, timeStamps, dispMoments, dispOrder)
        {
            // The provider is stored as given, with no null check.
            this.AssaySetup = assaySetup;
        }

        /// <summary>
        /// Gets access to the assay setup provider
        /// </summary>
        public IEGFRAssaySetupProvider AssaySetup
        {
            get;
            // The private setter means the provider is assigned only in the constructor.
            private set;
        }
    }
}
