/*
 * Adapts the shared settings object to IEGFRAssaySetupProvider. Nearly every property reads
 * EGFRExon19AssaySetupParameters.Value on each get, so the first access creates that instance and
 * later reads reuse it. Table properties pass on the new dictionaries the parameter class builds
 * on each read, while the two peak tables return null. Sorting is fixed to mutation code, and the
 * control limit and signal subtraction values are handed out as a decimal and as a copied array.
 */
using System;
using System.Collections.Generic;

using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.Utils;	

namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Exon19
{
    public class EGFRExon19AssaySetup : IEGFRAssaySetupProvider
    {
        #region IEGFRAssaySetupProvider Members

        public ResultSortProperty ResultSortProperty
        {
            get { return ResultSortProperty.MutationCode; }
        }

        public string ProductName
        {
            get { return EGFRExon19AssaySetupParameters.Value.ProductName; }
        }

        public string CatalogNumber
        {
            get { return EGFRExon19AssaySetupParameters.Value.CatalogNumber; }
        }

        public string Name
        {
            get { return EGFRExon19AssaySetupParameters.Value.Name; }
        }

        public string Description
        {
            get { return EGFRExon19AssaySetupParameters.Value.Description; }
        }
        
        public string WildType
        {
            get { return EGFRExon19AssaySetupParameters.Value.WildType; }
        }

        public System.Collections.Generic.Dictionary<string, LOD> LimitOfDetection
        {
            get { return EGFRExon19AssaySetupParameters.Value.LOD; }
        }

        public string DispensationOrder
        {
            get { return EGFRExon19AssaySetupParameters.Value.DispensationOrder; }
        }

        public Dictionary<string, bool[]> NormalizationPeaks
        {
            // Returns null on every read, as QualityPeaks below also does, so callers receive no
            // peak table from this provider.
            get { return null; }
        }

        public Dictionary<string, bool[]> QualityPeaks
        {
            get { return null; }
        }

        public Dictionary<string, string> MutationsAndSequencesToAnalyze
        {
            get { return EGFRExon19AssaySetupParameters.Value.MutationsAndSequencesToAnalyze; }
        }

        public Dictionary<string, string> AminoAcidSubstitutions
        {
            get { return EGFRExon19AssaySetupParameters.Value.AminoAcidSubstitutions; }
        }

        public Dictionary<string, string> CodonChanges
        {
            get { return EGFRExon19AssaySetupParameters.Value.CodonChanges; }
        }

        public int MutationSiteIdx
        {
            get { return EGFRExon19AssaySetupParameters.Value.MutationSiteIdx; }
        }

        public int ControlSiteIdx
        {
            get { return EGFRExon19AssaySetupParameters.Value.ControlSiteIdx; }
        }

        public decimal ControlSiteLimit
        {
            // The stored double is converted explicitly, so the default 0.05 becomes 0.05M; a NaN
            // or out-of-range setting would raise OverflowException at this cast.
            get { return (decimal)EGFRExon19AssaySetupParameters.Value.ControlSiteLimit; }
        }

        public double[] NonspecificSignalSubtraction
        { 
            get 
            { 
                // The settings list is copied into a new array of equal length on each read, so
                // changes a caller makes to the array never reach the shared setting; a null
                // setting would throw at lst.Count.
                List<double> lst = EGFRExon19AssaySetupParameters.Value.NonspecificSignalSubtraction;
                double[] arr = new double[lst.Count];
                lst.CopyTo(arr);
                return arr;
            } 
        }
        #endregion
    }
}
