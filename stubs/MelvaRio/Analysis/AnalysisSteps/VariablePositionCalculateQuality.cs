// Part of the stand-in of the host program (see shared/host-standin.md): the quality checks of a
// variable position (site).
using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.CalculateQuality;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CalculateQuality;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.VariablePositionCalculateQuality
{
    /// <summary>
    /// How strict a quality check is; the value picks a factor from a list of stringency factors
    /// (Low the first, Medium the second, High the third).
    /// </summary>
    public enum StringencyValue
    {
        /// <summary>Low stringency.</summary>
        Low,

        /// <summary>Medium stringency.</summary>
        Medium,

        /// <summary>High stringency.</summary>
        High
    }

    /// <summary>
    /// Default settings of the site quality checks.
    /// </summary>
    public interface IVariablePositionCalculateQualityDefaultParameterProvider : ICalculateQualityDefaultParameterProvider
    {
        /// <summary>Check and fail limit of the signal of one incorporation (trace units).</summary>
        ValuePair<double, double> RluCutoffLimits { get; }

        /// <summary>Check and fail limit of the number of reference peaks after a site.</summary>
        ValuePair<double, double> NrOfReferencePeaksLimits { get; }

        /// <summary>Number of quality peaks after a site that make its quality window.</summary>
        int NrOfIncludedQualityPeaksAfterVariableRegion { get; }
    }

    /// <summary>
    /// The quality checks of a site. Each compares one measure with its limits and adds the
    /// uncertain or failed warning to the site's result.
    /// </summary>
    public class VariablePositionCalculateQualityAnalysis : BaseAnalysisStep
    {
        /// <summary>
        /// The signal of one incorporation in the region (its mean scale factor) against the RLU
        /// cutoff limits (lower is worse).
        /// </summary>
        public static void CalculateRLUQuality(Polymorphism polymorphism, OutOfPhaseRegion region, AQCalculateQualityParameters parameters)
        {
            if (polymorphism == null || polymorphism.AnalysisResult == null || region == null)
            {
                return;
            }

            polymorphism.AnalysisResult.Quality.AddWarningAtPosition(region.GetAverageScaleFactor(), parameters.RluCutoffLimits,
                "Uncertain: low signal (RLU) in the variable region.", "Failed: too low signal (RLU) in the variable region.",
                WarningSeverity.MINOR, WarningType.TECHNICAL, false, false, parameters.SaveIgnoredWarnings);
        }

        /// <summary>
        /// The mean width of the quality peaks against the mean peak width limits (higher is worse),
        /// unless wide peaks are ignored.
        /// </summary>
        public static void CalculateWidePeaksQuality(Polymorphism polymorphism, Histogram peakWidths, bool[] qualityPeaks, AQCalculateQualityParameters parameters)
        {
            if (polymorphism == null || polymorphism.AnalysisResult == null || peakWidths == null || qualityPeaks == null || parameters.IgnoreWidePeaks)
            {
                return;
            }

            double sum = 0;
            int count = 0;
            for (int i = 0; i < qualityPeaks.Length && i < peakWidths.Length; i++)
            {
                if (qualityPeaks[i])
                {
                    sum += peakWidths[i];
                    count++;
                }
            }

            if (count > 0)
            {
                polymorphism.AnalysisResult.Quality.AddWarningAtPosition(sum / count, parameters.MeanPeakWidthLimits,
                    "Uncertain: wide peaks.", "Failed: too wide peaks.",
                    WarningSeverity.MINOR, WarningType.TECHNICAL, false, false, parameters.SaveIgnoredWarnings);
            }
        }

        /// <summary>
        /// The change of the baseline from the first nucleotide dispensation to the last, against
        /// the overall baseline drift limits (higher is worse), unless initial drift is ignored.
        /// </summary>
        public static void CalculateOverallBaseLineDriftQualityForVarPos(AQCalculateQualityInData inData, Polymorphism polymorphism, OutOfPhaseRegion region, AQCalculateQualityParameters parameters)
        {
            double[] baseLine = inData.BaseLineOffsets;
            if (polymorphism == null || polymorphism.AnalysisResult == null || baseLine == null || baseLine.Length < 2 || parameters.IgnoreInitialBaselineDrift)
            {
                return;
            }

            double drift = Math.Abs(baseLine[baseLine.Length - 1] - baseLine[0]);
            polymorphism.AnalysisResult.Quality.AddWarningAtPosition(drift, parameters.OverallBaselineDriftLimits,
                "Uncertain: baseline drift.", "Failed: too high baseline drift.",
                WarningSeverity.MINOR, WarningType.TECHNICAL, false, false, parameters.SaveIgnoredWarnings);
        }

        /// <summary>
        /// The height of the substrate peak at the start of the run. Not modelled: the stand-in's
        /// runs give the enzyme and substrate dispensations no peak, so the quality stays as it is.
        /// </summary>
        public static void CalculateInitialSubstratePeakHeightForVarPos(AQCalculateQualityInData inData, AQCalculateQualityParameters parameters, Polymorphism polymorphism)
        {
        }

        /// <summary>
        /// The quality window of the region: the number of present reference (quality) peaks among
        /// the quality peaks after it (and, where the run ends first, the nearest before it),
        /// against the reference peak limits (lower is worse).
        /// <paramref name="variablePolyPreRefPatternQuality"/> gives back
        /// <paramref name="previousRefPatternQuality"/>; <paramref name="variablePolyRefPatternQuality"/>
        /// the quality of this window.
        /// </summary>
        public static void CalculateQualityWindowQuality(AQCalculateQualityInData inData, Polymorphism polymorphism, OutOfPhaseRegion region,
            bool[] missingPeakPositions, Quality previousRefPatternQuality, AQCalculateQualityParameters parameters,
            out Quality variablePolyPreRefPatternQuality, out Quality variablePolyRefPatternQuality)
        {
            variablePolyPreRefPatternQuality = previousRefPatternQuality;
            variablePolyRefPatternQuality = Quality.Complete;
            bool[] qualityPeaks = inData.QualityPeaks;
            if (polymorphism == null || polymorphism.AnalysisResult == null || region == null || qualityPeaks == null)
            {
                return;
            }

            // The window takes the quality peaks after the region, and when the run ends first,
            // the nearest ones before it.
            int present = 0;
            int seen = 0;
            int start = region.GetDispensationStartPosition();
            for (int i = start + region.Length; i < qualityPeaks.Length && seen < parameters.NrOfIncludedQualityPeaksAfterVariableRegion; i++)
            {
                CountQualityPeak(qualityPeaks, missingPeakPositions, i, ref seen, ref present);
            }

            for (int i = Math.Min(start, qualityPeaks.Length) - 1; i >= 0 && seen < parameters.NrOfIncludedQualityPeaksAfterVariableRegion; i--)
            {
                CountQualityPeak(qualityPeaks, missingPeakPositions, i, ref seen, ref present);
            }

            variablePolyRefPatternQuality = polymorphism.AnalysisResult.Quality.AddWarningAtPosition(present, parameters.NrOfReferencePeaksLimits,
                "Uncertain: few reference peaks after the variable region.", "Failed: no reference peaks after the variable region.",
                WarningSeverity.MINOR, WarningType.TECHNICAL, false, false, parameters.SaveIgnoredWarnings);
        }

        private static void CountQualityPeak(bool[] qualityPeaks, bool[] missingPeakPositions, int i, ref int seen, ref int present)
        {
            if (qualityPeaks[i])
            {
                seen++;
                if (missingPeakPositions == null || i >= missingPeakPositions.Length || !missingPeakPositions[i])
                {
                    present++;
                }
            }
        }

        /// <summary>
        /// The number of possible dispensation errors and missing peaks before the region, against
        /// the dispensation error limits (higher is worse), unless dispensation errors are ignored.
        /// </summary>
        public static void CalculatePreceedingPeaksQuality(AQCalculateQualityInData inData, Polymorphism polymorphism, OutOfPhaseRegion region,
            int[] dispErrorPositions, bool[] missingPeakPositions, AQCalculateQualityParameters parameters)
        {
            if (polymorphism == null || polymorphism.AnalysisResult == null || region == null || parameters.IgnorePossibleDispensationErrors)
            {
                return;
            }

            int start = region.GetDispensationStartPosition();
            int errors = 0;
            foreach (int position in dispErrorPositions ?? new int[0])
            {
                if (position < start)
                {
                    errors++;
                }
            }

            for (int i = 0; missingPeakPositions != null && i < start && i < missingPeakPositions.Length; i++)
            {
                if (missingPeakPositions[i])
                {
                    errors++;
                }
            }

            polymorphism.AnalysisResult.Quality.AddWarningAtPosition(errors, parameters.DispensationErrorLimits,
                "Uncertain: possible dispensation errors before the variable region.", "Failed: dispensation errors before the variable region.",
                WarningSeverity.MINOR, WarningType.TECHNICAL, false, false, parameters.SaveIgnoredWarnings);
        }
    }
}
