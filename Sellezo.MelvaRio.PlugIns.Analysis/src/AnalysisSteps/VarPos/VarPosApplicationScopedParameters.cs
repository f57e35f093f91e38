#region Singleton

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.VarPos
{
    using System.Collections.Generic;
    using System.Configuration;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.VariablePositionCalculateQuality;

    /// <summary>
    /// Variable position application scoped parameters: the settings of the variable position
    /// checks that EGFRDefaultParameters reads.
    /// </summary>
    [SettingsGroupNameAttribute("VarPosApplicationScopedParameters")]
    [SettingsProviderAttribute("System.Configuration.LocalFileSettingsProvider")]
    public class VarPosApplicationScopedParameters : ApplicationSettingsBase
    {
        private static object _syncObject = new object();
        private static VarPosApplicationScopedParameters _value;

        /// <summary>
        /// Gets Instance.
        /// <see cref="VarPosApplicationScopedParameters"/>
        /// </summary>
        public static VarPosApplicationScopedParameters Value
        {
            get
            {
                if (_value == null)
                {
                    System.Threading.Monitor.Enter(_syncObject);
                    try
                    {
                        // use Double-Checked Locking Synchronization Pattern
                        if (_value == null)
                        {
                            _value = new VarPosApplicationScopedParameters();
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(_syncObject);
                    }
                }

                return _value;
            }
        }

        /// <summary>
        /// Gets CompressionCurves.
        /// Compression of the expected peak height per homopolymer length (seven values, the last for every longer one).
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<ArrayOfDouble xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><double>1.0</double><double>1.0</double><double>1.0</double><double>1.0</double><double>1.0</double><double>1.0</double><double>1.0</double></ArrayOfDouble>")]
        public List<double> CompressionCurves
        {
            get
            {
                return (List<double>)this["CompressionCurves"];
            }
        }

        /// <summary>
        /// Gets MaxPeakHeight.
        /// Highest peak height (trace units) that is not compressed.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>1000</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double MaxPeakHeight
        {
            get
            {
                return (double)this["MaxPeakHeight"];
            }
        }

        /// <summary>
        /// Gets NrOfIncludedQualityPeaksAfterVariableRegion.
        /// Number of quality peaks after a variable region that make its quality window.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<int>6</int>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public int NrOfIncludedQualityPeaksAfterVariableRegion
        {
            get
            {
                return (int)this["NrOfIncludedQualityPeaksAfterVariableRegion"];
            }
        }

        /// <summary>
        /// Gets PeakDetectionLimit.
        /// Fraction of one incorporation from which a peak is detected.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>0.1</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double PeakDetectionLimit
        {
            get
            {
                return (double)this["PeakDetectionLimit"];
            }
        }

        /// <summary>
        /// Gets AnalyzableTemplateSNLimit.
        /// Signal to noise a template needs to be analyzable.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>3</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double AnalyzableTemplateSNLimit
        {
            get
            {
                return (double)this["AnalyzableTemplateSNLimit"];
            }
        }

        /// <summary>
        /// Gets TemplateSNDeviationCheckLimit.
        /// Check limit of the template signal to noise deviation.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>0.5</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double TemplateSNDeviationCheckLimit
        {
            get
            {
                return (double)this["TemplateSNDeviationCheckLimit"];
            }
        }

        /// <summary>
        /// Gets TemplateSNDeviationFailLimit.
        /// Fail limit of the template signal to noise deviation.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>1</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double TemplateSNDeviationFailLimit
        {
            get
            {
                return (double)this["TemplateSNDeviationFailLimit"];
            }
        }

        /// <summary>
        /// Gets PolymorphismSpfCheckLimit.
        /// Check limit of the single peak fit of a polymorphism.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>0.2</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double PolymorphismSpfCheckLimit
        {
            get
            {
                return (double)this["PolymorphismSpfCheckLimit"];
            }
        }

        /// <summary>
        /// Gets PolymorphismSpfFailLimit.
        /// Fail limit of the single peak fit of a polymorphism.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>0.4</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double PolymorphismSpfFailLimit
        {
            get
            {
                return (double)this["PolymorphismSpfFailLimit"];
            }
        }

        /// <summary>
        /// Gets SurroundingSpfInDelFactor.
        /// Factor on the surrounding single peak fit limits for InDels.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>1.5</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double SurroundingSpfInDelFactor
        {
            get
            {
                return (double)this["SurroundingSpfInDelFactor"];
            }
        }

        /// <summary>
        /// Gets SurroundingSpfCheckLimit.
        /// Check limit of the single peak fit around a polymorphism.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>0.2</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double SurroundingSpfCheckLimit
        {
            get
            {
                return (double)this["SurroundingSpfCheckLimit"];
            }
        }

        /// <summary>
        /// Gets SurroundingSpfFailLimit.
        /// Fail limit of the single peak fit around a polymorphism.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>0.4</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double SurroundingSpfFailLimit
        {
            get
            {
                return (double)this["SurroundingSpfFailLimit"];
            }
        }

        /// <summary>
        /// Gets SurroundingScoreInDelFactor.
        /// Factor on the surrounding score limits for InDels.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>1.5</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double SurroundingScoreInDelFactor
        {
            get
            {
                return (double)this["SurroundingScoreInDelFactor"];
            }
        }

        /// <summary>
        /// Gets SurroundingScoreCheckLimit.
        /// Check limit of the score around a polymorphism.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>0.2</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double SurroundingScoreCheckLimit
        {
            get
            {
                return (double)this["SurroundingScoreCheckLimit"];
            }
        }

        /// <summary>
        /// Gets SurroundingScoreFailLimit.
        /// Fail limit of the score around a polymorphism.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>0.4</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double SurroundingScoreFailLimit
        {
            get
            {
                return (double)this["SurroundingScoreFailLimit"];
            }
        }

        /// <summary>
        /// Gets ReferencePeakPatternCheckLimit.
        /// Check limit of the reference peak pattern.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>0.2</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double ReferencePeakPatternCheckLimit
        {
            get
            {
                return (double)this["ReferencePeakPatternCheckLimit"];
            }
        }

        /// <summary>
        /// Gets ReferencePeakPatternFailLimit.
        /// Fail limit of the reference peak pattern.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>0.4</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double ReferencePeakPatternFailLimit
        {
            get
            {
                return (double)this["ReferencePeakPatternFailLimit"];
            }
        }

        /// <summary>
        /// Gets NumberOfSpfPercentageForOverallWarning.
        /// Share (%) of failed single peak fits that gives an overall warning.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>30</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double NumberOfSpfPercentageForOverallWarning
        {
            get
            {
                return (double)this["NumberOfSpfPercentageForOverallWarning"];
            }
        }

        /// <summary>
        /// Gets NumberOfSpfForOverallWarning.
        /// Number of failed single peak fits that gives an overall warning.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>3</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double NumberOfSpfForOverallWarning
        {
            get
            {
                return (double)this["NumberOfSpfForOverallWarning"];
            }
        }

        /// <summary>
        /// Gets NormalizationStringencyFactors.
        /// Factors on the normalisation limits for low, medium and high stringency.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<ArrayOfDouble xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><double>0.9</double><double>1.0</double><double>1.1</double></ArrayOfDouble>")]
        public List<double> NormalizationStringencyFactors
        {
            get
            {
                return (List<double>)this["NormalizationStringencyFactors"];
            }
        }

        /// <summary>
        /// Gets PatternStringencyFactors.
        /// Factors on the pattern deviation limits for low, medium and high stringency.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<ArrayOfDouble xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><double>1.5</double><double>1.0</double><double>0.75</double></ArrayOfDouble>")]
        public List<double> PatternStringencyFactors
        {
            get
            {
                return (List<double>)this["PatternStringencyFactors"];
            }
        }

        /// <summary>
        /// Gets PatternDeviationStringencyLevel.
        /// Stringency of the pattern deviation check.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("Medium")]
        public StringencyValue PatternDeviationStringencyLevel
        {
            get
            {
                return (StringencyValue)this["PatternDeviationStringencyLevel"];
            }
        }

        /// <summary>
        /// Gets NormalizationDeviationStringencyLevel.
        /// Stringency of the normalisation check.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("Medium")]
        public StringencyValue NormalizationDeviationStringencyLevel
        {
            get
            {
                return (StringencyValue)this["NormalizationDeviationStringencyLevel"];
            }
        }
    }
    #endregion
}
