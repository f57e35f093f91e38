// Part of the stand-in of the host program (see shared/host-standin.md): helpers and data of the
// steps that calculate polymorphisms.
using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PeakCharacterisation;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.PolymorphismCalculation
{
    /// <summary>
    /// Default settings of the polymorphism steps.
    /// </summary>
    public interface IPolymorphismCalculationDefaultParameterProvider
    {
        /// <summary>Signal to noise below which a polymorphism peak counts as noise.</summary>
        double PolymorphismSignalToNoiseLimit { get; }

        /// <summary>Number of expected peaks that may be missing.</summary>
        int NrOfInsufficientDataDispensations { get; }
    }

    /// <summary>
    /// Parameters of the polymorphism steps.
    /// </summary>
    public class PolymorphismCalculationParameters
    {
        /// <summary>
        /// Takes the settings from <paramref name="defaultValues"/>.
        /// </summary>
        public PolymorphismCalculationParameters(IPolymorphismCalculationDefaultParameterProvider defaultValues)
        {
            PolymorphismSignalToNoiseLimit = defaultValues.PolymorphismSignalToNoiseLimit;
            NrOfInsufficientDataDispensations = defaultValues.NrOfInsufficientDataDispensations;
        }

        internal double PolymorphismSignalToNoiseLimit { get; private set; }

        internal int NrOfInsufficientDataDispensations { get; private set; }
    }

    /// <summary>
    /// In data of the polymorphism steps: the scaled histogram and the measured peaks.
    /// </summary>
    public class PolymorphismCalculationInData
    {
        /// <summary>
        /// Takes the scaled histogram and the peak step's result.
        /// </summary>
        public PolymorphismCalculationInData(TheoreticalHistogram theoreticalHistogram, IPeakPropertiesProvider peakProperties)
        {
            PeakCharacterisationResult peaks = peakProperties as PeakCharacterisationResult;
            TheoreticalHistogram = theoreticalHistogram;
            SignalValues = peaks == null ? new Histogram(new double[0]) : peaks.SignalValues;
            SignalToNoiseValues = peaks == null ? new Histogram(new double[0]) : peaks.SignalToNoiseValues;
            RealPeaks = peaks == null ? new int[0] : peaks.RealPeaks;
            RealPeakLevel = peaks == null ? 0 : peaks.GetRealPeakLevel(theoreticalHistogram);
        }

        /// <summary>The scaled histogram.</summary>
        public TheoreticalHistogram TheoreticalHistogram { get; private set; }

        /// <summary>The peak heights, one per nucleotide dispensation.</summary>
        public Histogram SignalValues { get; private set; }

        /// <summary>The signal to noise of the peaks.</summary>
        public Histogram SignalToNoiseValues { get; private set; }

        /// <summary>1 for the real peaks, else 0.</summary>
        public int[] RealPeaks { get; private set; }

        /// <summary>The mean height of the expected single incorporations.</summary>
        public double RealPeakLevel { get; private set; }
    }

    /// <summary>
    /// The result of a polymorphism step: the histogram whose polymorphisms hold the results.
    /// </summary>
    public class PolymorphismCalculationResult
    {
        /// <summary>
        /// Keeps the histogram.
        /// </summary>
        public PolymorphismCalculationResult(TheoreticalHistogram theoreticalHistogram)
        {
            TheoreticalHistogram = theoreticalHistogram;
        }

        /// <summary>
        /// The histogram whose polymorphisms hold the results.
        /// </summary>
        public TheoreticalHistogram TheoreticalHistogram { get; private set; }
    }

    /// <summary>
    /// Helpers of the polymorphism steps.
    /// </summary>
    public class PolymorphismCalculationAnalysis : BaseAnalysisStep
    {
        /// <summary>
        /// False when the real peak level is not positive, or when more of the dispensations where
        /// every allele expects a peak lack a real peak than the parameters allow.
        /// </summary>
        public static bool HasSufficientDataToPerformAnalysis(TheoreticalHistogram theoreticalHistogram, int[] realPeaks, double realPeakLevel, PolymorphismCalculationParameters parameters)
        {
            if (realPeakLevel <= 0 || realPeaks == null)
            {
                return false;
            }

            int missing = 0;
            int i = 0;
            foreach (SequenceDispensation dispensation in theoreticalHistogram)
            {
                if (dispensation.GetMinMaxIdealIntensity().Value1 >= 1 && (i >= realPeaks.Length || realPeaks[i] == 0))
                {
                    missing++;
                }

                i++;
            }

            return missing <= parameters.NrOfInsufficientDataDispensations;
        }

        /// <summary>
        /// True when the region's signal covers all its dispensations, has a positive sum and holds
        /// at least one real peak.
        /// </summary>
        public static bool IsAnalyzable(Histogram signalValues, Histogram signalToNoiseValues, int[] realPeaks, OutOfPhaseRegion region, PolymorphismCalculationParameters parameters)
        {
            if (signalValues.Length < region.Length || signalValues.GetPeakSum() <= 0)
            {
                return false;
            }

            for (int i = 0; i < region.Length; i++)
            {
                int global = region.GetDispensationStartPosition() + i;
                if (global < realPeaks.Length && realPeaks[global] != 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The signal with the peaks whose signal to noise lies below the polymorphism limit set to
        /// zero; <paramref name="maxNoiseReduced"/> is the sum of what remains.
        /// </summary>
        public static Histogram GetSignalToNoiseAdjustedSignalValues(Histogram signalValues, Histogram signalToNoiseValues, PolymorphismCalculationParameters parameters, out double maxNoiseReduced)
        {
            double[] adjusted = new double[signalValues.Length];
            maxNoiseReduced = 0;
            for (int i = 0; i < adjusted.Length; i++)
            {
                bool noise = i < signalToNoiseValues.Length && signalToNoiseValues[i] < parameters.PolymorphismSignalToNoiseLimit;
                adjusted[i] = noise ? 0 : signalValues[i];
                maxNoiseReduced += adjusted[i];
            }

            return new Histogram(adjusted);
        }

        /// <summary>
        /// Copies of the alternatives whose values are in bases incorporated, the unit of the
        /// signal over the scale factor (the compensation of A and nonspecific signal enters
        /// through the scale fit and the expected pyrogram).
        /// </summary>
        public static TheoreticalAlternative[] GetCompensatedAndNormalizedTheoreticalAlternatives(TheoreticalAlternative[] alternatives)
        {
            TheoreticalAlternative[] copies = new TheoreticalAlternative[alternatives.Length];
            for (int k = 0; k < copies.Length; k++)
            {
                copies[k] = alternatives[k].GetCompensatedCopy();
            }

            return copies;
        }

        /// <summary>
        /// Copies of the alternatives whose values are those of
        /// <see cref="GetCompensatedAndNormalizedTheoreticalAlternatives"/> times the scale
        /// factors, in trace units.
        /// </summary>
        public static TheoreticalAlternative[] GetCompensatedAndScaledTheoreticalAlternatives(TheoreticalAlternative[] alternatives)
        {
            TheoreticalAlternative[] copies = new TheoreticalAlternative[alternatives.Length];
            for (int k = 0; k < copies.Length; k++)
            {
                copies[k] = alternatives[k].GetScaledCopy();
            }

            return copies;
        }

        /// <summary>
        /// Stores <paramref name="result"/> on the polymorphism.
        /// </summary>
        public static void SetResult(Polymorphism polymorphism, PolymorphismAnalysisResult result)
        {
            polymorphism.AnalysisResult = result;
        }

        /// <summary>
        /// Fits fractions f ≥ 0 with Σf = 1 of <paramref name="patterns"/> to
        /// <paramref name="target"/> at the used positions, minimising the root mean square of the
        /// relative residual (residual over the larger of the target and 1). Two or three patterns
        /// are searched on a grid of step 0.001; more by moving shares between pairs of patterns
        /// in halving steps down to 0.0005.
        /// </summary>
        /// <returns>The fractions; <paramref name="deviation"/> is the root mean square.</returns>
        internal static double[] FitFractions(double[][] patterns, double[] target, bool[] used, out double deviation)
        {
            int count = patterns.Length;
            double[] best = new double[count];
            if (count == 0)
            {
                deviation = double.NaN;
                return best;
            }

            if (count == 1)
            {
                best[0] = 1;
            }
            else if (count <= 3)
            {
                double bestValue = double.MaxValue;
                double[] trial = new double[count];
                for (int a = 0; a <= 1000; a++)
                {
                    int bMax = count == 3 ? 1000 - a : 0;
                    for (int b = 0; b <= bMax; b++)
                    {
                        trial[0] = a / 1000.0;
                        if (count == 2)
                        {
                            trial[1] = 1 - trial[0];
                        }
                        else
                        {
                            trial[1] = b / 1000.0;
                            trial[2] = (1000 - a - b) / 1000.0;
                        }

                        double value = Deviation(patterns, target, used, trial);
                        if (value < bestValue)
                        {
                            bestValue = value;
                            Array.Copy(trial, best, count);
                        }
                    }
                }
            }
            else
            {
                for (int k = 0; k < count; k++)
                {
                    best[k] = 1.0 / count;
                }

                double bestValue = Deviation(patterns, target, used, best);
                for (double step = 0.25; step >= 0.0005; step /= 2)
                {
                    bool improved = true;
                    while (improved)
                    {
                        improved = false;
                        for (int from = 0; from < count; from++)
                        {
                            for (int to = 0; to < count; to++)
                            {
                                double moved = Math.Min(step, best[from]);
                                if (from == to || moved <= 0)
                                {
                                    continue;
                                }

                                best[from] -= moved;
                                best[to] += moved;
                                double value = Deviation(patterns, target, used, best);
                                if (value < bestValue - 1e-15)
                                {
                                    bestValue = value;
                                    improved = true;
                                }
                                else
                                {
                                    best[from] += moved;
                                    best[to] -= moved;
                                }
                            }
                        }
                    }
                }
            }

            deviation = Deviation(patterns, target, used, best);
            return best;
        }

        private static double Deviation(double[][] patterns, double[] target, bool[] used, double[] fractions)
        {
            double sum = 0;
            int n = 0;
            for (int i = 0; i < target.Length; i++)
            {
                if (used != null && !used[i])
                {
                    continue;
                }

                double expected = 0;
                for (int k = 0; k < patterns.Length; k++)
                {
                    expected += fractions[k] * patterns[k][i];
                }

                double residual = (target[i] - expected) / Math.Max(target[i], 1.0);
                sum += residual * residual;
                n++;
            }

            return n > 0 ? Math.Sqrt(sum / n) : double.NaN;
        }
    }
}
