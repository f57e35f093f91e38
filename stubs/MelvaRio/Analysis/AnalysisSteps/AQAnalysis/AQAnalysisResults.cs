// Part of the stand-in of the host program (see shared/host-standin.md): the results of allele
// quantification stored on sites and regions.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis
{
    /// <summary>
    /// The frequency of each allele of a site (as a fraction, 0 to 1), keyed by the allele's
    /// variable positions, in the order of the region's alternatives.
    /// </summary>
    [Serializable]
    public class FrequencyResult : Dictionary<string, decimal>
    {
        /// <summary>
        /// An empty result.
        /// </summary>
        public FrequencyResult()
        {
        }

        /// <summary>
        /// Restores a serialized result.
        /// </summary>
        protected FrequencyResult(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// How far the measured peaks lie from the fitted pattern: the root mean square of the
        /// relative residual.
        /// </summary>
        public double PatternDeviation { get; set; }
    }

    /// <summary>
    /// The allele quantification result of a site.
    /// </summary>
    public interface IAQAnalysisResult
    {
        /// <summary>The allele frequencies.</summary>
        FrequencyResult FrequencyResult { get; }
    }

    /// <summary>
    /// The allele quantification result of a site: its frequencies and the peak-sum scale of its
    /// region.
    /// </summary>
    [Serializable]
    public class AQAnalysisResult : PolymorphismAnalysisResult, IAQAnalysisResult
    {
        /// <summary>
        /// Keeps the frequencies and the scale factor.
        /// </summary>
        public AQAnalysisResult(FrequencyResult frequencyResult, double scaleFactor)
        {
            FrequencyResult = frequencyResult;
            ScaleFactor = scaleFactor;
        }

        /// <summary>
        /// The allele frequencies.
        /// </summary>
        public FrequencyResult FrequencyResult { get; private set; }

        /// <summary>
        /// The measured peak sum of the region over its theoretical peak sum (trace units per
        /// base).
        /// </summary>
        public double ScaleFactor { get; private set; }
    }

    /// <summary>
    /// The fit a frequency calculation stored on a region.
    /// </summary>
    [Serializable]
    public class AQRegionResult : RegionResult
    {
        /// <summary>
        /// Keeps the fitted mix of the region's alternatives in trace units
        /// (<paramref name="scaled"/>), which the expected pyrogram shows; the mix as it was fitted
        /// (<paramref name="fitted"/>) is not needed after the fit.
        /// </summary>
        public AQRegionResult(TheoreticalCombination scaled, TheoreticalCombination fitted)
        {
            FittedCombination = scaled;
        }
    }
}
