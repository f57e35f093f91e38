// Part of the stand-in of the host program (see shared/host-standin.md): in data, parameters and
// result of the step that creates the theoretical histogram.
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.CreateTheoreticalHistogram
{
    /// <summary>
    /// Default settings of the histogram step (it has none).
    /// </summary>
    public interface ICreateTheoreticalHistogramDefaultParameterProvider
    {
    }

    /// <summary>
    /// In data of the histogram step: the parsed sequence and the nucleotide dispensations.
    /// </summary>
    public class CreateTheoreticalHistogramInData
    {
        /// <summary>
        /// Takes the sequence to analyze and the well's dispensation order.
        /// </summary>
        public CreateTheoreticalHistogramInData(IRunDataProvider inData, Sequence sequenceToAnalyze)
        {
            string withoutES;
            string order;
            AnalysisUtils.ConvertDispensationOrders(inData.DispOrder, out order, out withoutES);
            DispensationOrder = order;
            SequenceToAnalyze = sequenceToAnalyze;
        }

        /// <summary>
        /// The nucleotide dispensations (E and S left out), in upper case.
        /// </summary>
        public string DispensationOrder { get; private set; }

        /// <summary>
        /// The parsed sequence to analyze.
        /// </summary>
        public Sequence SequenceToAnalyze { get; private set; }
    }

    /// <summary>
    /// Parameters of the histogram step (it has none).
    /// </summary>
    public class CreateTheoreticalHistogramParameters
    {
        /// <summary>
        /// Creates the parameters.
        /// </summary>
        public CreateTheoreticalHistogramParameters()
        {
        }
    }

    /// <summary>
    /// The theoretical histogram.
    /// </summary>
    public class CreateTheoreticalHistogramResult
    {
        /// <summary>
        /// Keeps the histogram.
        /// </summary>
        public CreateTheoreticalHistogramResult(TheoreticalHistogram theoreticalHistogram)
        {
            TheoreticalHistogram = theoreticalHistogram;
        }

        /// <summary>
        /// The theoretical histogram.
        /// </summary>
        public TheoreticalHistogram TheoreticalHistogram { get; private set; }
    }
}
