namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    using System.Collections.Generic;
    using Sellezo.MelvaRio.Analysis.Structures;
    using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;

    /// <summary>
    /// Interface for input data to EGFR frequency calculation.
    /// </summary>
    public interface IEGFRCalculateFrequencyInData
    {
        /// <summary>
        /// Gets wild type sequence.
        /// </summary>
        string WildType { get; }

        /// <summary>
        /// Gets limit of detection pairs.
        /// </summary>
        Dictionary<string, LOD> LimitOfDetection { get; }

        /// <summary>
        /// Gets index of mutation site.
        /// </summary>
        int MutationSiteIdx { get; }

        /// <summary>
        /// Gets index of control site.
        /// </summary>
        int ControlSiteIdx { get; }

        /// <summary>
        /// Gets theoretical histogram.
        /// </summary>
        TheoreticalHistogram TheoreticalHistogram { get; }

        /// <summary>
        /// Gets signal values histogram.
        /// </summary>
        Histogram SignalValues { get; }

        /// <summary>
        /// Gets signal / noise value histogram.
        /// </summary>
        Histogram SignalToNoiseValues { get; }

        /// <summary>
        /// Gets real peaks.
        /// </summary>
        int[] RealPeaks { get; }

        /// <summary>
        /// Gets real peak level.
        /// </summary>
        double RealPeakLevel { get; }
    }
}
