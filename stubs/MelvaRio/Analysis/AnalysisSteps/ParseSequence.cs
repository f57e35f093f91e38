// Part of the stand-in of the host program (see shared/host-standin.md): the step that parses the
// sequence to analyze.
using System;
using Sellezo.MelvaRio.Analysis.AnalysisMethods;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Exceptions;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.ParseSequence
{
    /// <summary>
    /// Default settings of the parse step (it has none).
    /// </summary>
    public interface IParseSequenceDefaultParameterProvider
    {
    }

    /// <summary>
    /// In data of the parse step: the well's data with its sequence to analyze.
    /// </summary>
    public class ParseSequenceInData
    {
        /// <summary>
        /// Takes the in data; its sequence to analyze is parsed when it carries one.
        /// </summary>
        public ParseSequenceInData(IRunDataProvider inData)
        {
            VarablePositionAnalysisMethodInData withSequence = inData as VarablePositionAnalysisMethodInData;
            SequenceToAnalyze = withSequence == null ? null : withSequence.SequenceToAnalyze;
        }

        internal string SequenceToAnalyze { get; private set; }
    }

    /// <summary>
    /// Parameters of the parse step (it has none).
    /// </summary>
    public class ParseSequenceParameters
    {
        /// <summary>
        /// Creates the parameters.
        /// </summary>
        public ParseSequenceParameters()
        {
        }
    }

    /// <summary>
    /// The parsed sequence to analyze.
    /// </summary>
    public class ParseSequenceResult
    {
        internal ParseSequenceResult(Sequence parsed)
        {
            ParsedS2A = parsed;
        }

        /// <summary>
        /// The parsed sequence to analyze.
        /// </summary>
        public Sequence ParsedS2A { get; private set; }
    }

    /// <summary>
    /// Parses the sequence to analyze.
    /// </summary>
    public class ParseSequenceAnalysis : BaseAnalysisStep
    {
        /// <summary>
        /// The parsed sequence, or null when the in data carries no sequence to analyze.
        /// </summary>
        /// <exception cref="AnalysisException">The sequence cannot be parsed.</exception>
        public static ParseSequenceResult Calculate(ParseSequenceInData inData, ParseSequenceParameters parameters)
        {
            if (inData == null || string.IsNullOrEmpty(inData.SequenceToAnalyze))
            {
                return null;
            }

            try
            {
                return new ParseSequenceResult(new Sequence(inData.SequenceToAnalyze));
            }
            catch (ArgumentException ex)
            {
                throw new AnalysisException(ex.Message);
            }
        }
    }
}
