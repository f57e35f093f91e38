// Part of the stand-in of the host program (see shared/host-standin.md): the step that chooses the
// scale peaks and the quality peaks.
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PeakCharacterisation;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.DetermineUseOfPeaks
{
    /// <summary>
    /// Default settings of the peak use step (it has none).
    /// </summary>
    public interface IDetermineUseOfPeaksDefaultParameterProvider
    {
    }

    /// <summary>
    /// In data of the peak use step: the theoretical histogram and the peaks.
    /// </summary>
    public class DetermineUseOfPeaksInData
    {
        /// <summary>
        /// Takes the theoretical histogram and the peak step's result.
        /// </summary>
        public DetermineUseOfPeaksInData(TheoreticalHistogram theoreticalHistogram, IPeakPropertiesProvider peakProperties)
        {
            TheoreticalHistogram = theoreticalHistogram;
            Peaks = peakProperties as PeakCharacterisationResult;
        }

        internal TheoreticalHistogram TheoreticalHistogram { get; private set; }

        internal PeakCharacterisationResult Peaks { get; private set; }
    }

    /// <summary>
    /// Parameters of the peak use step: the user's own choice of peaks, if any.
    /// </summary>
    public class DetermineUseOfPeaksParameters
    {
        /// <summary>
        /// Creates the parameters with no user-defined peaks.
        /// </summary>
        public DetermineUseOfPeaksParameters(IDetermineUseOfPeaksDefaultParameterProvider defaultValues)
        {
        }

        /// <summary>
        /// The user's quality peaks, one flag per nucleotide dispensation; null for the default
        /// choice.
        /// </summary>
        public bool[] UserDefinedQualityPeaks { get; set; }

        /// <summary>
        /// The user's scale peaks, one flag per nucleotide dispensation; null for the default
        /// choice.
        /// </summary>
        public bool[] UserDefinedScalePeaks { get; set; }
    }

    /// <summary>
    /// The chosen peaks, one flag per dispensation of the theoretical histogram.
    /// </summary>
    public class DetermineUseOfPeaksResult
    {
        internal DetermineUseOfPeaksResult(bool[] scalePeaks, bool[] qualityPeaks)
        {
            ScalePeaks = scalePeaks;
            QualityPeaks = qualityPeaks;
        }

        /// <summary>
        /// The peaks the scale and drop-off are fitted on.
        /// </summary>
        public bool[] ScalePeaks { get; private set; }

        internal bool[] QualityPeaks { get; private set; }
    }

    /// <summary>
    /// Chooses as scale peaks, and likewise as quality peaks, the dispensations that the
    /// theoretical histogram expects as constant peaks above zero (the peaks of its constant
    /// regions, where every allele is in phase), or the user-defined ones when set. Out-of-phase
    /// regions thus keep no scale peak, and the scale step takes their constant-sum stretches.
    /// </summary>
    public class DetermineUseOfPeaksAnalysis : BaseAnalysisStep
    {
        /// <summary>
        /// Chooses the peaks.
        /// </summary>
        public static DetermineUseOfPeaksResult Calculate(DetermineUseOfPeaksInData inData, DetermineUseOfPeaksParameters parameters)
        {
            TheoreticalHistogram histogram = inData.TheoreticalHistogram;
            int length = histogram == null ? 0 : histogram.Length;
            bool[] constantPeaks = new bool[length];
            for (int i = 0; i < length; i++)
            {
                SequenceDispensation dispensation = histogram[i];
                constantPeaks[i] = dispensation.Region is InPhaseRegion && dispensation.GetIdealIntensity() > 0;
            }

            return new DetermineUseOfPeaksResult(
                Choose(constantPeaks, parameters == null ? null : parameters.UserDefinedScalePeaks),
                Choose(constantPeaks, parameters == null ? null : parameters.UserDefinedQualityPeaks));
        }

        private static bool[] Choose(bool[] byDefault, bool[] userDefined)
        {
            if (userDefined == null)
            {
                return (bool[])byDefault.Clone();
            }

            bool[] chosen = new bool[byDefault.Length];
            for (int i = 0; i < chosen.Length; i++)
            {
                chosen[i] = i < userDefined.Length && userDefined[i];
            }

            return chosen;
        }
    }
}
