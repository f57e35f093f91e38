namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
    using System.Diagnostics.CodeAnalysis;
    using Sellezo.MelvaRio.Analysis.AnalysisMethods;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.CalculateQuality;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.CompensateTheoreticalHistogram;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.ComputeScaleAndDropOff;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.CreateTheoreticalHistogram;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.DetermineUseOfPeaks;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.MeasureBaseLine;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.ParseSequence;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.PeakCharacterisation;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.PolymorphismCalculation;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.VariablePositionCalculateQuality;
    using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;

    /// <summary>
    /// Interface for set of parameters to pass when running an EGFR analysis.
    /// </summary>
    public interface IEGFRAnalysisMethodParameters : IAnalysisMethodParameters
    {
        /// <summary>
        /// Gets parameters for calculation of pyrogram baseline calculation.
        /// </summary>
        MeasureBaseLineParameters MeasureBaseLineParameters { get; }

        /// <summary>
        /// Gets parameters for peak characterization.
        /// </summary>
        PeakCharacterisationParameters PeakCharacterisationParameters { get; }

        /// <summary>
        /// Gets parameters for parsing of dispense and expected dispense sequence.
        /// </summary>
        ParseSequenceParameters ParseSequenceParameters { get; }

        /// <summary>
        /// Gets parameters for calculating which peaks are to be used.
        /// </summary>
        DetermineUseOfPeaksParameters DetermineUseOfPeaksParameters { get; }

        /// <summary>
        /// Gets parameters for calculating theoretical heights.
        /// </summary>
        CreateTheoreticalHistogramParameters CreateTheoreticalHistogramParameters { get; }

        /// <summary>
        /// Gets parameters for calculating scale factor and drop off.
        /// </summary>
        ComputeScaleAndDropOffParameters ComputeScaleAndDropOffParameters { get; }

        /// <summary>
        /// Gets parameters for compensating theoretical heights.
        /// </summary>
        CompensateTheoreticalHistogramParameters CompensateTheoreticalHistogramParameters { get; }

        /// <summary>
        /// Gets parameters for calculating frequencies.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float", Justification = "As the GCD is a abstract layer not knowing of the actual analysis it is not possible to construct type names as Coeff and such")]
        [SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes", Justification = "Analyzer Plug-In specific namespace for EGFR analysis")]
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "As the GCD is a abstract layer not knowing of the actual analysis it is not possible to construct type names as Coeff and such")]
        EGFRCalculateFrequencyParameters EGFRCalculateFrequencyParameters { get; }

        /// <summary>
        /// Gets parameters for calculating quality.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float", Justification = "As the GCD is a abstract layer not knowing of the actual analysis it is not possible to construct type names as Coeff and such")]
        [SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes", Justification = "Analyzer Plug-In specific namespace for EGFR analysis")]
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "As the GCD is a abstract layer not knowing of the actual analysis it is not possible to construct type names as Coeff and such")]
        EGFRCalculateQualityParameters EGFRCalculateQualityParameters { get; }
    }
}
