// Part of the stand-in of the host program (see shared/host-standin.md): the host's settings
// singletons that the EGFR default parameters read.
using System.Configuration;

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps
{
    /// <summary>
    /// Settings of the first analysis steps (baseline and peaks). Defaults are the stand-in's own, chosen to suit make-run's traces (one sample a second, 30 s between dispensations).
    /// </summary>
    [SettingsGroupNameAttribute("InitialStepsApplicationScopedParameters")]
    [SettingsProviderAttribute("System.Configuration.LocalFileSettingsProvider")]
    public class InitialStepsApplicationScopedParameters : ApplicationSettingsBase
    {
        private static readonly object _syncObject = new object();
        private static InitialStepsApplicationScopedParameters _value;

        /// <summary>
        /// The one instance, created on first use.
        /// </summary>
        public static InitialStepsApplicationScopedParameters Value
        {
            get
            {
                if (_value == null)
                {
                    lock (_syncObject)
                    {
                        if (_value == null)
                        {
                            _value = new InitialStepsApplicationScopedParameters();
                        }
                    }
                }

                return _value;
            }
        }

        /// <summary>
        /// Length (ms) of the window just before a dispensation moment over which the baseline and the noise are measured.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("4000")]
        public int DefaultIntervalLength
        {
            get { return (int)this["DefaultIntervalLength"]; }
        }

        /// <summary>
        /// Time (ms) after the start of the run from which the trace is used.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0")]
        public int StartMoment
        {
            get { return (int)this["StartMoment"]; }
        }

        /// <summary>
        /// Time (ms) before the end of the run up to which the trace is used (0: to the end).
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0")]
        public int StopMoment
        {
            get { return (int)this["StopMoment"]; }
        }

        /// <summary>
        /// Number of dispensations over which a baseline drift is interpolated.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("3")]
        public int BaselineDriftInterpolationRange
        {
            get { return (int)this["BaselineDriftInterpolationRange"]; }
        }

        /// <summary>
        /// Length (ms) after a dispensation moment over which a peak is integrated.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("2000")]
        public int IntegrationInterval
        {
            get { return (int)this["IntegrationInterval"]; }
        }

        /// <summary>
        /// Signal to noise above which a peak counts as a real peak.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("10")]
        public double SignalToNoiseLimit
        {
            get { return (double)this["SignalToNoiseLimit"]; }
        }

        /// <summary>
        /// Fraction of the peak height at which a peak counts as ended (half height for peak widths).
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.5")]
        public double EndFactor
        {
            get { return (double)this["EndFactor"]; }
        }

        /// <summary>
        /// Factor on the expected height of A dispensations.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.9")]
        public double AdjustPeakFactor
        {
            get { return (double)this["AdjustPeakFactor"]; }
        }
    }

    /// <summary>
    /// General quality settings. Defaults are the stand-in's own, chosen to suit make-run's traces.
    /// </summary>
    [SettingsGroupNameAttribute("GeneralApplicationScopedParameters")]
    [SettingsProviderAttribute("System.Configuration.LocalFileSettingsProvider")]
    public class GeneralApplicationScopedParameters : ApplicationSettingsBase
    {
        private static readonly object _syncObject = new object();
        private static GeneralApplicationScopedParameters _value;

        /// <summary>
        /// The one instance, created on first use.
        /// </summary>
        public static GeneralApplicationScopedParameters Value
        {
            get
            {
                if (_value == null)
                {
                    lock (_syncObject)
                    {
                        if (_value == null)
                        {
                            _value = new GeneralApplicationScopedParameters();
                        }
                    }
                }

                return _value;
            }
        }

        /// <summary>
        /// Number of expected peaks that may be missing before the data count as insufficient.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("2")]
        public int NrOfInsufficientDataDispensations
        {
            get { return (int)this["NrOfInsufficientDataDispensations"]; }
        }

        /// <summary>
        /// Check limit of the normalisation quality.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.8")]
        public double QNormCheckLimit
        {
            get { return (double)this["QNormCheckLimit"]; }
        }

        /// <summary>
        /// Fail limit of the normalisation quality.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.6")]
        public double QNormFailLimit
        {
            get { return (double)this["QNormFailLimit"]; }
        }

        /// <summary>
        /// Check limit of the drop-off per dispensation.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.05")]
        public double QDropOffCheckLimit
        {
            get { return (double)this["QDropOffCheckLimit"]; }
        }

        /// <summary>
        /// Fail limit of the drop-off per dispensation.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.1")]
        public double QDropOffFailLimit
        {
            get { return (double)this["QDropOffFailLimit"]; }
        }

        /// <summary>
        /// Check limit of the substrate peak height.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("10")]
        public double SubstratePeakCheckLimit
        {
            get { return (double)this["SubstratePeakCheckLimit"]; }
        }

        /// <summary>
        /// Fail limit of the substrate peak height.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("5")]
        public double SubstratePeakFailLimit
        {
            get { return (double)this["SubstratePeakFailLimit"]; }
        }

        /// <summary>
        /// Signal to noise a substrate peak needs.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("3")]
        public double SubstratePeakSNLimit
        {
            get { return (double)this["SubstratePeakSNLimit"]; }
        }

        /// <summary>
        /// Check limit (ms) of the mean width of the quality peaks.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("9000")]
        public double MeanPeakWidthCheckLimit
        {
            get { return (double)this["MeanPeakWidthCheckLimit"]; }
        }

        /// <summary>
        /// Fail limit (ms) of the mean width of the quality peaks.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("15000")]
        public double MeanPeakWidthFailLimit
        {
            get { return (double)this["MeanPeakWidthFailLimit"]; }
        }

        /// <summary>
        /// Check limit of the number of possible dispensation errors before a site.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.5")]
        public double DispensationErrorCheckLimit
        {
            get { return (double)this["DispensationErrorCheckLimit"]; }
        }

        /// <summary>
        /// Fail limit of the number of possible dispensation errors before a site.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("2.5")]
        public double DispensationErrorFailLimit
        {
            get { return (double)this["DispensationErrorFailLimit"]; }
        }

        /// <summary>
        /// Check limit of the number of missing peaks in a cycle.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.5")]
        public double MissingPeaksInCycleCheckLimit
        {
            get { return (double)this["MissingPeaksInCycleCheckLimit"]; }
        }

        /// <summary>
        /// Fail limit of the number of missing peaks in a cycle.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("2.5")]
        public double MissingPeaksInCycleFailLimit
        {
            get { return (double)this["MissingPeaksInCycleFailLimit"]; }
        }

        /// <summary>
        /// Fraction of the expected height below which a peak counts as missing.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.5")]
        public double MissingPeaksInCycleDetectionLimit
        {
            get { return (double)this["MissingPeaksInCycleDetectionLimit"]; }
        }

        /// <summary>
        /// Check limit of the baseline drift over the run (trace units).
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("15")]
        public double OverallBaselineDriftCheckLimit
        {
            get { return (double)this["OverallBaselineDriftCheckLimit"]; }
        }

        /// <summary>
        /// Fail limit of the baseline drift over the run (trace units).
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("30")]
        public double OverallBaselineDriftFailLimit
        {
            get { return (double)this["OverallBaselineDriftFailLimit"]; }
        }

        /// <summary>
        /// Least noise, as a fraction of the trace's baseline, for peaks of type 1.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.05")]
        public double MinNoiseFactorType1
        {
            get { return (double)this["MinNoiseFactorType1"]; }
        }

        /// <summary>
        /// Least noise, as a fraction of the trace's baseline, for peaks of type 2.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.05")]
        public double MinNoiseFactorType2
        {
            get { return (double)this["MinNoiseFactorType2"]; }
        }

        /// <summary>
        /// Least height of a peak, as a fraction of one incorporation.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.1")]
        public double MinHeightFactor
        {
            get { return (double)this["MinHeightFactor"]; }
        }

        /// <summary>
        /// Whether a high signal before sequencing is ignored.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("False")]
        public bool IgnoreHighPreSequencingSignal
        {
            get { return (bool)this["IgnoreHighPreSequencingSignal"]; }
        }

        /// <summary>
        /// Whether warnings of ignored checks are kept.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("True")]
        public bool SaveIgnoredWarnings
        {
            get { return (bool)this["SaveIgnoredWarnings"]; }
        }

        /// <summary>
        /// Whether a low signal to noise ratio is ignored.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("False")]
        public bool IgnoreLowSignalToNoiseRatio
        {
            get { return (bool)this["IgnoreLowSignalToNoiseRatio"]; }
        }

        /// <summary>
        /// Whether an initial baseline drift is ignored.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("False")]
        public bool IgnoreInitialBaselineDrift
        {
            get { return (bool)this["IgnoreInitialBaselineDrift"]; }
        }

        /// <summary>
        /// Whether possible dispensation errors are ignored.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("False")]
        public bool IgnorePossibleDispensationErrors
        {
            get { return (bool)this["IgnorePossibleDispensationErrors"]; }
        }

        /// <summary>
        /// Whether wide peaks are ignored.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("False")]
        public bool IgnoreWidePeaks
        {
            get { return (bool)this["IgnoreWidePeaks"]; }
        }
    }
}

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis
{
    /// <summary>
    /// Settings of the allele quantification steps. Defaults are the stand-in's own, chosen to suit make-run's traces.
    /// </summary>
    [SettingsGroupNameAttribute("AQApplicationScopedParameters")]
    [SettingsProviderAttribute("System.Configuration.LocalFileSettingsProvider")]
    public class AQApplicationScopedParameters : ApplicationSettingsBase
    {
        private static readonly object _syncObject = new object();
        private static AQApplicationScopedParameters _value;

        /// <summary>
        /// The one instance, created on first use.
        /// </summary>
        public static AQApplicationScopedParameters Value
        {
            get
            {
                if (_value == null)
                {
                    lock (_syncObject)
                    {
                        if (_value == null)
                        {
                            _value = new AQApplicationScopedParameters();
                        }
                    }
                }

                return _value;
            }
        }

        /// <summary>
        /// Homopolymer length from which peaks are treated as homopolymers.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("2")]
        public int HomopolymerMultiplicity
        {
            get { return (int)this["HomopolymerMultiplicity"]; }
        }

        /// <summary>
        /// Signal to noise below which a polymorphism peak counts as noise.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("4")]
        public double SNPSignalToNoiseLimit
        {
            get { return (double)this["SNPSignalToNoiseLimit"]; }
        }

        /// <summary>
        /// Share (%) of missing expected peaks that gives an insufficient data warning.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("20")]
        public double InsufficientDataWarningPercentage
        {
            get { return (double)this["InsufficientDataWarningPercentage"]; }
        }

        /// <summary>
        /// Fail limit of a polymorphism's signal to noise indicator (scale factor over real peak level).
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.2")]
        public double SNPSignalToNoiseFailLimit
        {
            get { return (double)this["SNPSignalToNoiseFailLimit"]; }
        }

        /// <summary>
        /// Check limit of a polymorphism's signal to noise indicator.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.4")]
        public double SNPSignalToNoiseUncertainLimit
        {
            get { return (double)this["SNPSignalToNoiseUncertainLimit"]; }
        }

        /// <summary>
        /// Check limit of the pattern deviation (root mean square of the relative residual).
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.1")]
        public double PatternDeviationCheckLimit
        {
            get { return (double)this["PatternDeviationCheckLimit"]; }
        }

        /// <summary>
        /// Fail limit of the pattern deviation.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.2")]
        public double PatternDeviationFailLimit
        {
            get { return (double)this["PatternDeviationFailLimit"]; }
        }

        /// <summary>
        /// Check limit of the normalisation indicator.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.8")]
        public double NormalizationDeviationCheckLimit
        {
            get { return (double)this["NormalizationDeviationCheckLimit"]; }
        }

        /// <summary>
        /// Fail limit of the normalisation indicator.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("0.6")]
        public double NormalizationDeviationFailLimit
        {
            get { return (double)this["NormalizationDeviationFailLimit"]; }
        }

        /// <summary>
        /// Homopolymer length in an InDel from which a warning is given.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("5")]
        public int InDelHomopolymerWarningLimit
        {
            get { return (int)this["InDelHomopolymerWarningLimit"]; }
        }
    }

    /// <summary>
    /// User settings of the allele quantification analysis.
    /// </summary>
    [SettingsGroupNameAttribute("AQUserScopedAnalysisSpecificParameters")]
    [SettingsProviderAttribute("System.Configuration.LocalFileSettingsProvider")]
    public class AQUserScopedAnalysisSpecificParameters : ApplicationSettingsBase
    {
        private static readonly object _syncObject = new object();
        private static AQUserScopedAnalysisSpecificParameters _value;

        /// <summary>
        /// The one instance, created on first use.
        /// </summary>
        public static AQUserScopedAnalysisSpecificParameters Value
        {
            get
            {
                if (_value == null)
                {
                    lock (_syncObject)
                    {
                        if (_value == null)
                        {
                            _value = new AQUserScopedAnalysisSpecificParameters();
                        }
                    }
                }

                return _value;
            }
        }

        /// <summary>
        /// Check limit of the signal of one incorporation (trace units).
        /// </summary>
        [UserScopedSettingAttribute]
        [DefaultSettingValue("30")]
        public double RluCutoffCheckLimit
        {
            get { return (double)this["RluCutoffCheckLimit"]; }
        }

        /// <summary>
        /// Fail limit of the signal of one incorporation (trace units).
        /// </summary>
        [UserScopedSettingAttribute]
        [DefaultSettingValue("10")]
        public double RluCutoffFailLimit
        {
            get { return (double)this["RluCutoffFailLimit"]; }
        }
    }

    /// <summary>
    /// User settings of the allele quantification dispensations.
    /// </summary>
    [SettingsGroupNameAttribute("AQUserScopedDispensationSpecificParameters")]
    [SettingsProviderAttribute("System.Configuration.LocalFileSettingsProvider")]
    public class AQUserScopedDispensationSpecificParameters : ApplicationSettingsBase
    {
        private static readonly object _syncObject = new object();
        private static AQUserScopedDispensationSpecificParameters _value;

        /// <summary>
        /// The one instance, created on first use.
        /// </summary>
        public static AQUserScopedDispensationSpecificParameters Value
        {
            get
            {
                if (_value == null)
                {
                    lock (_syncObject)
                    {
                        if (_value == null)
                        {
                            _value = new AQUserScopedDispensationSpecificParameters();
                        }
                    }
                }

                return _value;
            }
        }

        /// <summary>
        /// Least number of constant (reference) peaks after a site.
        /// </summary>
        [UserScopedSettingAttribute]
        [DefaultSettingValue("3")]
        public int MinimalNumberOfConstantPeaks
        {
            get { return (int)this["MinimalNumberOfConstantPeaks"]; }
        }
    }
}
