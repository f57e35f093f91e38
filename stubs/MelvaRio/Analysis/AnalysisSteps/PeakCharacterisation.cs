// Part of the stand-in of the host program (see shared/host-standin.md): the step that measures the
// peaks of the nucleotide dispensations.
using System;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.MeasureBaseLine;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.PeakCharacterisation
{
    /// <summary>
    /// Default settings of the peak step.
    /// </summary>
    public interface IPeakCharacterisationDefaultParameterProvider
    {
        /// <summary>Signal to noise above which a peak is real.</summary>
        double SignalToNoiseLimit { get; }

        /// <summary>Fraction of the height at which the peak width is measured.</summary>
        double EndFactor { get; }
    }

    /// <summary>
    /// In data of the peak step: the well's data and its baseline.
    /// </summary>
    public class PeakCharacterisationInData
    {
        /// <summary>
        /// Takes the well's data and the baseline step's result.
        /// </summary>
        public PeakCharacterisationInData(IRunDataProvider inData, MeasureBaseLineResult baseLine)
        {
            RunData = inData;
            BaseLine = baseLine;
        }

        internal IRunDataProvider RunData { get; private set; }

        internal MeasureBaseLineResult BaseLine { get; private set; }
    }

    /// <summary>
    /// Parameters of the peak step.
    /// </summary>
    public class PeakCharacterisationParameters
    {
        /// <summary>
        /// Takes the settings from <paramref name="defaultValues"/>, or from the host's settings
        /// when it is null.
        /// </summary>
        public PeakCharacterisationParameters(IPeakCharacterisationDefaultParameterProvider defaultValues)
        {
            SignalToNoiseLimit = defaultValues != null ? defaultValues.SignalToNoiseLimit : InitialStepsApplicationScopedParameters.Value.SignalToNoiseLimit;
            EndFactor = defaultValues != null ? defaultValues.EndFactor : InitialStepsApplicationScopedParameters.Value.EndFactor;
        }

        internal double SignalToNoiseLimit { get; private set; }

        internal double EndFactor { get; private set; }
    }

    /// <summary>
    /// The peaks of the nucleotide dispensations, one entry per nucleotide dispensation.
    /// </summary>
    public class PeakCharacterisationResult : IPeakPropertiesProvider
    {
        internal PeakCharacterisationResult(Histogram signalValues, Histogram signalToNoiseValues, int[] realPeaks, Histogram peakWidths)
        {
            SignalValues = signalValues;
            SignalToNoiseValues = signalToNoiseValues;
            RealPeaks = realPeaks;
            PeakWidths = peakWidths;
        }

        /// <summary>The peak heights over the baseline (read also by the stand-in's run data).</summary>
        public Histogram SignalValues { get; private set; }

        /// <summary>The peak heights over the noise.</summary>
        internal Histogram SignalToNoiseValues { get; private set; }

        /// <summary>1 where the signal to noise passes the limit, else 0.</summary>
        internal int[] RealPeaks { get; private set; }

        /// <summary>The time (ms) each peak stays above the end factor times its height.</summary>
        internal Histogram PeakWidths { get; private set; }

        /// <summary>
        /// The mean height of the single incorporations that <paramref name="histogram"/> expects
        /// as constant peaks (0 when it expects none).
        /// </summary>
        internal double GetRealPeakLevel(TheoreticalHistogram histogram)
        {
            double sum = 0;
            int count = 0;
            int length = histogram == null ? 0 : Math.Min(histogram.Length, SignalValues.Length);
            for (int i = 0; i < length; i++)
            {
                ValuePair<double, double> expected = histogram[i].GetMinMaxIdealIntensity();
                if (expected.Value1 == 1 && expected.Value2 == 1)
                {
                    sum += SignalValues[i];
                    count++;
                }
            }

            return count > 0 ? sum / count : 0;
        }
    }

    /// <summary>
    /// Measures, per nucleotide dispensation, the peak as the highest trace value from its moment
    /// to the next moment (or the end) less its baseline; the signal to noise as height over noise;
    /// real peaks as those above the signal to noise limit; the width as the time above the end
    /// factor (half) of the height.
    /// </summary>
    public class PeakCharacterisationAnalysis : BaseAnalysisStep
    {
        /// <summary>
        /// The least noise used as divisor, so the signal to noise never divides by zero.
        /// </summary>
        private const double MinimumNoise = 1e-3;

        /// <summary>
        /// Measures the peaks; null without a baseline.
        /// </summary>
        public static PeakCharacterisationResult Calculate(PeakCharacterisationInData inData, PeakCharacterisationParameters parameters)
        {
            MeasureBaseLineResult baseLine = inData == null ? null : inData.BaseLine;
            if (baseLine == null)
            {
                return null;
            }

            IRunDataProvider data = inData.RunData ?? baseLine.RunData;
            int samples = Math.Min(data.Intensities.Length, data.TimeStamps.Length);
            int count = baseLine.NucleotideMoments.Length;
            double[] heights = new double[count];
            double[] signalToNoise = new double[count];
            double[] widths = new double[count];
            int[] realPeaks = new int[count];
            for (int i = 0; i < count; i++)
            {
                int from = baseLine.NucleotideMoments[i];
                int to = baseLine.NextMoments[i];
                double highest = double.MinValue;
                for (int k = 0; k < samples; k++)
                {
                    int time = data.TimeStamps[k];
                    if (time >= from && time < to && data.Intensities[k] > highest)
                    {
                        highest = data.Intensities[k];
                    }
                }

                heights[i] = highest == double.MinValue ? 0 : highest - baseLine.BaseLineOffsets[i];
                signalToNoise[i] = heights[i] / Math.Max(baseLine.Noise[i], MinimumNoise);
                realPeaks[i] = signalToNoise[i] > parameters.SignalToNoiseLimit ? 1 : 0;

                double level = baseLine.BaseLineOffsets[i] + parameters.EndFactor * heights[i];
                for (int k = 0; k + 1 < samples && heights[i] > 0; k++)
                {
                    int time = data.TimeStamps[k];
                    if (time >= from && time < to && data.Intensities[k] >= level)
                    {
                        widths[i] += data.TimeStamps[k + 1] - time;
                    }
                }
            }

            return new PeakCharacterisationResult(new Histogram(heights), new Histogram(signalToNoise), realPeaks, new Histogram(widths));
        }
    }
}
