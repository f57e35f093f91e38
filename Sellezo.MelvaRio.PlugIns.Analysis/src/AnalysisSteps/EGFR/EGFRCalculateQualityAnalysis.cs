/*
 * Grades an EGFR pyrogram's mutation site and, when present, its control site by adding warnings
 * to each site's polymorphism result in place. Calculate delegates to CalculateEGFRQuality, which
 * first runs the pyrogram-wide check and finds missing peaks, then finds the regions holding the
 * mutation and control site indices and runs the per-region checks on each. A reference pattern
 * quality is carried through a ref variable from the mutation site to the control site, so the
 * mutation site must be processed first. Re-analyze and default LOD warnings are added only at the
 * mutation site.
 */
using System;
using System.Linq;
using Sellezo.MelvaRio.Utils;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Analysis.AnalysisSteps;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CalculateQuality;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.VariablePositionCalculateQuality;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.CalculateQuality;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using Sellezo.MelvaRio.PlugIns.Analysis.Utils;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR.Properties;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    #region Calculate quality analysis

    /// <summary>
    /// Performs the calculate quality analysis for EGFR pyrograms
    /// </summary>
    public abstract class EGFRCalculateQualityAnalysis :
        AQCalculateQualityAnalysis
    {

        /// <summary>
        /// Quality changes are made on the polymorphisms inside
        /// inData.AnalyzedTheoreticalHistogram, so the returned result wraps that same histogram
        /// after the warnings have been added.
        /// </summary>
        public static EGFRCalculateQualityResult Calculate(
            EGFRCalculateQualityInData inData,
            EGFRCalculateQualityParameters EGFRParameters
            )
        {
             // calculate the EGFR quality
            CalculateEGFRQuality(inData, EGFRParameters);

            // return result
            return new EGFRCalculateQualityResult(inData.AnalyzedTheoreticalHistogram);
        }

        #region EGFR Quality
        /// <summary>
        /// calculate quality for EGFR pyrogram
        /// </summary>
        protected static void CalculateEGFRQuality(
          EGFRCalculateQualityInData inData,
          EGFRCalculateQualityParameters EGFRParameters
          )
        {
            // Call CheckPyrogram Quality
            int[] dispErrorPositions;
            // The dispersion error positions found here are later handed to the preceding-peaks
            // check of each region.
            AQCalculateQualityAnalysis.CallCheckPyrogramQuality(inData, EGFRParameters, inData.RealPeaks, out dispErrorPositions);

            // Calculate missing peak positions
            bool[] missingPeakPositions = GetMissingPeakPositions(inData, EGFRParameters);


            /* quality analysis */

            Quality previousRefPatternQuality = Quality.None;

            // The as cast gives null when the region holding the mutation site is not an
            // OutOfPhaseRegion, and then neither site gets any region quality.
            OutOfPhaseRegion mutationSiteRegion = EGFRUtils.GetRegionIncludingSite(
                inData.MutationSiteIdx,
                inData.AnalyzedTheoreticalHistogram)
                as OutOfPhaseRegion;

            // The control site counts only if its region is a ConstantSumRegion, which the call
            // below accepts as an OutOfPhaseRegion; any other region type gives null and the
            // control site is skipped.
            ConstantSumRegion controlSiteRegion = EGFRUtils.GetRegionIncludingSite(
                inData.ControlSiteIdx,
                inData.AnalyzedTheoreticalHistogram)
                as ConstantSumRegion;

            /* POLYMORPHISM ON MUTATION SITE */
            if (mutationSiteRegion != null)
            {

                // previousRefPatternQuality starts as None here and leaves this call holding the
                // mutation site's reference pattern quality.
                CalculateQualityOnSingleRegion(mutationSiteRegion, inData, EGFRParameters, dispErrorPositions, missingPeakPositions, ref previousRefPatternQuality);

                /* CALCULATE QUALITY FOR NON AQ RESULTS LIKE RE-ANALYZE AND MISSING SUBSTRATE PEAKS */
                CalculateReAnalyzeQuality(mutationSiteRegion, EGFRParameters);
                // The Quality values returned by this call and the re-analyze check are not used,
                // because their effect is the warning added to the mutation site's result.
                CalculateDefaultLODWarning(mutationSiteRegion);

                /* POLYMORPHISM ON CONTROL SITE */
                if (controlSiteRegion != null)
                {
                    // The control site is checked only when a mutation site region was found, and
                    // it starts from the reference pattern quality left by the mutation site.
                    CalculateQualityOnSingleRegion(controlSiteRegion, inData, EGFRParameters, dispErrorPositions, missingPeakPositions, ref previousRefPatternQuality);
                }
            }
        }

        /// <summary>
        /// Runs every polymorphism-level check for one region, in a fixed order, on the region's
        /// single polymorphism, and updates previousRefPatternQuality for the next region. A null
        /// polymorphism or result, or a result already NotDetected, Uncertain or Fail, skips the
        /// checks entirely.
        /// </summary>
        protected static void CalculateQualityOnSingleRegion(
          OutOfPhaseRegion variableRegion,
          EGFRCalculateQualityInData inData,
          EGFRCalculateQualityParameters EGFRParameters,
          Int32[] dispErrorPositions,
          bool[] missingPeakPositions,
          ref Quality previousRefPatternQuality
          )
        {
            // Get single polymorphism
            Polymorphism polyOfTheRegion = EGFRUtils.GetPolymorphismOfTheRegion(variableRegion);

            // If Initial base results were not complete calculate Quality
            if ((polyOfTheRegion != null)
                && (polyOfTheRegion.AnalysisResult != null)
                && (polyOfTheRegion.AnalysisResult.Quality.Quality != Quality.NotDetected)
                && (polyOfTheRegion.AnalysisResult.Quality.Quality != Quality.Uncertain)
                && (polyOfTheRegion.AnalysisResult.Quality.Quality != Quality.Fail)
                )
            {
                // Complete is recorded first, and each later check can then add its warnings to
                // that result.
                polyOfTheRegion.AnalysisResult.Quality.AddQuality(Quality.Complete);

                // Calculate Polymorphism peaks' quality
                VariablePositionCalculateQualityAnalysis.CalculateRLUQuality(polyOfTheRegion, variableRegion, EGFRParameters);

                // Peak widths and quality peaks come from the input data rather than the region,
                // so this check looks at the polymorphism's peaks within the whole pyrogram.
                VariablePositionCalculateQualityAnalysis.CalculateWidePeaksQuality(polyOfTheRegion, inData.PeakWidths, inData.QualityPeaks, EGFRParameters);

                VariablePositionCalculateQualityAnalysis.CalculateOverallBaseLineDriftQualityForVarPos(inData, polyOfTheRegion, variableRegion, EGFRParameters);

                VariablePositionCalculateQualityAnalysis.CalculateInitialSubstratePeakHeightForVarPos(inData, EGFRParameters, polyOfTheRegion);

                // Save preceeding reference pattern's quality
                Quality variablePolyRefPatternQuality;
                Quality variablePolyPreRefPatternQuality;

                // The check reads the reference pattern quality of the prior region and returns
                // both the preceding and the current reference pattern qualities through out
                // parameters.
                VariablePositionCalculateQualityAnalysis.CalculateQualityWindowQuality(inData, polyOfTheRegion, variableRegion, missingPeakPositions, previousRefPatternQuality, EGFRParameters, out variablePolyPreRefPatternQuality, out variablePolyRefPatternQuality);

                // Only the current reference pattern quality is passed on, so the next region sees
                // this region's outcome.
                previousRefPatternQuality = variablePolyRefPatternQuality;

                // Uses the dispersion error positions and missing peak positions from the start of
                // CalculateEGFRQuality.
                VariablePositionCalculateQualityAnalysis.CalculatePreceedingPeaksQuality(inData, polyOfTheRegion, variableRegion, dispErrorPositions, missingPeakPositions, EGFRParameters);

                AQCalculateQualityAnalysis.CalculateInDelHomopolymerWarning(inData, EGFRParameters, polyOfTheRegion);

                // The signal-to-noise check applies only to SNP polymorphisms, and it gets a local
                // best-not-allowed quality that starts at Complete.
                if (polyOfTheRegion is SNP)
                {
                    Quality bestNotAllowedQuality = Quality.Complete;
                    CalculateSNPSignalToNoiseQuality(polyOfTheRegion as SNP, variableRegion, inData.RealPeakLevel, ref bestNotAllowedQuality, EGFRParameters);
                }

                // Calculate best not allowed quality from pattern quality and normalization quality
                Quality patternQuality = CalculatePatternQuality(polyOfTheRegion, EGFRParameters);

                // Complete stands as the neutral value, so regions that are not constant-sum
                // regions have no normalization check.
                Quality normalizationQuality = Quality.Complete;
                if (variableRegion is ConstantSumRegion)
                {
                    normalizationQuality = CalculateNormalizationQuality(polyOfTheRegion, variableRegion, EGFRParameters);
                }

                // The larger value under Quality's ordering is kept. For example, a pattern
                // quality of Complete and a normalization quality of Uncertain yield whichever of
                // the two compares greater.
                Quality bestNotAllowedPolymorphismQuality = (patternQuality > normalizationQuality) ? patternQuality : normalizationQuality;

                // The combined best-not-allowed quality goes by ref into the SPF check, which may
                // change it.
                AQCalculateQualityAnalysis.CalculateAQPolymorphismSpf(polyOfTheRegion, variableRegion, inData.SignalValues, ref bestNotAllowedPolymorphismQuality, EGFRParameters);
            }
        }

        /// <summary>
        /// Calculates the signal to noise ratio warning. For SNP polymorphisms.
        /// </summary>
        private static Quality CalculateSNPSignalToNoiseQuality(
            SNP snpOfTheRegion,
            OutOfPhaseRegion snpRegion,
            double realPeakLevel,
            ref Quality bestNotAllowedQuality,
            AQCalculateQualityParameters parameters
            )
        {
            // Only AQ analysis results are graded, and any other result falls through to Complete.
            if (snpOfTheRegion.AnalysisResult != null && snpOfTheRegion.AnalysisResult is AQAnalysisResult)
            {
                 // the average scale factor is reflecting the eventual distortion after normalization
                 // which is representing the signal to noise ratio
                double averageScaleFactorInRegion = snpRegion.GetAverageScaleFactor();

                // dividing the average scale factor with real peak level we get a well scaled signal to noise indicator
                double signalToNoiseIndicator = averageScaleFactorInRegion / realPeakLevel;

                // When low ratios are ignored, the warning is still evaluated and saved according
                // to SaveIgnoredWarnings. It updates a throwaway quality, so the caller's
                // bestNotAllowedQuality stays unchanged.
                if (parameters.IgnoreLowSignalToNoiseRatio)
                {
                    Quality dummyQuality = Quality.Complete;
                    return snpOfTheRegion.AnalysisResult.Quality.AddWarningAtPosition(
                        signalToNoiseIndicator,
                        parameters.PolymorphismSignalToNoiseLimits,
                        EGFRWarningMessages.UncertainSignalToNoiseInPolymorphism,
                        EGFRWarningMessages.FailedSignalToNoiseInPolymorphism,
                        WarningSeverity.MINOR,
                        WarningType.TECHNICAL,
                        false, // GoToPriorStep
                        false, // Overwrite
                        parameters.SaveIgnoredWarnings, // Save Ignored Warnings?                                                          
                        ref dummyQuality);
                }

                return snpOfTheRegion.AnalysisResult.Quality.AddWarningAtPosition(
                    signalToNoiseIndicator,
                    parameters.PolymorphismSignalToNoiseLimits,
                    EGFRWarningMessages.UncertainSignalToNoiseInPolymorphism,
                    EGFRWarningMessages.FailedSignalToNoiseInPolymorphism,
                    WarningSeverity.MINOR,
                    WarningType.TECHNICAL,
                    false, // GoToPriorStep
                    false, // Overwrite
                    parameters.SaveIgnoredWarnings, // Save Ignored Warnings?                      
                    ref bestNotAllowedQuality);
            }

            // Complete is returned as the neutral value when there is no AQ result to grade.
            return Quality.Complete;
        }

        /// <summary>
        /// calculates the quality of re-analyzing state
        /// </summary>
        protected static Quality CalculateReAnalyzeQuality(
         OutOfPhaseRegion mutationRegion,
         EGFRCalculateQualityParameters parameters)
        {
            // Works on the single polymorphism of the mutation region, and only on mutation site
            // results.
            Polymorphism polyOfTheRegion = EGFRUtils.GetPolymorphismOfTheRegion(mutationRegion);

            if (
                polyOfTheRegion.AnalysisResult != null &&
                polyOfTheRegion.AnalysisResult is MutationSiteAnalysisResult
               )
            {
                // The re-analyze warning is considered only while the result is still Complete, so
                // results already downgraded get no extra warning.
                if (
                    polyOfTheRegion.AnalysisResult.Quality.Quality == Quality.Complete
                   )
                {
                    // The LOD is read as a fraction, while the frequency is compared against a
                    // percentage below, which is why the sum is multiplied by 100.
                    double mutationSiteLOD = (double)((MutationSiteAnalysisResult)polyOfTheRegion.AnalysisResult).LimitOfDetection.LodValue;
                    double mutationSiteFrequency = (double)((MutationSiteAnalysisResult)polyOfTheRegion.AnalysisResult).GetMutationFrequency();


                    //valid lod value was used, check if re-analyze needed..
                    if (
                        mutationSiteLOD >= 0 &&
                        mutationSiteFrequency < (mutationSiteLOD + parameters.ReAnalyzationLimit) * 100
                        )
                    {
                        // A negative LOD means no valid value, so no warning. For example, an LOD
                        // of 0.02 and a ReAnalyzationLimit of 0.03 give a threshold of 5, so a
                        // frequency of 4.5 adds the warning. Both message slots carry the same
                        // text, and the fixed value 1 is passed with the pair 0.5 and 1.5.
                        return polyOfTheRegion.AnalysisResult.Quality.AddWarningAtPosition(
                          1,
                          new ValuePair<double, double>(0.5, 1.5),
                          EGFRWarningMessages.UncertainDueToLowFrequency,
                          EGFRWarningMessages.UncertainDueToLowFrequency,
                          WarningSeverity.MINOR,
                          WarningType.TECHNICAL,
                          true,
                          false,
                          parameters.SaveIgnoredWarnings
                          );
                    }
                }

            }
            // Complete is returned when no re-analyze warning is needed or the result is not a
            // mutation site result.
            return Quality.Complete;
        }


        /// <summary>
        /// calculates the normalization quality
        /// </summary>
        protected static Quality CalculateNormalizationQuality(
         Polymorphism polyOfTheRegion,
         OutOfPhaseRegion variableRegion,
         AQCalculateQualityParameters parameters)
        {
            if (
                polyOfTheRegion.AnalysisResult != null &&
                polyOfTheRegion.AnalysisResult is MutationSiteAnalysisResult
               )
            {
                // The ratio is folded to at most 1, so deviations in both directions grade alike.
                // For example, 1.25 / 1.0 becomes 0.8, the same as 0.8 / 1.0.
                double normalizationIndicator = ((MutationSiteAnalysisResult)polyOfTheRegion.AnalysisResult).ScaleFactor / variableRegion.GetAverageScaleFactor();
                normalizationIndicator = normalizationIndicator > 1 ? 1 / normalizationIndicator : normalizationIndicator;

                // The limits come from the parameters' stringency setting, so the same indicator
                // can pass at one stringency and warn at another.
                return polyOfTheRegion.AnalysisResult.Quality.AddWarningAtPosition(
                    normalizationIndicator,
                    parameters.GetStringencyAdaptedNormalizationLimits(),
                    EGFRWarningMessages.UncertainNormalizationQuality,
                    EGFRWarningMessages.FailedNormalizationQuality,
                    WarningSeverity.MINOR,
                    WarningType.TECHNICAL,
                    false, //GoToPriorMemberAnalysis
                    false,
                    parameters.SaveIgnoredWarnings
                    );

            }
            // Non-mutation-site results return Complete and get no normalization warning.
            return Quality.Complete;
        }

        /// <summary>
        /// calculates the pattern quality
        /// </summary>
        protected static Quality CalculatePatternQuality(
         Polymorphism polyOfTheRegion,
         AQCalculateQualityParameters parameters)
        {
            if (
                polyOfTheRegion.AnalysisResult != null &&
                polyOfTheRegion.AnalysisResult is MutationSiteAnalysisResult
               )
            {

                // The pattern deviation of the frequency result is graded against
                // stringency-adapted limits, and unlike the normalization check it passes true for
                // GoToPriorMemberAnalysis.
                return polyOfTheRegion.AnalysisResult.Quality.AddWarningAtPosition(
                 ((MutationSiteAnalysisResult)polyOfTheRegion.AnalysisResult).FrequencyResult.PatternDeviation,
                 parameters.GetStringencyAdaptedPatternLimits(),
                 EGFRWarningMessages.UncertainPatternQuality,
                 EGFRWarningMessages.FailedPatternQuality,
                 WarningSeverity.MINOR,
                 WarningType.TECHNICAL,
                 true,  //GoToPriorMemberAnalysis
                 false,
                 parameters.SaveIgnoredWarnings
                 );
            }
            // Complete is returned when the result is not a mutation site result.
            return Quality.Complete;
        }

        /// <summary>
        /// calculates the default lod warning
        /// </summary>
        protected static Quality CalculateDefaultLODWarning(
          OutOfPhaseRegion mutationRegion)
        {
           Polymorphism polyOfTheRegion = EGFRUtils.GetPolymorphismOfTheRegion(mutationRegion);

           if (
                polyOfTheRegion.AnalysisResult != null &&
                polyOfTheRegion.AnalysisResult is MutationSiteAnalysisResult
              )
           {
              // The flag shows whether the LOD came from a default instead of a measured value.
              bool isDefaultLOD = ((MutationSiteAnalysisResult)polyOfTheRegion.AnalysisResult).LimitOfDetection.IsDefaultLOD;

              if (isDefaultLOD)
              {
                 // The same message fills both slots with the fixed value 1 and the pair 0.5 and
                 // 1.5, and this warning always passes true for its last argument instead of
                 // SaveIgnoredWarnings.
                 return polyOfTheRegion.AnalysisResult.Quality.AddWarningAtPosition(
                   1,
                   new ValuePair<double, double>(0.5, 1.5),
                   EGFRWarningMessages.DefaultLODValueUsed,
                   EGFRWarningMessages.DefaultLODValueUsed,
                   WarningSeverity.MINOR,
                   WarningType.TECHNICAL,
                   true,
                   false,
                   true
                   );
              }
           }
           // Complete is returned when a measured LOD was used or the result is not a mutation
           // site result.
           return Quality.Complete;
        }


      #endregion
    }    

    #endregion
}
