// Part of the stand-in of the host program (see shared/host-standin.md): the step that turns ideal
// peak heights into the heights the instrument is expected to give.
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.CompensateTheoreticalHistogram
{
    /// <summary>
    /// Default settings of the compensation step.
    /// </summary>
    public interface ICompensateTheoreticalHistogramDefaultParameterProvider
    {
        /// <summary>Factor on the expected height of A dispensations.</summary>
        double APeakReductionFactor { get; }
    }

    /// <summary>
    /// In data of the compensation step: the theoretical histogram.
    /// </summary>
    public class CompensateTheoreticalHistogramInData
    {
        /// <summary>
        /// Takes the theoretical histogram.
        /// </summary>
        public CompensateTheoreticalHistogramInData(TheoreticalHistogram theoreticalHistogram)
        {
            TheoreticalHistogram = theoreticalHistogram;
        }

        internal TheoreticalHistogram TheoreticalHistogram { get; private set; }
    }

    /// <summary>
    /// Parameters of the compensation step.
    /// </summary>
    public class CompensateTheoreticalHistogramParameters
    {
        /// <summary>
        /// Takes the A factor from <paramref name="defaultValues"/>, or from the host's settings
        /// when it is null.
        /// </summary>
        public CompensateTheoreticalHistogramParameters(ICompensateTheoreticalHistogramDefaultParameterProvider defaultValues)
        {
            APeakAdjustmentFactor = defaultValues != null ? defaultValues.APeakReductionFactor : InitialStepsApplicationScopedParameters.Value.AdjustPeakFactor;
        }

        /// <summary>
        /// Factor on the expected height of A dispensations.
        /// </summary>
        public double APeakAdjustmentFactor { get; set; }

        /// <summary>
        /// Signal subtracted from the expected height of each nucleotide dispensation (in bases);
        /// null or a shorter array subtracts nothing where there is no value.
        /// </summary>
        public double[] NonspecificSignalSubtraction { get; set; }
    }

    /// <summary>
    /// The compensated theoretical histogram.
    /// </summary>
    public class CompensateTheoreticalHistogramResult
    {
        internal CompensateTheoreticalHistogramResult(TheoreticalHistogram compensated)
        {
            CompensatedTheoreticalHistogram = compensated;
        }

        /// <summary>
        /// The histogram with its compensated heights set.
        /// </summary>
        public TheoreticalHistogram CompensatedTheoreticalHistogram { get; private set; }
    }

    /// <summary>
    /// Sets, for every alternative of every region, the compensated height: the ideal height, times
    /// the A factor for A dispensations, less the nonspecific signal of the dispensation where
    /// set. The ideal heights stay as they are.
    /// </summary>
    public class CompensateTheoreticalHistogramAnalysis : BaseAnalysisStep
    {
        /// <summary>
        /// Compensates the histogram in place and returns it.
        /// </summary>
        public static CompensateTheoreticalHistogramResult Calculate(CompensateTheoreticalHistogramInData inData, CompensateTheoreticalHistogramParameters parameters)
        {
            TheoreticalHistogram histogram = inData.TheoreticalHistogram;
            double[] subtraction = parameters.NonspecificSignalSubtraction;
            foreach (SequenceRegion region in histogram.Regions)
            {
                for (int i = 0; i < region.Length; i++)
                {
                    int global = region.GetDispensationStartPosition() + i;
                    double factor = region.DispensationOrder[i] == 'A' ? parameters.APeakAdjustmentFactor : 1.0;
                    double less = subtraction != null && global < subtraction.Length ? subtraction[global] : 0.0;
                    foreach (TheoreticalAlternative alternative in region.TheoreticalAlternatives)
                    {
                        alternative.SetCompensatedIntensity(i, alternative.GetIdealIntensity(i) * factor - less);
                    }
                }
            }

            return new CompensateTheoreticalHistogramResult(histogram);
        }
    }
}
