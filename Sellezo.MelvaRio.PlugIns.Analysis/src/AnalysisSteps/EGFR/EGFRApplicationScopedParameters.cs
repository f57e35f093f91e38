/*
 * Provides one lazily created settings object whose read-only properties return application-scoped
 * values, falling back to the defaults in the attributes when the configuration sets none. Value
 * builds the instance on first read under a lock and hands out that same instance afterwards. Two
 * properties return lists of doubles and one returns a double, each read from the settings store
 * by its key.
 */
#region Singleton

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    using System.Collections.Generic;
    using System.Configuration;

    /// <summary>
    /// EGFR application scoped parameters,.
    /// </summary>
    [SettingsGroupNameAttribute("EGFRApplicationScopedParameters")]
    [SettingsProviderAttribute("System.Configuration.LocalFileSettingsProvider")]
    public class EGFRApplicationScopedParameters : ApplicationSettingsBase
    {
        /// <summary>
        /// Lock object shared by every caller of Value; _value stays null until the first read
        /// creates the instance.
        /// </summary>
        private static object _syncObject = new object();
        private static EGFRApplicationScopedParameters _value;

        /// <summary>
        /// Gets Instance.
        /// <see cref="EGFRApplicationScopedParameters"/>
        /// </summary>
        public static EGFRApplicationScopedParameters Value
        {
            get
            {
                // This unlocked check skips the lock once the instance exists; the second check
                // inside the lock stops two threads that both saw null from each creating one.
                if (_value == null)
                {
                    System.Threading.Monitor.Enter(_syncObject);
                    try
                    {
                        // use Double-Checked Locking Synchronization Pattern
                        if (_value == null)
                        {
                            _value = new EGFRApplicationScopedParameters();
                        }
                    }
                    finally
                    {
                        // Released in finally so a throwing constructor does not leave the lock
                        // held; _value then stays null and the next read tries again.
                        System.Threading.Monitor.Exit(_syncObject);
                    }
                }

                return _value;
            }
        }
        /// <summary>
        /// Gets LowerPeakErrorToleranceCurves.
        /// This is used to set the acceptance value for out of phase
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<ArrayOfDouble xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><double>0.0</double><double>0.30</double><double>0.45</double><double>0.55</double><double>0.65</double><double>0.74</double><double>150</double></ArrayOfDouble>")]
        public List<double> LowerPeakErrorToleranceCurves
        {
            get
            {
                // The key must match the property name. Each default list holds seven numbers, and
                // the cast fails if the stored value is not a List<double>.
                return (List<double>)this["LowerPeakErrorToleranceCurves"];
            }
        }

        /// <summary>
        /// Gets HigherPeakErrorToleranceCurves.
        /// This is used to set the acceptance value for out of phase
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<ArrayOfDouble xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><double>0.20</double><double>0.30</double><double>0.45</double><double>0.42</double><double>0.42</double><double>0.42</double><double>0.42</double></ArrayOfDouble>")]
        public List<double> HigherPeakErrorToleranceCurves
        {
            get
            {
                return (List<double>)this["HigherPeakErrorToleranceCurves"];
            }
        }

        /// <summary>
        /// Gets ReAnalyzationLimit.
        /// This is used to check for Mutant probability.
        /// </summary>
        [ApplicationScopedSettingAttribute]
        [DefaultSettingValue("<double>0.03</double>")]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public double ReAnalyzationLimit
        {
            get
            {
                // Unboxes the stored value, so it must be a double.
                return (double)this["ReAnalyzationLimit"];
            }
        }
    }
    #endregion
}
