/*
 * Exposes the codon 790 assay's settings to the EGFR report code through the
 * IEGFRAssaySetupProvider interface. Most properties forward to the shared
 * EGFRCodon790AssaySetupParameters.Value instance, so their values come from the application
 * configuration or from that class's built-in defaults. The dictionary properties there build a
 * new dictionary on every read. The class keeps no state of its own, so any number of instances
 * see the same settings.
 */
using System.Collections.Generic;
using System.Linq;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.Utils;

namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon790
{
    public class EGFRCodon790AssaySetup : IEGFRAssaySetupProvider
    {
        public ResultSortProperty ResultSortProperty
        {
            // Fixed in code rather than read from configuration, so results for this assay are
            // always ordered by sample ID.
            get { return ResultSortProperty.SampleID; }
        }

        public string ProductName
        {
            get { return EGFRCodon790AssaySetupParameters.Value.ProductName; }
        }

        public string CatalogNumber
        {
            get { return EGFRCodon790AssaySetupParameters.Value.CatalogNumber; }
        }

        public string Name
        {
            get { return EGFRCodon790AssaySetupParameters.Value.Name; }
        }

        public string Description
        {
            get { return EGFRCodon790AssaySetupParameters.Value.Description; }
        }

        public string WildType
        {
            get { return EGFRCodon790AssaySetupParameters.Value.WildType; }
        }

        public Dictionary<string, LOD> LimitOfDetection
        {
            get { return EGFRCodon790AssaySetupParameters.Value.LOD; }
        }

        public string DispensationOrder
        {
            get { return EGFRCodon790AssaySetupParameters.Value.DispensationOrder; }
        }

        public Dictionary<string, bool[]> NormalizationPeaks
        {
            get { return null; }
        }

        public Dictionary<string, bool[]> QualityPeaks
        {
            get { return null; }
        }

        public Dictionary<string, string> MutationsAndSequencesToAnalyze
        {
            get { return EGFRCodon790AssaySetupParameters.Value.MutationsAndSequencesToAnalyze; }
        }

        public double[] NonspecificSignalSubtraction
        {
            get
            {
                // A new array is built on each read, so a caller that changes the returned
                // coefficients does not alter the list held by the settings object; with the
                // default list the array has eleven entries, all 0.0 except 0.03 in the eighth.
                var list = EGFRCodon790AssaySetupParameters.Value.NonspecificSignalSubtraction;
                var coefficients = new double[list.Count];
                list.CopyTo(coefficients);
                return coefficients;
            }
        }

        /// <summary>  
        /// Stores the Amino Acid Substitutions.
        /// </summary>
        /// <remarks>  
        /// Retrieved from the application configuration file.  
        /// </remarks>
        public Dictionary<string, string> AminoAcidSubstitutions
        {
            get { return EGFRCodon790AssaySetupParameters.Value.AminoAcidSubstitutions; }        
        }

        /// <summary>  
        /// Stores the Codon Changes.
        /// </summary>
        /// <remarks>  
        /// Retrieved from the application configuration file.  
        /// </remarks>
        public Dictionary<string, string> CodonChanges
        {
            get { return EGFRCodon790AssaySetupParameters.Value.CodonChanges; }
        }

        public int MutationSiteIdx
        {
            // Read from configuration with a default of 0, while ControlSiteIdx defaults to 1, so
            // by default the two sites use different indices.
            get { return EGFRCodon790AssaySetupParameters.Value.MutationSiteIdx; }
        }
        
        public int ControlSiteIdx
        {
            get { return EGFRCodon790AssaySetupParameters.Value.ControlSiteIdx; }
        }

        /// <summary>
        /// Gets the maximum signal a specimen may produce in the WT control site and still be
        ///  reported as a mutant.
        /// </summary>
        public decimal ControlSiteLimit
        {
            // The setting is stored as a double and returned here as a decimal, e.g. the default
            // 0.05 becomes 0.05m.
            get {return (decimal) EGFRCodon790AssaySetupParameters.Value.ControlSiteLimit;}
        }
    }
}
