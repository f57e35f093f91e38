// Part of the stand-in of the host program (see shared/host-standin.md): the step that measures the
// baseline and the noise of the trace.
using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.MeasureBaseLine
{
    /// <summary>
    /// Default settings of the baseline step.
    /// </summary>
    public interface IMeasureBaseLineDefaultParameterProvider
    {
        /// <summary>Length (ms) of the window before a dispensation moment.</summary>
        int DefaultIntervalLength { get; }
    }

    /// <summary>
    /// In data of the baseline step: the well's trace and dispensations.
    /// </summary>
    public class MeasureBaseLineInData
    {
        /// <summary>
        /// Takes the well's data.
        /// </summary>
        public MeasureBaseLineInData(IRunDataProvider inData)
        {
            RunData = inData;
        }

        internal IRunDataProvider RunData { get; private set; }
    }

    /// <summary>
    /// Parameters of the baseline step.
    /// </summary>
    public class MeasureBaseLineParameters
    {
        /// <summary>
        /// Takes the settings from <paramref name="defaultValues"/>, or from the host's settings
        /// when it is null.
        /// </summary>
        public MeasureBaseLineParameters(IMeasureBaseLineDefaultParameterProvider defaultValues)
        {
            IntervalLength = defaultValues != null ? defaultValues.DefaultIntervalLength : InitialStepsApplicationScopedParameters.Value.DefaultIntervalLength;
        }

        internal int IntervalLength { get; private set; }
    }

    /// <summary>
    /// Baseline and noise at each nucleotide dispensation.
    /// </summary>
    public class MeasureBaseLineResult : IFilteredPyrogramProvider
    {
        internal MeasureBaseLineResult(IRunDataProvider runData, int[] moments, int[] nextMoments, double[] baseLineOffsets, double[] noise)
        {
            RunData = runData;
            NucleotideMoments = moments;
            NextMoments = nextMoments;
            BaseLineOffsets = baseLineOffsets;
            Noise = noise;
        }

        internal IRunDataProvider RunData { get; private set; }

        /// <summary>The moment of each nucleotide dispensation.</summary>
        internal int[] NucleotideMoments { get; private set; }

        /// <summary>The moment of the dispensation after each nucleotide dispensation (any letter), or int.MaxValue.</summary>
        internal int[] NextMoments { get; private set; }

        /// <summary>The baseline at each nucleotide dispensation (read also by the stand-in's run data).</summary>
        public double[] BaseLineOffsets { get; private set; }

        /// <summary>The noise (standard deviation of the trace) at each nucleotide dispensation.</summary>
        internal double[] Noise { get; private set; }
    }

    /// <summary>
    /// Measures, per nucleotide dispensation, the baseline as the mean of the trace in a window
    /// just before the dispensation's moment, and the noise as the standard deviation there.
    /// </summary>
    public class MeasureBaseLineAnalysis : BaseAnalysisStep
    {
        /// <summary>
        /// Measures baseline and noise; null when the trace or the dispensations are missing.
        /// </summary>
        public static MeasureBaseLineResult Calculate(MeasureBaseLineInData inData, MeasureBaseLineParameters parameters)
        {
            IRunDataProvider data = inData == null ? null : inData.RunData;
            if (data == null || data.Intensities == null || data.TimeStamps == null || data.DispMoments == null || data.DispOrder == null)
            {
                return null;
            }

            List<int> moments = new List<int>();
            List<int> nextMoments = new List<int>();
            for (int j = 0; j < data.DispOrder.Length && j < data.DispMoments.Length; j++)
            {
                if (!AnalysisUtils.IsEnzymeOrSubstrate(data.DispOrder[j]))
                {
                    moments.Add(data.DispMoments[j]);
                    nextMoments.Add(j + 1 < data.DispMoments.Length ? data.DispMoments[j + 1] : int.MaxValue);
                }
            }

            int samples = Math.Min(data.Intensities.Length, data.TimeStamps.Length);
            double[] baseLine = new double[moments.Count];
            double[] noise = new double[moments.Count];
            for (int i = 0; i < moments.Count; i++)
            {
                double sum = 0;
                double sumOfSquares = 0;
                int count = 0;
                int nearest = -1;
                for (int k = 0; k < samples; k++)
                {
                    int time = data.TimeStamps[k];
                    if (time <= moments[i])
                    {
                        nearest = k;
                    }

                    if (time >= moments[i] - parameters.IntervalLength && time <= moments[i])
                    {
                        sum += data.Intensities[k];
                        sumOfSquares += data.Intensities[k] * data.Intensities[k];
                        count++;
                    }
                }

                if (count > 0)
                {
                    baseLine[i] = sum / count;
                    noise[i] = count > 1 ? Math.Sqrt(Math.Max(0, (sumOfSquares - sum * sum / count) / (count - 1))) : 0;
                }
                else
                {
                    baseLine[i] = nearest >= 0 ? data.Intensities[nearest] : (samples > 0 ? data.Intensities[0] : 0);
                }
            }

            return new MeasureBaseLineResult(data, moments.ToArray(), nextMoments.ToArray(), baseLine, noise);
        }
    }
}
