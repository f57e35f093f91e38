/*
 * Supplies default parameter values to the analysis steps of one method through a single object
 * that implements many provider interfaces and holds no fields of its own. Each property is a
 * get-only accessor that reads a value through the static Value of one of several parameter
 * holders and, in most cases, passes it on unchanged. The curve settings are turned from flat
 * seven-value lists into ascending key/value pairs. The check and fail limit settings are packed
 * into a new ValuePair on each read. A few values are fixed or derived inside the getter. Nothing
 * is stored here, so properties can be read in any order and any number of times.
 */
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PeakCharacterisation;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.DetermineUseOfPeaks;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.FrequencyCalculation;
using System.Collections.Generic;
using Sellezo.MelvaRio.Utils;
using Sellezo.MelvaRio.Analysis.AnalysisSteps;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.VarPos;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CompensateTheoreticalHistogram;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.QuantitateFrequencies;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.VariablePositionCalculateQuality;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CalculateQuality;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.MeasureBaseLine;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PolymorphismCalculation;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.CalculateQuality;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CreateTheoreticalHistogram;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ParseSequence;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ComputeScaleAndDropOff;


namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{

    #region DefaultParameters

    /// <summary>
    /// EGFRDefaultParameters parameters class for the EGFRAnalysisMethod and its analysis steps
    /// </summary>
    public class EGFRDefaultParameters : IMeasureBaseLineDefaultParameterProvider, 
                                         IPeakCharacterisationDefaultParameterProvider, 
                                         IComputeScaleAndDropOffDefaultParameterProvider, 
                                         ICreateTheoreticalHistogramDefaultParameterProvider, 
                                         IDetermineUseOfPeaksDefaultParameterProvider, 
                                         ICompensateTheoreticalHistogramDefaultParameterProvider, 
                                         IParseSequenceDefaultParameterProvider, 
                                         IEGFRCalculateFrequencyDefaultParameterProvider, 
                                         IFrequencyCalculationDefaultParameterProvider, 
                                         IPolymorphismCalculationDefaultParameterProvider, 
                                         IEGFRCalculateQualityDefaultParameterProvider, 
                                         IAQCalculateQualityDefaultParameterProvider, 
                                         IVariablePositionCalculateQualityDefaultParameterProvider, 
                                         ICalculateQualityDefaultParameterProvider
    {
        /// <summary>
        /// Every value below is read from an application- or user-scoped settings store on each
        /// access, so later changes to those settings are seen by the analysis steps without
        /// rebuilding this object.
        /// </summary>
        public int DefaultIntervalLength
        {
            // Where two of the implemented interfaces declare a property with the same name and
            // type, this one implicit public property serves both. Steps reached through different
            // interfaces therefore cannot be given different values for it from this class.
            get
            {
                return InitialStepsApplicationScopedParameters.Value.DefaultIntervalLength;
            }
        }

        /// <summary>
        /// StartMoment and StopMoment come from the same holder as the other initial-step values.
        /// Nothing here checks that the start lies before the stop, so that ordering has to hold in
        /// the stored settings.
        /// </summary>
        public int StartMoment
        {
            get
            {
                return InitialStepsApplicationScopedParameters.Value.StartMoment;
            }
        }

        public int StopMoment
        {
            get
            {
                return InitialStepsApplicationScopedParameters.Value.StopMoment;
            }
        }

        /// <summary>
        /// The value is passed on as an int with no range check, so a zero or negative stored range
        /// reaches the steps unchanged.
        /// </summary>
        public int BaselineDriftInterpolationRange
        {
            get
            {
                return InitialStepsApplicationScopedParameters.Value.BaselineDriftInterpolationRange;
            }
        }

        public int IntegrationInterval
        {
            get
            {
                return InitialStepsApplicationScopedParameters.Value.IntegrationInterval;
            }
        }

        /// <summary>
        /// This is separate from PolymorphismSignalToNoiseLimit further down, which reads
        /// SNPSignalToNoiseLimit from a different holder. Changing either setting leaves the other
        /// limit as it was.
        /// </summary>
        public double SignalToNoiseLimit
        {
            get
            {
                return InitialStepsApplicationScopedParameters.Value.SignalToNoiseLimit;
            }
        }

        /// <summary>
        /// EndFactor is a double returned as stored. No bound or default is applied here.
        /// </summary>
        public double EndFactor
        {
            get
            {
                return InitialStepsApplicationScopedParameters.Value.EndFactor;
            }
        }

        /// <summary>
        /// The interface name and the settings name differ here; this property returns the stored
        /// AdjustPeakFactor.
        /// </summary>
        public double APeakReductionFactor
        {
            get
            {
                return InitialStepsApplicationScopedParameters.Value.AdjustPeakFactor;
            }
        }

        /// <summary>
        /// Gets the compression curves
        /// </summary>
        /// <value>The compression curves in form of 7 x and y values</value>
        public List<KeyValuePair<int, double>> CompressionCurves
        {
            get
            {
                // The settings store keeps the compression curve as a flat list of exactly 7
                // values; any other count, or no list at all, makes this property return null
                // rather than a partial curve.
                List<double> tempCompressionCurves = VarPosApplicationScopedParameters.Value.CompressionCurves;

                // The null test runs before Count. Because && short-circuits, a missing list goes
                // straight to the else branch and never throws.
                if ( tempCompressionCurves != null && tempCompressionCurves.Count == 7)
                {
                    // A new list is built on every read. KeyValuePair copies the double values, so
                    // later changes to the stored list do not alter a curve a caller already
                    // holds.
                    List<KeyValuePair<int, double>> tempList = new List<KeyValuePair<int, double>>();

                    // Keys 0 to 5 map one to one onto the first six stored values.
                    tempList.Add(new KeyValuePair<int, double>(0, tempCompressionCurves[0]));
                    tempList.Add(new KeyValuePair<int, double>(1, tempCompressionCurves[1]));
                    tempList.Add(new KeyValuePair<int, double>(2, tempCompressionCurves[2]));
                    tempList.Add(new KeyValuePair<int, double>(3, tempCompressionCurves[3]));
                    tempList.Add(new KeyValuePair<int, double>(4, tempCompressionCurves[4]));
                    tempList.Add(new KeyValuePair<int, double>(5, tempCompressionCurves[5]));
                    // The seventh value is keyed at 1000 so it acts as the upper bound for every
                    // key above 5; for example a lookup at 8 falls between 5 and 1000 and uses
                    // this last value.
                    tempList.Add(new KeyValuePair<int, double>(1000, tempCompressionCurves[6])); //max threshold

                    // The pairs come out in ascending key order, 0 to 5 and then 1000. Reordering
                    // the Add calls would change that order for any reader that walks the list in
                    // sequence.
                    return tempList;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// MaxPeakHeight is a double taken from the same holder as the compression curve, with no
        /// check against the curve values.
        /// </summary>
        public double MaxPeakHeight
        {
            get
            {
                return VarPosApplicationScopedParameters.Value.MaxPeakHeight;
            }
        }

        public int NrOfIncludedQualityPeaksAfterVariableRegion
        {
            get
            {
                return VarPosApplicationScopedParameters.Value.NrOfIncludedQualityPeaksAfterVariableRegion;
            }
        }
        /// <summary>
        /// This property returns the same stored value as
        /// NrOfIncludedQualityPeaksAfterVariableRegion, so changing that one setting changes both.
        /// </summary>
        public int MinimumNumberOfPeaksInWindow
        {
            get
            {
                return VarPosApplicationScopedParameters.Value.NrOfIncludedQualityPeaksAfterVariableRegion;
            }
        }

        public bool UseAlternativeHomopolymerFrequencyCalculation
        {
            get
            {
                // This is fixed at false and no setting can turn it on.
                return false;
            }
        }
  
        /// <summary>
        /// The multiplicity is an int returned as stored. A zero or negative setting is not
        /// rejected here.
        /// </summary>
        public int HomopolymerMultiplicity
        {
            get
            {
                return AQApplicationScopedParameters.Value.HomopolymerMultiplicity;
            }
        }

        /// <summary>
        /// This single limit reads SNPSignalToNoiseLimit. PolymorphismSignalToNoiseLimits below
        /// reads the separate uncertain and fail settings. The three values are independent, and
        /// nothing here keeps them consistent with one another.
        /// </summary>
        public double PolymorphismSignalToNoiseLimit
        {
            get
            {
                return AQApplicationScopedParameters.Value.SNPSignalToNoiseLimit;
            }
        }


        // stuff not connected to particular method properties
        public int NrOfInsufficientDataDispensations
        {
            // The count comes from the general holder, while the matching
            // InsufficientDataWarningPercentage below comes from the AQ holder. The two are
            // therefore configured in different settings stores.
            get
            {
                return GeneralApplicationScopedParameters.Value.NrOfInsufficientDataDispensations;
            }
        }

        public double InsufficientDataWarningPercentage
        {
            get
            {
                return AQApplicationScopedParameters.Value.InsufficientDataWarningPercentage;
            }
        }

        /// <summary>
        /// PeakDetectionLimit and AnalyzableTemplateSNLimit are both plain doubles from the VarPos
        /// holder, returned without any range check.
        /// </summary>
        public double PeakDetectionLimit
        {
            get
            {
                return VarPosApplicationScopedParameters.Value.PeakDetectionLimit;
            }
        }

        public double AnalyzableTemplateSNLimit
        {
            get
            {
                return VarPosApplicationScopedParameters.Value.AnalyzableTemplateSNLimit;
            }
        }


        // lists of pairs for error tolerance curves

        public List<KeyValuePair<int, double>> LowerPeakErrorToleranceCurves
        {
            get
            {
                // This is built the same way as CompressionCurves: exactly 7 stored values are
                // needed, otherwise the result is null.
                List<double> tempErrorToleranceCurves = EGFRApplicationScopedParameters.Value.LowerPeakErrorToleranceCurves;

                // As in CompressionCurves, a stored list of 6 or 8 values gives null, not a
                // truncated or padded curve. A caller must handle the null result.
                if ( tempErrorToleranceCurves != null && tempErrorToleranceCurves.Count == 7)
                {
                    List<KeyValuePair<int, double>> tempList = new List<KeyValuePair<int, double>>();

                    tempList.Add(new KeyValuePair<int, double>(0, tempErrorToleranceCurves[0]));
                    tempList.Add(new KeyValuePair<int, double>(1, tempErrorToleranceCurves[1]));
                    tempList.Add(new KeyValuePair<int, double>(2, tempErrorToleranceCurves[2]));
                    tempList.Add(new KeyValuePair<int, double>(3, tempErrorToleranceCurves[3]));
                    tempList.Add(new KeyValuePair<int, double>(4, tempErrorToleranceCurves[4]));
                    tempList.Add(new KeyValuePair<int, double>(5, tempErrorToleranceCurves[5]));
                    // The seventh value is keyed at 1000, so it covers every key above 5.
                    tempList.Add(new KeyValuePair<int, double>(1000, tempErrorToleranceCurves[6])); //max threshold

                    // A fresh list on each read means a curve taken earlier stays as it was if the
                    // stored tolerance values change later.
                    return tempList;
                }
                else
                    return null;
            }
        }
        public List<KeyValuePair<int, double>> HigherPeakErrorToleranceCurves
        {
            get
            {
                // This follows the same 7-value rule as the lower tolerance curve; the two curves
                // are read from separate settings and can differ.
                List<double> tempErrorToleranceCurves = EGFRApplicationScopedParameters.Value.HigherPeakErrorToleranceCurves;

                // The null test again comes before Count, so a missing higher curve yields null
                // without an exception.
                if ( tempErrorToleranceCurves != null && tempErrorToleranceCurves.Count == 7)
                {
                    List<KeyValuePair<int, double>> tempList = new List<KeyValuePair<int, double>>();

                    tempList.Add(new KeyValuePair<int, double>(0, tempErrorToleranceCurves[0]));
                    tempList.Add(new KeyValuePair<int, double>(1, tempErrorToleranceCurves[1]));
                    tempList.Add(new KeyValuePair<int, double>(2, tempErrorToleranceCurves[2]));
                    tempList.Add(new KeyValuePair<int, double>(3, tempErrorToleranceCurves[3]));
                    tempList.Add(new KeyValuePair<int, double>(4, tempErrorToleranceCurves[4]));
                    tempList.Add(new KeyValuePair<int, double>(5, tempErrorToleranceCurves[5]));
                    // All three curve getters repeat the same seven Add calls. A change to the key
                    // layout, such as the 1000 upper key, has to be made in all three to keep the
                    // curves aligned.
                    tempList.Add(new KeyValuePair<int, double>(1000, tempErrorToleranceCurves[6])); //max threshold

                    return tempList;
                }
                else
                    return null;
            }
        }

        // limit pairs

        public ValuePair<double, double> PolymorphismSignalToNoiseLimits
        {
            get
            {
                // In each limit pair the first value is the check or uncertain limit and the
                // second is the fail limit. Callers rely on that order, so swapping them would
                // swap warnings and failures.
                return new ValuePair<double, double>(AQApplicationScopedParameters.Value.SNPSignalToNoiseUncertainLimit, AQApplicationScopedParameters.Value.SNPSignalToNoiseFailLimit);
            }
        }

        /// <summary>
        /// Each limit pair that is read from settings takes both of its values from a single
        /// holder. This pair takes both from the AQ holder. A pair never mixes a check limit from
        /// one store with a fail limit from another.
        /// </summary>
        public ValuePair<double, double> PatternDeviationLimits
        {
            get
            {
                return new ValuePair<double, double>(AQApplicationScopedParameters.Value.PatternDeviationCheckLimit, AQApplicationScopedParameters.Value.PatternDeviationFailLimit);
            }
        }
        /// <summary>
        /// Check limit first and fail limit second, both from the AQ holder, in the same order as
        /// the other pairs.
        /// </summary>
        public ValuePair<double, double> NormalizationDeviationLimits
        {
            get
            {
                return new ValuePair<double, double>(AQApplicationScopedParameters.Value.NormalizationDeviationCheckLimit, AQApplicationScopedParameters.Value.NormalizationDeviationFailLimit);
            }
        }
        /// <summary>
        /// Unlike the normalization and pattern pairs, both of these values come from the VarPos
        /// holder.
        /// </summary>
        public ValuePair<double, double> TemplateSNDeviationLimits
        {
            get
            {
                return new ValuePair<double, double>(VarPosApplicationScopedParameters.Value.TemplateSNDeviationCheckLimit, VarPosApplicationScopedParameters.Value.TemplateSNDeviationFailLimit);
            }
        }
        /// <summary>
        /// A check limit and a fail limit are returned as stored. Nothing here enforces any
        /// relation between them, such as one being stricter than the other.
        /// </summary>
        public ValuePair<double, double> RluCutoffLimits
        {
            get
            {
                // These two limits come from user-scoped, analysis-specific settings, so they can
                // differ between users. The other limits are application-wide.
                return new ValuePair<double, double>(AQUserScopedAnalysisSpecificParameters.Value.RluCutoffCheckLimit, AQUserScopedAnalysisSpecificParameters.Value.RluCutoffFailLimit);
            }
        }
        /// <summary>
        /// Both SPF limits come from the VarPos holder, like the surrounding limits that follow.
        /// </summary>
        public ValuePair<double, double> PolymorphismSpfLimits
        {
            get
            {
                return new ValuePair<double, double>(VarPosApplicationScopedParameters.Value.PolymorphismSpfCheckLimit, VarPosApplicationScopedParameters.Value.PolymorphismSpfFailLimit);
            }
        }
        /// <summary>
        /// This factor is returned on its own. It is not applied to SurroundingSpfLimits anywhere
        /// in this class.
        /// </summary>
        public double SurroundingSpfInDelFactor
        {
            get
            {
                return VarPosApplicationScopedParameters.Value.SurroundingSpfInDelFactor;
            }
        }
        /// <summary>
        /// Check value first and fail value second, taken as stored with no scaling by the factor
        /// above.
        /// </summary>
        public ValuePair<double, double> SurroundingSpfLimits
        {
            get
            {
                return new ValuePair<double, double>(VarPosApplicationScopedParameters.Value.SurroundingSpfCheckLimit, VarPosApplicationScopedParameters.Value.SurroundingSpfFailLimit);
            }
        }
        /// <summary>
        /// As with the SPF factor, this score factor is returned separately and is not folded into
        /// SurroundingScoreLimits here.
        /// </summary>
        public double SurroundingScoreInDelFactor
        {
            get
            {
                return VarPosApplicationScopedParameters.Value.SurroundingScoreInDelFactor;
            }
        }
        public ValuePair<double, double> SurroundingScoreLimits
        {
            get
            {
                return new ValuePair<double, double>(VarPosApplicationScopedParameters.Value.SurroundingScoreCheckLimit, VarPosApplicationScopedParameters.Value.SurroundingScoreFailLimit);
            }
        }
        /// <summary>
        /// Nothing clamps the result, so a stored 0 gives a first value of -1.
        /// </summary>
        public ValuePair<double, double> NrOfReferencePeaksLimits
        {
            get
            {
                // The first value is the stored minimal number of constant peaks minus one, so a
                // stored 3 gives 2. The second value is always 0.
                return new ValuePair<double, double>(AQUserScopedDispensationSpecificParameters.Value.MinimalNumberOfConstantPeaks - 1, 0);
            }
        }
        /// <summary>
        /// Both reference peak pattern limits come from the VarPos holder, while
        /// NrOfReferencePeaksLimits above draws on user-scoped, dispensation-specific settings.
        /// </summary>
        public ValuePair<double, double> ReferencePeakPatternLimits
        {
            get
            {
                return new ValuePair<double, double>(VarPosApplicationScopedParameters.Value.ReferencePeakPatternCheckLimit, VarPosApplicationScopedParameters.Value.ReferencePeakPatternFailLimit);
            }
        }

        // percentages for overall warnings
        public double NumberOfSpfPercentageForOverallWarning
        {
            // NumberOfSpfPercentageForOverallWarning and NumberOfSpfForOverallWarning are two
            // independent stored doubles. Neither getter derives its value from the other.
            get
            {
                return VarPosApplicationScopedParameters.Value.NumberOfSpfPercentageForOverallWarning;
            }
        }
        public double NumberOfSpfForOverallWarning
        {
            get
            {
                return VarPosApplicationScopedParameters.Value.NumberOfSpfForOverallWarning;
            }
        }

        public ValuePair<double, double> QNormLimits
        {
            get
            {
                // The QNorm limits and the QDropOff limits below are shared general settings, not
                // specific to this method.
                return new ValuePair<double, double>(GeneralApplicationScopedParameters.Value.QNormCheckLimit, GeneralApplicationScopedParameters.Value.QNormFailLimit);
            }
        }
        public ValuePair<double, double> QDropOffLimits
        {
            get
            {
                return new ValuePair<double, double>(GeneralApplicationScopedParameters.Value.QDropOffCheckLimit, GeneralApplicationScopedParameters.Value.QDropOffFailLimit);
            }
        }


        public List<double> NormalizationStringencyFactors
        {
            get
            {
                // The list is returned as stored and no count is checked, unlike the curve
                // properties above.
                return VarPosApplicationScopedParameters.Value.NormalizationStringencyFactors;
            }
        }
        /// <summary>
        /// Like NormalizationStringencyFactors, this list is handed on without a count check. If
        /// the holder's value is null, callers get null.
        /// </summary>
        public List<double> PatternStringencyFactors
        {
            get
            {
                return VarPosApplicationScopedParameters.Value.PatternStringencyFactors;
            }
        }
        /// <summary>
        /// The stringency level is a StringencyValue taken as stored. Nothing here ties it to the
        /// pattern factor list above.
        /// </summary>
        public StringencyValue PatternDeviationStringencyLevel
        {
            get
            {
                return VarPosApplicationScopedParameters.Value.PatternDeviationStringencyLevel;
            }
        }
        /// <summary>
        /// The normalization level is likewise returned as stored, independent of
        /// NormalizationStringencyFactors.
        /// </summary>
        public StringencyValue NormalizationDeviationStringencyLevel
        {
            get
            {
                return VarPosApplicationScopedParameters.Value.NormalizationDeviationStringencyLevel;
            }
        }

        /// <summary>
        /// This warning limit is an int from the AQ holder, with no bound applied.
        /// </summary>
        public int InDelHomopolymerWarningLimit
        {
            get
            {
                return AQApplicationScopedParameters.Value.InDelHomopolymerWarningLimit;
            }
        }

        /// <summary>
        /// Substrate peak check and fail limits come from the general holder, as does the single
        /// SubstratePeakSNLimit below.
        /// </summary>
        public ValuePair<double, double> SubstratePeaksLimits
        {
            get
            {
                return new ValuePair<double, double>(GeneralApplicationScopedParameters.Value.SubstratePeakCheckLimit, GeneralApplicationScopedParameters.Value.SubstratePeakFailLimit);
            }
        }
        /// <summary>
        /// This is a single double, separate from the SubstratePeaksLimits pair. Changing one does
        /// not affect the other.
        /// </summary>
        public double SubstratePeakSNLimit
        {
            get
            {
                return GeneralApplicationScopedParameters.Value.SubstratePeakSNLimit;
            }
        }
        public ValuePair<double, double> MeanPeakWidthLimits
        {
            get
            {
                return new ValuePair<double, double>(GeneralApplicationScopedParameters.Value.MeanPeakWidthCheckLimit, GeneralApplicationScopedParameters.Value.MeanPeakWidthFailLimit);
            }
        }
        public ValuePair<double, double> DispensationErrorLimits
        {
            get
            {
                return new ValuePair<double, double>(GeneralApplicationScopedParameters.Value.DispensationErrorCheckLimit, GeneralApplicationScopedParameters.Value.DispensationErrorFailLimit);
            }
        }
        /// <summary>
        /// The check/fail pair here is separate from MissingPeaksInCycleDetectionLimit below, which
        /// is one stored double.
        /// </summary>
        public ValuePair<double, double> MissingPeaksInCycleLimits
        {
            get
            {
                return new ValuePair<double, double>(GeneralApplicationScopedParameters.Value.MissingPeaksInCycleCheckLimit, GeneralApplicationScopedParameters.Value.MissingPeaksInCycleFailLimit);
            }
        }
        public double MissingPeaksInCycleDetectionLimit
        {
            get
            {
                return GeneralApplicationScopedParameters.Value.MissingPeaksInCycleDetectionLimit;
            }
        }
        /// <summary>
        /// Both drift limits come from the general holder, as for every pair from QNormLimits down
        /// to this one.
        /// </summary>
        public ValuePair<double, double> OverallBaselineDriftLimits
        {
            get
            {
                return new ValuePair<double, double>(GeneralApplicationScopedParameters.Value.OverallBaselineDriftCheckLimit, GeneralApplicationScopedParameters.Value.OverallBaselineDriftFailLimit);
            }
        }

        /// <summary>
        /// MinNoiseFactorType1 and MinNoiseFactorType2 are separate stored factors. Neither getter
        /// falls back to the other when a value is missing.
        /// </summary>
        public double MinNoiseFactorType1
        {
            get
            {
                return GeneralApplicationScopedParameters.Value.MinNoiseFactorType1;
            }
        }
        public double MinNoiseFactorType2
        {
            get
            {
                return GeneralApplicationScopedParameters.Value.MinNoiseFactorType2;
            }
        }

        /// <summary>
        /// MinHeightFactor is a double from the general holder, returned unchanged.
        /// </summary>
        public double MinHeightFactor
        {
            get
            {
                return GeneralApplicationScopedParameters.Value.MinHeightFactor;
            }
        }

        /// <summary>
        /// This flag and the other Ignore flags below come from the general holder. This class adds
        /// no method-specific override for them.
        /// </summary>
        public bool IgnoreHighPreSequencingSignal
        {
            get
            {
                return GeneralApplicationScopedParameters.Value.IgnoreHighPreSequencingSignal;
            }
        }

        /// <summary>
        /// SaveIgnoredWarnings is read from the same general holder as the Ignore flags.
        /// </summary>
        public bool SaveIgnoredWarnings
        {
            get
            {
                return GeneralApplicationScopedParameters.Value.SaveIgnoredWarnings;
            }
        }

        public bool IgnoreLowSignalToNoiseRatio
        {
            get
            {
                return GeneralApplicationScopedParameters.Value.IgnoreLowSignalToNoiseRatio;
            }
        }

        public bool IgnoreInitialBaselineDrift
        {
            get
            {
                return GeneralApplicationScopedParameters.Value.IgnoreInitialBaselineDrift;
            }
        }

        public bool IgnorePossibleDispensationErrors
        {
            get
            {
                return GeneralApplicationScopedParameters.Value.IgnorePossibleDispensationErrors;
            }
        }

        public bool IgnoreWidePeaks
        {
            get
            {
                return GeneralApplicationScopedParameters.Value.IgnoreWidePeaks;
            }
        }
        /// <summary>
        /// This is read from the same EGFR holder as the two error tolerance curves above.
        /// </summary>
        public double ReAnalyzationLimit
        {
            get
            {
                // This is the only value read from settings specific to this method.
                return EGFRApplicationScopedParameters.Value.ReAnalyzationLimit;
            }
        }

    }

    #endregion
}
