// Part of the stand-in of the host program (see shared/host-standin.md): the allele quantification
// quality checks, their data and parameters.
using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ComputeScaleAndDropOff;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.DetermineUseOfPeaks;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.MeasureBaseLine;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PeakCharacterisation;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.VariablePositionCalculateQuality;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.CalculateQuality
{
    /// <summary>
    /// Default settings of the allele quantification quality checks.
    /// </summary>
    public interface IAQCalculateQualityDefaultParameterProvider : IVariablePositionCalculateQualityDefaultParameterProvider
    {
        /// <summary>Check and fail limit of a polymorphism's signal to noise indicator.</summary>
        ValuePair<double, double> PolymorphismSignalToNoiseLimits { get; }

        /// <summary>Check and fail limit of the pattern deviation.</summary>
        ValuePair<double, double> PatternDeviationLimits { get; }

        /// <summary>Check and fail limit of the normalisation indicator.</summary>
        ValuePair<double, double> NormalizationDeviationLimits { get; }

        /// <summary>Factors on the normalisation limits, one per stringency.</summary>
        List<double> NormalizationStringencyFactors { get; }

        /// <summary>Factors on the pattern limits, one per stringency.</summary>
        List<double> PatternStringencyFactors { get; }

        /// <summary>The stringency of the pattern check.</summary>
        StringencyValue PatternDeviationStringencyLevel { get; }

        /// <summary>The stringency of the normalisation check.</summary>
        StringencyValue NormalizationDeviationStringencyLevel { get; }

        /// <summary>Homopolymer length in an InDel from which a warning is given.</summary>
        int InDelHomopolymerWarningLimit { get; }
    }

    /// <summary>
    /// In data of the quality checks: the analysed histogram and the results of the earlier steps.
    /// </summary>
    public class AQCalculateQualityInData
    {
        /// <summary>
        /// Takes the well's data, the analysed histogram and the earlier steps' results.
        /// </summary>
        public AQCalculateQualityInData(IRunDataProvider analysisInData, TheoreticalHistogram analyzedTheoreticalHistogram, IFilteredPyrogramProvider filteredPyrogram,
            IPeakPropertiesProvider peakProperties, ComputeScaleAndDropOffResult computeScaleAndDropOffResult, DetermineUseOfPeaksResult determineUseOfPeaksResult)
        {
            PeakCharacterisationResult peaks = peakProperties as PeakCharacterisationResult;
            MeasureBaseLineResult baseLine = filteredPyrogram as MeasureBaseLineResult;
            AnalyzedTheoreticalHistogram = analyzedTheoreticalHistogram;
            SignalValues = peaks == null ? new Histogram(new double[0]) : peaks.SignalValues;
            PeakWidths = peaks == null ? new Histogram(new double[0]) : peaks.PeakWidths;
            RealPeaks = peaks == null ? new int[0] : peaks.RealPeaks;
            RealPeakLevel = peaks == null ? 0 : peaks.GetRealPeakLevel(analyzedTheoreticalHistogram);
            QualityPeaks = determineUseOfPeaksResult == null ? new bool[0] : determineUseOfPeaksResult.QualityPeaks;
            BaseLineOffsets = baseLine == null ? new double[0] : baseLine.BaseLineOffsets;
        }

        /// <summary>The analysed (scaled) histogram.</summary>
        public TheoreticalHistogram AnalyzedTheoreticalHistogram { get; private set; }

        /// <summary>The peak widths (ms).</summary>
        public Histogram PeakWidths { get; private set; }

        /// <summary>The quality peaks, one flag per dispensation.</summary>
        public bool[] QualityPeaks { get; private set; }

        /// <summary>The mean height of the expected single incorporations.</summary>
        public double RealPeakLevel { get; private set; }

        /// <summary>1 for the real peaks, else 0.</summary>
        public int[] RealPeaks { get; private set; }

        /// <summary>The peak heights.</summary>
        public Histogram SignalValues { get; private set; }

        internal double[] BaseLineOffsets { get; private set; }
    }

    /// <summary>
    /// Parameters of the quality checks.
    /// </summary>
    public class AQCalculateQualityParameters
    {
        private readonly ValuePair<double, double> m_patternDeviationLimits;
        private readonly ValuePair<double, double> m_normalizationDeviationLimits;
        private readonly List<double> m_patternStringencyFactors;
        private readonly List<double> m_normalizationStringencyFactors;
        private readonly StringencyValue m_patternStringency;
        private readonly StringencyValue m_normalizationStringency;

        /// <summary>
        /// Takes the settings from <paramref name="defaultValues"/>.
        /// </summary>
        public AQCalculateQualityParameters(IAQCalculateQualityDefaultParameterProvider defaultValues)
        {
            PolymorphismSignalToNoiseLimits = defaultValues.PolymorphismSignalToNoiseLimits;
            RluCutoffLimits = defaultValues.RluCutoffLimits;
            IgnoreLowSignalToNoiseRatio = defaultValues.IgnoreLowSignalToNoiseRatio;
            SaveIgnoredWarnings = defaultValues.SaveIgnoredWarnings;
            IgnoreWidePeaks = defaultValues.IgnoreWidePeaks;
            IgnorePossibleDispensationErrors = defaultValues.IgnorePossibleDispensationErrors;
            IgnoreInitialBaselineDrift = defaultValues.IgnoreInitialBaselineDrift;
            MeanPeakWidthLimits = defaultValues.MeanPeakWidthLimits;
            DispensationErrorLimits = defaultValues.DispensationErrorLimits;
            OverallBaselineDriftLimits = defaultValues.OverallBaselineDriftLimits;
            NrOfReferencePeaksLimits = defaultValues.NrOfReferencePeaksLimits;
            NrOfIncludedQualityPeaksAfterVariableRegion = defaultValues.NrOfIncludedQualityPeaksAfterVariableRegion;
            InDelHomopolymerWarningLimit = defaultValues.InDelHomopolymerWarningLimit;
            m_patternDeviationLimits = defaultValues.PatternDeviationLimits;
            m_normalizationDeviationLimits = defaultValues.NormalizationDeviationLimits;
            m_patternStringencyFactors = defaultValues.PatternStringencyFactors;
            m_normalizationStringencyFactors = defaultValues.NormalizationStringencyFactors;
            m_patternStringency = defaultValues.PatternDeviationStringencyLevel;
            m_normalizationStringency = defaultValues.NormalizationDeviationStringencyLevel;
        }

        /// <summary>Check and fail limit of a polymorphism's signal to noise indicator.</summary>
        public ValuePair<double, double> PolymorphismSignalToNoiseLimits { get; private set; }

        /// <summary>Check and fail limit of the signal of one incorporation (trace units).</summary>
        public ValuePair<double, double> RluCutoffLimits { get; set; }

        /// <summary>Whether a low signal to noise ratio is ignored.</summary>
        public bool IgnoreLowSignalToNoiseRatio { get; private set; }

        /// <summary>Whether warnings of ignored checks are kept.</summary>
        public bool SaveIgnoredWarnings { get; private set; }

        internal bool IgnoreWidePeaks { get; private set; }

        internal bool IgnorePossibleDispensationErrors { get; private set; }

        internal bool IgnoreInitialBaselineDrift { get; private set; }

        internal ValuePair<double, double> MeanPeakWidthLimits { get; private set; }

        internal ValuePair<double, double> DispensationErrorLimits { get; private set; }

        internal ValuePair<double, double> OverallBaselineDriftLimits { get; private set; }

        internal ValuePair<double, double> NrOfReferencePeaksLimits { get; private set; }

        internal int NrOfIncludedQualityPeaksAfterVariableRegion { get; private set; }

        internal int InDelHomopolymerWarningLimit { get; private set; }

        /// <summary>
        /// The normalisation limits times the factor of the normalisation stringency.
        /// </summary>
        public ValuePair<double, double> GetStringencyAdaptedNormalizationLimits()
        {
            return Adapt(m_normalizationDeviationLimits, m_normalizationStringencyFactors, m_normalizationStringency);
        }

        /// <summary>
        /// The pattern limits times the factor of the pattern stringency.
        /// </summary>
        public ValuePair<double, double> GetStringencyAdaptedPatternLimits()
        {
            return Adapt(m_patternDeviationLimits, m_patternStringencyFactors, m_patternStringency);
        }

        private static ValuePair<double, double> Adapt(ValuePair<double, double> limits, List<double> factors, StringencyValue stringency)
        {
            int index = (int)stringency;
            double factor = factors != null && index >= 0 && index < factors.Count ? factors[index] : 1.0;
            return new ValuePair<double, double>(limits.Value1 * factor, limits.Value2 * factor);
        }
    }

    /// <summary>
    /// The result of the quality checks: the histogram whose polymorphisms carry the qualities.
    /// </summary>
    public class AQCalculateQualityResult
    {
        /// <summary>
        /// Keeps the histogram.
        /// </summary>
        public AQCalculateQualityResult(TheoreticalHistogram theoreticalHistogram)
        {
            TheoreticalHistogram = theoreticalHistogram;
        }

        internal TheoreticalHistogram TheoreticalHistogram { get; private set; }
    }

    /// <summary>
    /// The allele quantification quality checks. Each compares one measure with its limits and
    /// adds the uncertain or failed warning to the site's result.
    /// </summary>
    public abstract class AQCalculateQualityAnalysis : BaseAnalysisStep
    {
        /// <summary>
        /// Finds the possible dispensation errors: real peaks where no allele expects a peak.
        /// </summary>
        protected static void CallCheckPyrogramQuality(AQCalculateQualityInData inData, AQCalculateQualityParameters parameters, int[] realPeaks, out int[] dispErrorPositions)
        {
            List<int> errors = new List<int>();
            int i = 0;
            foreach (SequenceDispensation dispensation in inData.AnalyzedTheoreticalHistogram)
            {
                if (realPeaks != null && i < realPeaks.Length && realPeaks[i] != 0 && dispensation.GetMinMaxIdealIntensity().Value2 == 0)
                {
                    errors.Add(i);
                }

                i++;
            }

            dispErrorPositions = errors.ToArray();
        }

        /// <summary>
        /// The missing peaks: dispensations where every allele expects a peak but there is no real
        /// peak, one flag per dispensation of the histogram.
        /// </summary>
        protected static bool[] GetMissingPeakPositions(AQCalculateQualityInData inData, AQCalculateQualityParameters parameters)
        {
            List<bool> missing = new List<bool>();
            int i = 0;
            foreach (SequenceDispensation dispensation in inData.AnalyzedTheoreticalHistogram)
            {
                missing.Add(dispensation.GetMinMaxIdealIntensity().Value1 >= 1 && (i >= inData.RealPeaks.Length || inData.RealPeaks[i] == 0));
                i++;
            }

            return missing.ToArray();
        }

        /// <summary>
        /// The longest homopolymer in the alleles of an InDel against the InDel homopolymer limit
        /// (from the limit on the result is uncertain).
        /// </summary>
        protected static void CalculateInDelHomopolymerWarning(AQCalculateQualityInData inData, AQCalculateQualityParameters parameters, Polymorphism polymorphism)
        {
            if (!(polymorphism is InDel) || polymorphism.AnalysisResult == null)
            {
                return;
            }

            int longest = 0;
            foreach (string allele in polymorphism.Alleles)
            {
                int run = 0;
                for (int i = 0; i < allele.Length; i++)
                {
                    run = i > 0 && allele[i] == allele[i - 1] ? run + 1 : 1;
                    longest = Math.Max(longest, run);
                }
            }

            polymorphism.AnalysisResult.Quality.AddWarningAtPosition(longest, new ValuePair<double, double>(parameters.InDelHomopolymerWarningLimit - 0.5, double.MaxValue),
                "Uncertain: homopolymer in the InDel.", "Failed: homopolymer in the InDel.",
                WarningSeverity.MINOR, WarningType.TECHNICAL, false, false, parameters.SaveIgnoredWarnings);
        }

        /// <summary>
        /// The single peak fit of the polymorphism. Not modelled: the stand-in has no measure of it
        /// apart from the pattern deviation, which the pattern check already weighs, so the quality
        /// stays as it is.
        /// </summary>
        protected static void CalculateAQPolymorphismSpf(Polymorphism polymorphism, OutOfPhaseRegion region, Histogram signalValues, ref Quality bestNotAllowedQuality, AQCalculateQualityParameters parameters)
        {
        }
    }
}
