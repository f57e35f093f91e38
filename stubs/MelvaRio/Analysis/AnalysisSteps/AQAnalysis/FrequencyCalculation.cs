// Part of the stand-in of the host program (see shared/host-standin.md): the allele frequency step
// and its helpers.
using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PolymorphismCalculation;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.FrequencyCalculation
{
    /// <summary>
    /// Default settings of the frequency step.
    /// </summary>
    public interface IFrequencyCalculationDefaultParameterProvider : IPolymorphismCalculationDefaultParameterProvider
    {
    }

    /// <summary>
    /// Parameters of the frequency step.
    /// </summary>
    public class FrequencyCalculationParameters : PolymorphismCalculationParameters
    {
        /// <summary>
        /// Takes the settings from <paramref name="defaultValues"/>.
        /// </summary>
        public FrequencyCalculationParameters(IFrequencyCalculationDefaultParameterProvider defaultValues)
            : base(defaultValues)
        {
        }
    }

    /// <summary>
    /// The result of the frequency step: the histogram whose polymorphisms hold the results.
    /// </summary>
    public class FrequencyCalculationResult : PolymorphismCalculationResult
    {
        /// <summary>
        /// Keeps the histogram.
        /// </summary>
        public FrequencyCalculationResult(TheoreticalHistogram theoreticalHistogram)
            : base(theoreticalHistogram)
        {
        }
    }

    /// <summary>
    /// Helpers of the frequency step.
    /// </summary>
    public class FrequencyCalculationAnalysis : PolymorphismCalculationAnalysis
    {
        /// <summary>
        /// Fits fractions f ≥ 0, Σf = 1 of the region's alternatives (in bases incorporated) to the
        /// noise-reduced signal (peaks below the polymorphism signal to noise limit count zero)
        /// divided by the scale factors, puts the fit on the region and hands it on as a
        /// <see cref="FrequencyResult"/> keyed by the alternatives' variable positions.
        /// </summary>
        /// <returns>The region's noise-reduced measured peak sum over its theoretical peak sum.</returns>
        protected static double CalculateConstantSumAlleleFrequencies(ConstantSumRegion region, Histogram signalValues, Histogram signalToNoiseValues,
            FrequencyCalculationParameters parameters, out FrequencyResult result)
        {
            result = new FrequencyResult();
            if (region == null)
            {
                return 0.0;
            }

            double maxNoiseReduced;
            Histogram noiseReduced = GetSignalToNoiseAdjustedSignalValues(signalValues, signalToNoiseValues, parameters, out maxNoiseReduced);
            TheoreticalAlternative[] alternatives = region.TheoreticalAlternatives;
            TheoreticalAlternative[] normalized = GetCompensatedAndNormalizedTheoreticalAlternatives(alternatives);
            TheoreticalAlternative[] scaled = GetCompensatedAndScaledTheoreticalAlternatives(alternatives);
            if (alternatives.Length == 0 || signalValues.Length != normalized[0].Length)
            {
                return 0.0;
            }

            double[] target = new double[signalValues.Length];
            double[][] patterns = new double[normalized.Length][];
            for (int k = 0; k < normalized.Length; k++)
            {
                patterns[k] = new double[target.Length];
                for (int i = 0; i < target.Length; i++)
                {
                    patterns[k][i] = normalized[k][i];
                }
            }

            for (int i = 0; i < target.Length; i++)
            {
                target[i] = noiseReduced[i] / normalized[0].GetScaleFactor(i);
            }

            double deviation;
            double[] fractions = FitFractions(patterns, target, null, out deviation);
            region.RegionResults.Add(new AQRegionResult(new TheoreticalCombination(scaled, fractions), new TheoreticalCombination(normalized, fractions)));
            TransferResult(alternatives, result, deviation, fractions);
            double peakSum = region.GetPeakSum();
            return peakSum != 0 ? maxNoiseReduced / peakSum : 0.0;
        }

        /// <summary>
        /// Fits the alternatives (as given, e.g. scaled) to the signal as in
        /// <see cref="CalculateConstantSumAlleleFrequencies"/> and returns the mix, the fractions
        /// and the root mean square of the relative residual through the references.
        /// </summary>
        protected static void SetUpAndCalculateInDelFrequencies(OutOfPhaseRegion region, Histogram signalValues, TheoreticalAlternative[] alternatives,
            ref TheoreticalCombination combination, ref double[] relativeContributions, ref double testAmount)
        {
            int length = Math.Min(signalValues.Length, alternatives.Length > 0 ? alternatives[0].Length : 0);
            double[] target = new double[length];
            double[][] patterns = new double[alternatives.Length][];
            for (int k = 0; k < alternatives.Length; k++)
            {
                patterns[k] = new double[length];
                for (int i = 0; i < length; i++)
                {
                    patterns[k][i] = alternatives[k][i];
                }
            }

            for (int i = 0; i < length; i++)
            {
                target[i] = signalValues[i];
            }

            relativeContributions = FitFractions(patterns, target, null, out testAmount);
            combination = new TheoreticalCombination(alternatives, relativeContributions);
        }

        /// <summary>
        /// Puts the contribution of each alternative into <paramref name="result"/> under its
        /// variable positions (a fraction, 0 to 1), and <paramref name="testAmount"/> as its pattern
        /// deviation.
        /// </summary>
        protected static void TransferResult(TheoreticalAlternative[] alternatives, FrequencyResult result, double testAmount, double[] relativeContributions)
        {
            result.PatternDeviation = testAmount;
            for (int k = 0; k < alternatives.Length; k++)
            {
                double contribution = relativeContributions != null && k < relativeContributions.Length ? relativeContributions[k] : 0.0;
                decimal value = double.IsNaN(contribution) || double.IsInfinity(contribution) ? 0m : (decimal)Math.Round(contribution, 6);
                string key = alternatives[k].VariablePositions ?? string.Empty;
                decimal before;
                result[key] = result.TryGetValue(key, out before) ? before + value : value;
            }
        }

        /// <summary>
        /// Gives each polymorphism a result carrying <paramref name="quality"/> and one warning.
        /// </summary>
        protected static void SetRegionQuality(List<Polymorphism> polymorphisms, Quality quality, WarningSeverity severity, WarningType type, string message)
        {
            foreach (Polymorphism polymorphism in polymorphisms)
            {
                AQAnalysisResult result = new AQAnalysisResult(new FrequencyResult(), 0.0);
                result.Quality.AddWarning(quality, message);
                SetResult(polymorphism, result);
            }
        }
    }
}
