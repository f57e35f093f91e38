/*
 * Supplies the Codon 719 assay configuration to the EGFR analysis through IEGFRAssaySetupProvider.
 * Most properties pass straight through to the EGFRCodon719AssaySetupParameters singleton, which
 * is created on the first read and shared by later reads. The dictionary properties come back as
 * new dictionaries on each read, built from defaults overlaid by any matching configuration
 * section. Only the sort order and the two peak maps are fixed in this class instead of read from
 * settings.
 */
namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon719
{
    using System;
    using System.Collections.Generic;
    using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
    using Sellezo.MelvaRio.PlugIns.Analysis.Utils;

    public class EGFRCodon719AssaySetup : IEGFRAssaySetupProvider
    {
        #region Properties

        public ResultSortProperty ResultSortProperty
        {
            get { return ResultSortProperty.IntendedSample; }
        }

        public Dictionary<string, bool[]> NormalizationPeaks
        {
            // Always null; no peak table is read from settings for this assay.
            get { return null; }
        }

        public Dictionary<string, bool[]> QualityPeaks
        {
            get { return null; }
        }

        public string DispensationOrder
        {
            get { return EGFRCodon719AssaySetupParameters.Value.DispensationOrder; }
        }
        
        public string ProductName
        {
            get { return EGFRCodon719AssaySetupParameters.Value.ProductName; }
        }

        public string CatalogNumber
        {
            get { return EGFRCodon719AssaySetupParameters.Value.CatalogNumber; }
        }

        public string Name
        {
            get { return EGFRCodon719AssaySetupParameters.Value.Name; }
        }

        public string Description
        {
            get { return EGFRCodon719AssaySetupParameters.Value.Description; }
        }

        public string WildType
        {
            get { return EGFRCodon719AssaySetupParameters.Value.WildType; }
        }

        public Dictionary<string, string> MutationsAndSequencesToAnalyze
        {
            get { return EGFRCodon719AssaySetupParameters.Value.MutationsAndSequencesToAnalyze; }
        }

        public Dictionary<string, LOD> LimitOfDetection
        {
            get { return EGFRCodon719AssaySetupParameters.Value.LOD; }
        }

        public Dictionary<string, string> AminoAcidSubstitutions
        {
            get { return EGFRCodon719AssaySetupParameters.Value.AminoAcidSubstitutions; }
        }

        public Dictionary<string, string> CodonChanges
        {
            get { return EGFRCodon719AssaySetupParameters.Value.CodonChanges; }
        }

        public int MutationSiteIdx
        {
            get { return EGFRCodon719AssaySetupParameters.Value.MutationSiteIdx; }
        }

        public int ControlSiteIdx
        {
            get { return EGFRCodon719AssaySetupParameters.Value.ControlSiteIdx; }
        }

        // this is the minimum significant wild type peak for the given assay
        public decimal ControlSiteLimit
        {
            // Stored as a double in settings (default 0.05) and cast to decimal, so the default
            // arrives as 0.05M.
            get { return (decimal)EGFRCodon719AssaySetupParameters.Value.ControlSiteLimit; }
        }

        public double[] NonspecificSignalSubtraction
        {
            get
            {
                List<double> myList = EGFRCodon719AssaySetupParameters.Value.NonspecificSignalSubtraction;
                // Copies the settings list into a fresh array on every read, so a caller changing
                // the array doesn't change the list the shared singleton holds; the default list
                // has twelve values.
                double[] myArray = new double[myList.Count];
                myList.CopyTo(myArray);
                return myArray;
            }
        }

        #endregion Properties
    }
}
