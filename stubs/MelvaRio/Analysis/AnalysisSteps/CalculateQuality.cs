// Part of the stand-in of the host program (see shared/host-standin.md): default settings of the
// quality checks that every analysis shares.
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.CalculateQuality
{
    /// <summary>
    /// Default settings of the general quality checks.
    /// </summary>
    public interface ICalculateQualityDefaultParameterProvider
    {
        /// <summary>Check and fail limit (ms) of the mean width of the quality peaks.</summary>
        ValuePair<double, double> MeanPeakWidthLimits { get; }

        /// <summary>Check and fail limit of the number of possible dispensation errors before a site.</summary>
        ValuePair<double, double> DispensationErrorLimits { get; }

        /// <summary>Check and fail limit of the baseline drift over the run (trace units).</summary>
        ValuePair<double, double> OverallBaselineDriftLimits { get; }

        /// <summary>Whether warnings of ignored checks are kept.</summary>
        bool SaveIgnoredWarnings { get; }

        /// <summary>Whether a low signal to noise ratio is ignored.</summary>
        bool IgnoreLowSignalToNoiseRatio { get; }

        /// <summary>Whether wide peaks are ignored.</summary>
        bool IgnoreWidePeaks { get; }

        /// <summary>Whether possible dispensation errors are ignored.</summary>
        bool IgnorePossibleDispensationErrors { get; }

        /// <summary>Whether an initial baseline drift is ignored.</summary>
        bool IgnoreInitialBaselineDrift { get; }
    }
}
