// Part of the stand-in of the host program (see shared/host-standin.md): the step that fits the
// signal of one incorporation and its loss over the run.
using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PeakCharacterisation;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.ComputeScaleAndDropOff
{
    /// <summary>
    /// Default settings of the scale step (it has none).
    /// </summary>
    public interface IComputeScaleAndDropOffDefaultParameterProvider
    {
    }

    /// <summary>
    /// In data of the scale step: the compensated histogram, the measured peaks and the scale peaks.
    /// </summary>
    public class ComputeScaleAndDropOffInData
    {
        /// <summary>
        /// Takes the compensated histogram, the peak step's result and the scale peaks.
        /// </summary>
        public ComputeScaleAndDropOffInData(TheoreticalHistogram theoreticalHistogram, IPeakPropertiesProvider peakProperties, bool[] scalePeaks)
        {
            PeakCharacterisationResult peaks = peakProperties as PeakCharacterisationResult;
            TheoreticalHistogram = theoreticalHistogram;
            MeasuredIntensities = peaks == null ? new Histogram(new double[0]) : peaks.SignalValues;
            RealPeakLevel = peaks == null ? 0 : peaks.GetRealPeakLevel(theoreticalHistogram);
            UsedAsScalePeaks = scalePeaks ?? new bool[0];
        }

        /// <summary>The measured peak heights, one per nucleotide dispensation.</summary>
        public Histogram MeasuredIntensities { get; private set; }

        /// <summary>The mean height of the expected single incorporations.</summary>
        public double RealPeakLevel { get; private set; }

        /// <summary>The compensated theoretical histogram.</summary>
        public TheoreticalHistogram TheoreticalHistogram { get; private set; }

        /// <summary>The scale peaks, one flag per dispensation of the histogram.</summary>
        public bool[] UsedAsScalePeaks { get; private set; }
    }

    /// <summary>
    /// Parameters of the scale step (it has none).
    /// </summary>
    public class ComputeScaleAndDropOffParameters
    {
        /// <summary>
        /// Creates the parameters.
        /// </summary>
        public ComputeScaleAndDropOffParameters()
        {
        }
    }

    /// <summary>
    /// The histogram with its scale factors set.
    /// </summary>
    public class ComputeScaleAndDropOffResult
    {
        internal ComputeScaleAndDropOffResult(TheoreticalHistogram histogram)
        {
            CompensatedTheoreticalHistogram = histogram;
        }

        /// <summary>
        /// The compensated histogram, every dispensation carrying its scale factor.
        /// </summary>
        public TheoreticalHistogram CompensatedTheoreticalHistogram { get; private set; }
    }

    /// <summary>
    /// Fits measured = s · exp(-d · i) · theoretical, i the nucleotide dispensation, by least
    /// squares on the logarithm, and gives every dispensation its scale factor s · exp(-d · i).
    /// </summary>
    public class ComputeScaleAndDropOffAnalysis : BaseAnalysisStep
    {
        /// <summary>
        /// Creates the step.
        /// </summary>
        public ComputeScaleAndDropOffAnalysis()
        {
        }

        /// <summary>
        /// Fits scale and drop-off over the scale peaks.
        /// </summary>
        public static ComputeScaleAndDropOffResult Calculate(ComputeScaleAndDropOffInData inData, ComputeScaleAndDropOffParameters parameters)
        {
            List<int> scalePeaks = new List<int>();
            List<double> theoretical = new List<double>();
            List<double> measured = new List<double>();
            for (int i = 0; i < inData.UsedAsScalePeaks.Length && i < inData.MeasuredIntensities.Length; i++)
            {
                scalePeaks.Add(inData.UsedAsScalePeaks[i] ? 1 : 0);
                if (inData.UsedAsScalePeaks[i])
                {
                    theoretical.Add(inData.TheoreticalHistogram[i].GetCompensatedIntensity());
                    measured.Add(inData.MeasuredIntensities[i]);
                }
            }

            return CalculateScaleAndDropOff(inData.TheoreticalHistogram, inData.TheoreticalHistogram.GetDispensationOrder(), scalePeaks.ToArray(),
                theoretical.ToArray(), measured.ToArray(), new double[0], new double[0], new double[0], inData.RealPeakLevel, parameters);
        }

        /// <summary>
        /// Fits ln(measured / theoretical) = ln s - d · i over the scale peaks (the k-th flagged
        /// entry of <paramref name="scalePeaks"/> pairs with the k-th theoretical and measured
        /// value, at its index) and over the peak sums (at their indexes), leaving out pairs that
        /// are not both positive. With one usable index only the scale is fitted; with none the
        /// scale is the real peak level and there is no drop-off. Sets the scale factor of every
        /// dispensation of the histogram.
        /// </summary>
        protected static ComputeScaleAndDropOffResult CalculateScaleAndDropOff(TheoreticalHistogram theoreticalHistogram, string dispensationOrder,
            int[] scalePeaks, double[] theoreticalValues, double[] measuredValues, double[] measuredPeakSums, double[] theoreticalPeakSums,
            double[] peakSumIndexes, double realPeakLevel, ComputeScaleAndDropOffParameters parameters)
        {
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            int k = 0;
            for (int i = 0; i < scalePeaks.Length; i++)
            {
                if (scalePeaks[i] != 0)
                {
                    if (k < theoreticalValues.Length && k < measuredValues.Length && theoreticalValues[k] > 0 && measuredValues[k] > 0)
                    {
                        xs.Add(i);
                        ys.Add(Math.Log(measuredValues[k] / theoreticalValues[k]));
                    }

                    k++;
                }
            }

            for (int j = 0; j < peakSumIndexes.Length && j < measuredPeakSums.Length && j < theoreticalPeakSums.Length; j++)
            {
                if (measuredPeakSums[j] > 0 && theoreticalPeakSums[j] > 0)
                {
                    xs.Add(peakSumIndexes[j]);
                    ys.Add(Math.Log(measuredPeakSums[j] / theoreticalPeakSums[j]));
                }
            }

            double scale = realPeakLevel > 0 ? realPeakLevel : 1.0;
            double dropOff = 0;
            FitLine(xs, ys, ref scale, ref dropOff);

            foreach (SequenceRegion region in theoreticalHistogram.Regions)
            {
                for (int i = 0; i < region.Length; i++)
                {
                    double factor = scale * Math.Exp(-dropOff * (region.GetDispensationStartPosition() + i));
                    foreach (TheoreticalAlternative alternative in region.TheoreticalAlternatives)
                    {
                        alternative.SetScaleFactor(i, factor);
                    }
                }
            }

            return new ComputeScaleAndDropOffResult(theoreticalHistogram);
        }

        /// <summary>
        /// Least squares of y = ln s - d · x over the points; nothing changes without a point. With
        /// one distinct x only the scale is fitted.
        /// </summary>
        private static void FitLine(List<double> xs, List<double> ys, ref double scale, ref double dropOff)
        {
            double meanX = 0;
            double meanY = 0;
            int count = 0;
            for (int i = 0; i < xs.Count; i++)
            {
                meanX += xs[i];
                meanY += ys[i];
                count++;
            }

            if (count == 0)
            {
                return;
            }

            meanX /= count;
            meanY /= count;
            double sxx = 0;
            double sxy = 0;
            for (int i = 0; i < xs.Count; i++)
            {
                sxx += (xs[i] - meanX) * (xs[i] - meanX);
                sxy += (xs[i] - meanX) * (ys[i] - meanY);
            }

            dropOff = sxx > 1e-12 ? -sxy / sxx : 0;
            scale = Math.Exp(meanY + dropOff * meanX);
        }
    }
}
