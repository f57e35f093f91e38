/*
 * Merges configuration entries over default dictionaries for three kinds of settings: LOD limits,
 * S2A strings and reference-peak flag arrays. Each method follows the same rule. When both inputs
 * are non-null, the result is built only from the configuration entries, so default keys missing
 * from configuration are dropped. Otherwise the defaults argument is returned as passed, which is
 * null if it was null. Configuration keys and values are read through ToString.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.QualityClassification;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.PlugIns.Analysis.EGFR
{
    public class DefaultDictionaryHandler
    {
        /// <summary>
        /// Merges given LOD-dictionaries
        /// </summary>
        /// <param name="defaultLOD">LOD-dictionary containing default values</param>
        /// <param name="configLodValues">LOD-dictionary containing configuration values</param>
        /// <returns>Merged LOD-dictionary</returns>
        public static Dictionary<string, LOD> GetLodValues(Dictionary<string, LOD> defaultLOD, IDictionary configLodValues)
        {
           // A null configuration or a null default dictionary skips the merge, and the defaults
           // object is returned as it was given.
           if (configLodValues != null && defaultLOD != null)
           {
               Dictionary<string,LOD> lodvalues = new Dictionary<string,LOD>();

               foreach (DictionaryEntry value in configLodValues)
               {
                   string key = value.Key.ToString();
                   // Parsing with the invariant culture means "0.05" always reads as five
                   // hundredths, whatever the machine locale. A non-numeric value makes
                   // decimal.Parse throw and aborts the whole merge.
                   decimal limitValue = decimal.Parse(value.Value.ToString(), CultureInfo.InvariantCulture);

                   // A key known to the defaults keeps only its Description; the limit always
                   // comes from configuration.
                   if (defaultLOD.ContainsKey(key))
                   {
                       lodvalues.Add(key, new LOD(limitValue, defaultLOD[key].Description));                       
                   }
                   else
                   {
                       // A key absent from the defaults gets an LOD built from the limit alone.
                       lodvalues.Add(key, new LOD(limitValue));
                   }

               }
               return lodvalues;
           }           
           return defaultLOD;
        }

        /// <summary>
        /// Merges given dictionaries with S2A-values
        /// </summary>
        /// <param name="defaultS2As">S2A-dictionaries containing default values</param>
        /// <param name="configS2AValues">S2A-dictionaries containing configuration values</param>
        /// <returns>Merged S2A-dictionaries</returns>
        public static Dictionary<string, string> GetS2AValues(Dictionary<string, string> defaultS2As, IDictionary configS2AValues)
        {            
            if (configS2AValues != null && defaultS2As != null)
            {
                Dictionary<string, string> s2aValues = new Dictionary<string, string>();

                foreach (DictionaryEntry value in configS2AValues)
                {
                    string key = value.Key.ToString();
                    string limitvalue = value.Value.ToString();

                    // Add throws if two configuration keys give the same ToString text.
                    s2aValues.Add(key, limitvalue);

                }
                return s2aValues;
            }
            
            return defaultS2As;
        }

        /// <summary>
        /// Merges given dictionaries with Reference Peak values
        /// </summary>
        /// <param name="defaultRefPeaks">RefPeaks-dictionaries containing default values</param>
        /// <param name="configReferencePeakValues">RefPeaks-dictionaries containing configuration values</param>
        /// <returns>Merged RefPeaks-dictionaries</returns>
        public static Dictionary<string, bool[]> GetReferencePeakValues(Dictionary<string, bool[]> defaultRefPeaks, IDictionary configReferencePeakValues)
        {           
            if (configReferencePeakValues != null && defaultRefPeaks != null)
            {
                Dictionary<string, bool[]> refPeakValues = new Dictionary<string, bool[]>();

                foreach (DictionaryEntry value in configReferencePeakValues)
                {
                    string key = value.Key.ToString();
                    string limitvalue = value.Value.ToString();
                    // The ToBooleans extension turns the configured text into the flag array
                    // stored for this key.
                    bool[] refpeak = limitvalue.ToBooleans();

                    refPeakValues.Add(key, refpeak);
                }
                return refPeakValues;
            }
            
            return defaultRefPeaks;

        }
    }
}
