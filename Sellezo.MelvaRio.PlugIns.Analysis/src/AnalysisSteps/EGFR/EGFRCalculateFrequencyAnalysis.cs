using System;
using System.Collections.Generic;
using System.Linq;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.FrequencyCalculation;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PolymorphismCalculation;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Exceptions;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR.Properties;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.Utils;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    /// <summary>
    /// This analysis step calculates the quantities of the various theoretical alternatives in one or
    /// more <see cref="SequenceRegion"/>s in a <see cref="TheoreticalHistogram"/> using a dedicated
    /// Allelic Quantification DLL. Once the frequencies for all alternatives in a <see cref="SequenceRegion"/>
    /// are calculated, only the frequency of the mutant is stored in the corresponding
    /// <see cref="FrequencyCalculation.FrequencyCalculationResult"/>.
    /// </summary>
    public class EGFRCalculateFrequencyAnalysis : FrequencyCalculationAnalysis
    {
        #region Static Methods

        /// <summary>
        /// Calculate frequencies based on the provided parameters
        /// This function only calculates the frequency of the mutation site
        /// </summary>
        /// <param name="inData"> Input data.</param>
        /// <param name="parameters"> arameters.</param>
        /// <returns> EGFRCalculateFrequencyResult object</returns>
        public static EGFRCalculateFrequencyResult Calculate(IEGFRCalculateFrequencyInData inData, EGFRCalculateFrequencyParameters parameters)
        {
            return CalculateFrequencies(inData, parameters);
        }

        /// <summary>
        /// Calculate frequencies based on the provided parameters.
        /// EGFR does not have the possibility to have a Combination
        /// </summary>
        /// <param name="inData"> Input data.</param>
        /// <param name="parameters"> Analysis parameters.</param>
        /// <returns> Analysis result.</returns>
        public static new EGFRCalculateFrequencyResult CalculateFrequencies(IEGFRCalculateFrequencyInData inData, EGFRCalculateFrequencyParameters parameters)
        {
            TheoreticalHistogram theoreticalHistogram = inData.TheoreticalHistogram;

            // Both site indices must be valid region indices, or the region lookups would be out
            // of range.
            if (theoreticalHistogram.Regions.Count <= Math.Max(inData.MutationSiteIdx, inData.ControlSiteIdx))
            {
                throw new AnalysisException(ExceptionMessages.InvalidFrequencyCalculationInData);
            }

            // The as cast gives null for any region that is not an OutOfPhaseRegion, so this check
            // also rejects wrong region types.
            var mutationSiteRegion = EGFRUtils.GetRegionIncludingSite(inData.MutationSiteIdx, theoreticalHistogram) as OutOfPhaseRegion;
            if (mutationSiteRegion == null)
            {
                throw new AnalysisException("Invalid mutation site.");
            }

            // All polymorphisms are collected so that a data-quality failure marks each one, while
            // a successful fit stores its result only on the first.
            List<Polymorphism> Polymorphisms = new List<Polymorphism>();
            foreach (SubSequence subSeq in mutationSiteRegion.Sequence.SubSequences)
            {
                if (subSeq is Polymorphism)
                {
                    Polymorphisms.Add(subSeq as Polymorphism);
                }
            }

            // Check if the region has sufficient data to perform the analysis
            if (!PolymorphismCalculationAnalysis.HasSufficientDataToPerformAnalysis(theoreticalHistogram, inData.RealPeaks, inData.RealPeakLevel, parameters))
            {
                // Poor data marks quality instead of throwing, and the result object is still
                // returned.
                SetRegionQuality(Polymorphisms, Quality.BadData, WarningSeverity.Major, WarningType.Poor, EGFRWarningMessages.InsufficientDataGeneral);
            }
            else
            {
                int regionLength = mutationSiteRegion.Length;
                int dispensationStartPosition = mutationSiteRegion.GetDispensationStartPosition();

                // The slice starts at the region's first dispensation and takes the region's
                // length, so slice index i lines up with the i-th dispensation of the region.
                Histogram signalToNoiseValues = inData.SignalToNoiseValues.GetRange(dispensationStartPosition, regionLength);
                Histogram signalValues = inData.SignalValues.GetRange(dispensationStartPosition, regionLength);

                // Check if it is analyzable
                if (!PolymorphismCalculationAnalysis.IsAnalyzable(signalValues, signalToNoiseValues, inData.RealPeaks, mutationSiteRegion, parameters))
                {
                    SetRegionQuality(Polymorphisms, Quality.BadData, WarningSeverity.Major, WarningType.Bad, EGFRWarningMessages.InsufficientData);
                }
                else
                {
                    FrequencyResult alleleFrequencyResult;
                    double scaleFactor = 0.0;
                    if (mutationSiteRegion is VariableSumRegion)
                    {
                        // The returned scale is 0.0 whenever the fit could not run, and the
                        // frequency result is then empty, which evaluates to WildType.
                        scaleFactor = CalculateFrequencyUsingMutationDisps(mutationSiteRegion as VariableSumRegion, signalValues, signalToNoiseValues, inData, parameters, out alleleFrequencyResult);
                    }
                    else
                    {
                        // Calculate the frequencies
                        scaleFactor = CalculateConstantSumAlleleFrequencies(mutationSiteRegion as ConstantSumRegion, signalValues, signalToNoiseValues, parameters, out alleleFrequencyResult);
                    }

                    // Evaluate
                    MutationSiteAnalysisResult mutationSite = EvaluateMutationSite(alleleFrequencyResult, inData, parameters, scaleFactor);

                    // If the region has no polymorphism, the evaluation is computed but not
                    // attached.
                    Polymorphism firstPolymorphism = mutationSiteRegion.GetFirstPolyInRegion();
                    if (firstPolymorphism != null)
                    {
                        PolymorphismCalculationAnalysis.SetResult(firstPolymorphism, mutationSite);
                    }
                }
            }

            // The outcome lives in the histogram's polymorphisms and regions, which were changed
            // in place.
            return new EGFRCalculateFrequencyResult(theoreticalHistogram, inData.MutationSiteIdx, inData.ControlSiteIdx);
        }

        /// <summary>
        /// Calculates the frequency if mutation disp is in the critical region
        /// </summary>
        /// <param name="region"> Analysis regions.</param>
        /// <param name="signalValues"> Signal values</param>
        /// <param name="signalToNoiseValues"> Signal to noise values.</param>
        /// <param name="inData"> Input data</param>
        /// <param name="parameters"> Analysis params.</param>
        /// <param name="alleleFrequencyResult"> Allelefrequency result.</param>
        /// <returns> Frequency</returns>
        public static double CalculateFrequencyUsingMutationDisps(VariableSumRegion region,
            Histogram signalValues,
            Histogram signalToNoiseValues,
            IEGFRCalculateFrequencyInData inData,
            EGFRCalculateFrequencyParameters parameters,
            out FrequencyResult alleleFrequencyResult)
        {
            // Reduce the noise from the signal values
            double maxNoiseRed = 0.0;
            // The out value maxNoiseRed is the numerator of the peak-sum ratio returned below.
            Histogram rNoise = PolymorphismCalculationAnalysis.GetSignalToNoiseAdjustedSignalValues(
                signalValues, signalToNoiseValues, parameters, out maxNoiseRed);

            // get theoretical alternatives (and make a backup copy)
            TheoreticalAlternative[] altsAll = region.TheoreticalAlternatives;
            // The scaled alternatives go into the stored combination, while the fit itself uses
            // the normalized ones.
            TheoreticalAlternative[] alts = PolymorphismCalculationAnalysis.GetCompensatedAndScaledTheoreticalAlternatives(altsAll);
            TheoreticalAlternative[] altsNormalized = PolymorphismCalculationAnalysis.GetCompensatedAndNormalizedTheoreticalAlternatives(altsAll);

            alleleFrequencyResult = new FrequencyResult();
            // Only exactly two alternatives are fitted; any other count returns 0.0 with an empty
            // frequency result.
            if (alts.Length == 2)
            {
                // If no alternative matches the wild type, index 0 is treated as wild type.
                int activeAltIndex = 0;
                double[] relativeContributions = null;

                // find wild type alternative
                int actAltIdx;
                for (actAltIdx = 0; actAltIdx < alts.Length; actAltIdx++)
                {
                    if (alts[actAltIdx].VariablePositions == inData.WildType)
                    {
                        activeAltIndex = actAltIdx;
                        break;
                    }
                }

                // mt is the mutant comparison index
                int mtAltIndex = activeAltIndex == 1 ? 0 : 1;
                // The region must not yield more dispensations than signalValues has entries, or
                // disp[cnt] throws.
                bool[] disp = new bool[signalValues.Length];
                int cnt = 0;
                foreach (SequenceDispensation seqDisp in region)
                {
                    int uniqueNumber = seqDisp.IsUniqueForTheoreticalAlternative();
                    // A dispensation counts in the fit if it is unique to the mutant alternative,
                    // or if the second value of its ideal intensity pair is below 2.
                    if ((uniqueNumber == mtAltIndex) || (seqDisp.GetMinMaxIdealIntensity().Value2 < 2))
                    {
                        disp[cnt] = true;
                    }

                    cnt++;
                }

                TheoreticalAlternative altMT = altsNormalized[mtAltIndex];
                TheoreticalAlternative altWT = altsNormalized[activeAltIndex];

                TheoreticalCombination combination = null;
                double testAmount = double.NaN;

                // On a length mismatch no region result is added and alleleFrequencyResult stays
                // empty.
                if (signalValues.Length == altMT.Length)
                {
                    double frac;
                    double leastSquare = double.MaxValue;
                    double bestFrac = 0.0;
                    // This is a grid search over the mutant fraction from 0 to 1 in steps of 0.001
                    // (1001 candidates). Because the comparison is a strict <, a tie keeps the
                    // lower fraction. At k = 250 the model is 0.25 * mutant + 0.75 * wild type.
                    for (int k = 0; k <= 1000; k++)
                    {
                        frac = k / 1000.0;
                        testAmount = 0.0;

                        double leastSq = 0.0;
                        int numDisp = 0;
                        for (int i = 0; i < signalValues.Length; i++)
                        {
                            if (disp[i])
                            {
                                // Dividing by the mutant alternative's scale factor puts the
                                // signal on the scale of altsNormalized, which the model is built
                                // from.
                                double signal = signalValues[i] / altMT.GetScaleFactor(i);
                                // The divisor is at least 1, so the squared error is relative for
                                // signals above 1 and absolute below 1, and a zero signal never
                                // divides. For example, signal 4 against expected 3 gives
                                // ((4-3)/4)^2 = 0.0625, and signal 0.5 against expected 0 gives
                                // 0.25.
                                double div = Math.Max(signal, 1.0);
                                double sq1 = Math.Pow((signal - (altMT[i] * (frac) + altWT[i] * (1.0 - frac))) / div, 2);
                                leastSq = leastSq + sq1;
                                numDisp++;
                            }
                        }

                        // This is the RMS error over the selected dispensations only. If none are
                        // selected, 0/0 gives NaN, which never compares below leastSquare, so
                        // bestFrac stays 0 and testAmount ends as double.MaxValue.
                        testAmount = Math.Sqrt(leastSq / numDisp);

                        if (testAmount < leastSquare)
                        {
                            bestFrac = frac;
                            leastSquare = testAmount;
                        }
                    }

                    testAmount = leastSquare;
                    // The two contributions always sum to 1.
                    relativeContributions = new double[2];
                    relativeContributions[activeAltIndex] = 1.0 - bestFrac;
                    relativeContributions[mtAltIndex] = bestFrac;

                    // This is one combination per fit, and it is added to RegionResults on every
                    // call.
                    combination = new TheoreticalCombination(alts, relativeContributions);
                }
                else
                {
                    return 0.0;
                }

                // Add a strand result so that it can appear in the theoretical analysis result
                region.RegionResults.Add(new AQRegionResult(combination, combination));

                // Now transfer our results to the original theoretical alternatives array
                TransferResult(altsAll, alleleFrequencyResult, testAmount, relativeContributions);

                // Now calculate the ratio
                double val = maxNoiseRed / region.GetPeakSum();

                // Return the peaksum scaling of the variable sum region
                return val;
            }

            return 0.0;
        }

        /// <summary>
        /// This variant fits only the mutant-unique dispensations to a scaled mutant pattern. It
        /// returns the same peak-sum ratio, or 0.0 when there are not exactly two alternatives or
        /// the lengths differ.
        /// </summary>
        public static double CalculateMutationSiteDeviation2(VariableSumRegion region,
            Histogram signalValues,
            Histogram signalToNoiseValues,
            IEGFRCalculateFrequencyInData inData,
            EGFRCalculateFrequencyParameters parameters,
            double mutationFrequency,
            out FrequencyResult alleleFrequencyResult)
        {
            // Reduce the noise from the signal values
            double maxNoiseRed = 0.0;
            Histogram rNoise = PolymorphismCalculationAnalysis.GetSignalToNoiseAdjustedSignalValues(
                signalValues, signalToNoiseValues, parameters, out maxNoiseRed);

            // get theoretical alternatives (and make a backup copy)
            TheoreticalAlternative[] altsAll = region.TheoreticalAlternatives;
            TheoreticalAlternative[] alts = PolymorphismCalculationAnalysis.GetCompensatedAndScaledTheoreticalAlternatives(altsAll);
            TheoreticalAlternative[] altsNormalized = PolymorphismCalculationAnalysis.GetCompensatedAndNormalizedTheoreticalAlternatives(altsAll);

            alleleFrequencyResult = new FrequencyResult();
            if (alts.Length == 2)
            {
                int activeAltIndex = 0;
                double[] relativeContributions = null;

                // find wild type alternative
                int actAltIdx;
                for (actAltIdx = 0; actAltIdx < alts.Length; actAltIdx++)
                {
                    if (alts[actAltIdx].VariablePositions == inData.WildType)
                    {
                        activeAltIndex = actAltIdx;
                        break;
                    }
                }

                // mt is the mutant comparison index
                int mtAltIndex = activeAltIndex == 1 ? 0 : 1;
                // Clone so that the -1 markers below do not alter the shared normalized
                // alternative.
                TheoreticalAlternative altMT = (TheoreticalAlternative)altsNormalized[mtAltIndex].Clone();

                int cnt = 0;
                foreach (SequenceDispensation seqDisp in region)
                {
                    int uniqueNumber = seqDisp.IsUniqueForTheoreticalAlternative();
                    if ((uniqueNumber != mtAltIndex))
                    {
                        // -1 marks a position as excluded, and the fit keeps only positions whose
                        // value is at least 0. Only dispensations unique to the mutant take part.
                        altMT[cnt] = -1.0;
                    }

                    cnt++;
                }

                TheoreticalCombination combination = null;
                double testAmount = double.NaN;
                if (signalValues.Length == altMT.Length)
                {
                    double frac;
                    double leastSquare = double.MaxValue;
                    double bestFrac = 0.0;
                    for (int k = 0; k <= 1000; k++)
                    {
                        frac = k / 1000.0;
                        testAmount = 0.0;

                        double leastSq = 0.0;
                        int numDisp = 0;
                        for (int i = 0; i < signalValues.Length; i++)
                        {
                            if (altMT[i] >= 0.0)
                            {
                                double signal = signalValues[i] / altMT.GetScaleFactor(i);
                                double div = Math.Max(signal, 1.0);
                                // Unlike the fit in CalculateFrequencyUsingMutationDisps, this
                                // model has no wild-type term. The mutant pattern scaled by frac
                                // alone is compared with the signal.
                                double sq1 = Math.Pow((signal - (altMT[i] * frac)) / div, 2);
                                leastSq = leastSq + sq1;
                                numDisp++;
                            }
                        }

                        testAmount = Math.Sqrt(leastSq / numDisp);

                        if (testAmount < leastSquare)
                        {
                            bestFrac = frac;
                            leastSquare = testAmount;
                        }
                    }

                    testAmount = leastSquare;

                    relativeContributions = new double[2];
                    relativeContributions[activeAltIndex] = 1.0 - bestFrac;
                    relativeContributions[mtAltIndex] = bestFrac;

                    combination = new TheoreticalCombination(alts, relativeContributions);
                }
                else
                {
                    return 0.0;
                }

                // Add a strand result so that it can appear in the theoretical analysis result
                region.RegionResults.Add(new AQRegionResult(combination, combination));

                // Now transfer our results to the original theoretical alternatives array
                TransferResult(altsAll, alleleFrequencyResult, testAmount, relativeContributions);

                // Now calculate the ratio
                double val = maxNoiseRed / region.GetPeakSum();

                // Return the peaksum scaling of the variable sum region
                return val;
            }

            return 0.0;
        }

        /// <summary>
        /// Calculates the frequency if mutation site is in the critical region
        /// </summary>
        /// <param name="region"> Analysis regions.</param>
        /// <param name="signalValues"> Signal values</param>
        /// <param name="signalToNoiseValues"> Signal to noise values.</param>
        /// <param name="inData"> Input data</param>
        /// <param name="parameters"> Analysis params.</param>
        /// <param name="mutationFrequency"> mutation frequency</param>
        /// <param name="alleleFrequencyResult"> Allelefrequency result.</param>
        /// <returns> Frequency</returns>
        public static double CalculateMutationSiteDeviation(VariableSumRegion region,
            Histogram signalValues,
            Histogram signalToNoiseValues,
            IEGFRCalculateFrequencyInData inData,
            EGFRCalculateFrequencyParameters parameters,
            double mutationFrequency,
            out FrequencyResult alleleFrequencyResult)
        {
            // Reduce the noise from the signal values
            double maxNoiseRed = 0.0;
            Histogram rNoise = PolymorphismCalculationAnalysis.GetSignalToNoiseAdjustedSignalValues(
                signalValues, signalToNoiseValues, parameters, out maxNoiseRed);

            // get theoretical alternatives (and make a backup copy)
            TheoreticalAlternative[] altsAll = region.TheoreticalAlternatives;
            TheoreticalAlternative[] alts = PolymorphismCalculationAnalysis.GetCompensatedAndScaledTheoreticalAlternatives(altsAll);
            TheoreticalAlternative[] altsNormalized = PolymorphismCalculationAnalysis.GetCompensatedAndNormalizedTheoreticalAlternatives(altsAll);

            alleleFrequencyResult = new FrequencyResult();
            if (alts.Length == 2)
            {
                int activeAltIndex = 0;
                double[] relativeContributions = null;

                // find wild type alternative
                int actAltIdx;
                for (actAltIdx = 0; actAltIdx < alts.Length; actAltIdx++)
                {
                    if (alts[actAltIdx].VariablePositions == inData.WildType)
                    {
                        activeAltIndex = actAltIdx;
                        break;
                    }
                }

                TheoreticalCombination combination = null;
                double testAmount = double.NaN;
                relativeContributions = new double[alts.Length];

                int mtAltIndex = activeAltIndex == 1 ? 0 : 1;
                // mutationFrequency is the mutant share and the wild type gets the rest, so it
                // should lie within 0..1.
                relativeContributions[activeAltIndex] = 1.0 - mutationFrequency;
                relativeContributions[mtAltIndex] = mutationFrequency;
                // val is computed before the length check but is returned only when the check
                // passes.
                double val = maxNoiseRed / region.GetPeakSum();
                combination = new TheoreticalCombination(alts, relativeContributions);
                TheoreticalCombination combinationNormalized = new TheoreticalCombination(altsNormalized, relativeContributions);

                testAmount = 0.0;

                // Here every dispensation is scored, using the scale factor of alternative 0, not
                // a selected subset.
                if (signalValues.Length == alts[0].Length)
                {
                    double leastSq = 0.0;
                    for (int i = 0; i < signalValues.Length; i++)
                    {
                        double signal = signalValues[i] / alts[0].GetScaleFactor(i);
                        double div = Math.Max(signal, 1.0);
                        double sq1 = Math.Pow((signal - combinationNormalized[i]) / div, 2);
                        leastSq = leastSq + sq1;
                    }

                    // If signalValues is empty, this is 0/0 and gives NaN.
                    testAmount = Math.Sqrt(leastSq / signalValues.Length);
                }
                else
                {
                    return 0.0;
                }

                // Add a strand result so that it can appear in the theoretical analysis result
                region.RegionResults.Add(new AQRegionResult(combination, combination));

                // Now transfer our results to the original theoretical alternatives array
                TransferResult(altsAll, alleleFrequencyResult, testAmount, relativeContributions);

                return val;
            }

            return 0.0;
        }

        /// <summary>
        /// Calculates the frequency if mutation site is in the critical region
        /// </summary>
        /// <param name="region"> Analysis regions.</param>
        /// <param name="signalValues"> Signal values</param>
        /// <param name="signalToNoiseValues"> Signal to noise values.</param>
        /// <param name="inData"> Input data</param>
        /// <param name="parameters"> Analysis params.</param>
        /// <param name="alleleFrequencyResult"> Allelefrequency result.</param>
        /// <returns> Frequency</returns>
        public static double CalculateMutationSiteFrequency(VariableSumRegion region,
            Histogram signalValues,
            Histogram signalToNoiseValues,
            IEGFRCalculateFrequencyInData inData,
            EGFRCalculateFrequencyParameters parameters,
            out FrequencyResult alleleFrequencyResult)
        {
            // Reduce the noise from the signal values
            double maxNoiseRed = 0.0;
            Histogram rNoise = PolymorphismCalculationAnalysis.GetSignalToNoiseAdjustedSignalValues(
                signalValues, signalToNoiseValues, parameters, out maxNoiseRed);

            // get theoretical alternatives (and make a backup copy)
            TheoreticalAlternative[] altsAll = region.TheoreticalAlternatives;
            TheoreticalAlternative[] alts = PolymorphismCalculationAnalysis.GetCompensatedAndScaledTheoreticalAlternatives(altsAll);
            alleleFrequencyResult = new FrequencyResult();

            // find wild type alternative
            int actAltIdx;
            for (actAltIdx = 0; actAltIdx < alts.Length; actAltIdx++)
            {
                if (alts[actAltIdx].VariablePositions == inData.WildType)
                {
                    break;
                }
            }

            // Run through the rest - EGFR: we have no combinations
            if (alts.Length > 1)
            {
                TheoreticalCombination combination = null;
                double testAmount = double.NaN;
                double[] relativeContributions = null;

                // The combination, contributions and error are filled through ref by this call
                // before they are stored below.
                SetUpAndCalculateInDelFrequencies(region, rNoise, alts, ref combination, ref relativeContributions, ref testAmount);

                double val = maxNoiseRed / region.GetPeakSum();

                // Add a strand result so that it can appear in the theoretical analysis result
                region.RegionResults.Add(new AQRegionResult(combination, combination));

                // Now transfer our results to the original theoretical alternatives array
                TransferResult(altsAll, alleleFrequencyResult, testAmount, relativeContributions);
                return val;
            }

            return 0.0;
        }

        /// <summary>
        /// Evaluate the individual EGFR mutation sites
        /// </summary>
        /// <param name="frequencyResult"> Analysis result.</param>
        /// <param name="inData"> <see cref="IEGFRCalculateFrequencyInData"/></param>
        /// <param name="parameters"> Analysis setings</param>
        /// <param name="scaleFactor"> ScaleFactor </param>
        /// <returns> MutationSiteAnalysisResult</returns>
        public static MutationSiteAnalysisResult EvaluateMutationSite(FrequencyResult frequencyResult, IEGFRCalculateFrequencyInData inData, EGFRCalculateFrequencyParameters parameters, double scaleFactor)
        {
            MutationSiteResultFlag flag = MutationSiteResultFlag.WildType;
            string mutantKey = string.Empty;
            // Starting at -1 makes the first non-wild-type entry always qualify, even at frequency
            // 0.
            decimal mutantAmount = -1;
            LOD lod = new LOD(-1);

            foreach (KeyValuePair<string, decimal> kvp in frequencyResult)
            {
                // Only a non-wild-type entry larger than every earlier one is examined, so
                // mutantKey follows the largest mutant frequency and ties keep the first one
                // enumerated. Flag and lod change only when that entry reaches its own LOD.
                if ((kvp.Key != inData.WildType) && (kvp.Value > mutantAmount))
                {
                    mutantAmount = kvp.Value;
                    if (inData.LimitOfDetection.Keys.Contains(kvp.Key))
                    {
                        mutantKey = kvp.Key;
                        var lodFromDictionary = inData.LimitOfDetection[kvp.Key];
                        if (kvp.Value >= lodFromDictionary.LodValue)
                        {
                            // The band just above the LOD gives PotentialMutation. For example,
                            // with LOD 0.05 and limit 0.03, values from 0.05 up to but not
                            // including 0.08 are potential mutations, and 0.08 or more is Mutant.
                            if (kvp.Value < lodFromDictionary.LodValue + (decimal)parameters.ReAnalyzationLimit)
                            {
                                flag = MutationSiteResultFlag.PotentialMutation;
                            }
                            else
                            {
                                flag = MutationSiteResultFlag.Mutant;
                            }

                            lod = lodFromDictionary;
                        }
                    }
                    else
                    {
                        // The LOD lookup happens only for entries that beat the running maximum,
                        // so a missing LOD on a smaller entry does not throw.
                        throw new AnalysisException(ExceptionMessages.MissingLODVale + kvp.Key);
                    }
                }
            }

            // With no non-wild-type entry, the result is WildType with an empty mutantKey and LOD
            // -1.
            return new MutationSiteAnalysisResult(frequencyResult, flag, inData.WildType, mutantKey, scaleFactor, lod);
        }
        #endregion Static Methods
    }
}
