/*
 * Supplies the EGFR analysis with the setup for the exon 20 codon 768 assay. Most properties read
 * straight through to the shared EGFRCodon768AssaySetupParameters.Value instance, so the values
 * come from application settings or their built-in defaults. Normalization peaks, quality peaks
 * and nonspecific signal subtraction are not configured for this assay and return null, and
 * results are ordered by well index.
 */
namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon768
{
	using System.Collections.Generic;
	using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
	using Sellezo.MelvaRio.PlugIns.Analysis;

	public class EGFRCodon768AssaySetup : IEGFRAssaySetupProvider
	{
		#region IEGFRAssaySetupProvider Members
		public Sellezo.MelvaRio.PlugIns.Analysis.Utils.ResultSortProperty ResultSortProperty
		{
			get 
			{
				return Sellezo.MelvaRio.PlugIns.Analysis.Utils.ResultSortProperty.WellIndex;
			}
		}
		
		public string ProductName
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.ProductName;
			}
		}
		public string CatalogNumber
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.CatalogNumber;
			}
		}
		public string Name
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.Name;
			}
		}
		public string Description
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.Description;
			}
		}
		public string WildType
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.WildType;
			}
		}
		/// <summary>
		/// The parameters object builds a new dictionary on every read, so each call here returns a
		/// separate copy; changing it does not change what later calls see.
		/// </summary>
		public Dictionary<string, LOD> LimitOfDetection
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.LOD;
			}
		}
		public string DispensationOrder
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.DispensationOrder;
			}
		}
		/// <summary>
		/// Null is returned here rather than an empty dictionary, so code that reads this property
		/// sees null and not an empty set of peaks.
		/// </summary>
		public Dictionary<string, bool[]> NormalizationPeaks
		{
			get
			{
				return null;
			}
		}
		public Dictionary<string, bool[]> QualityPeaks
		{
			get
			{
				return null;
			}
		}

		public Dictionary<string, string> MutationsAndSequencesToAnalyze
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.MutationsAndSequencesToAnalyze;
			}
		}
		public Dictionary<string, string> CodonChanges
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.CodonChanges;
			}
		}
		public Dictionary<string, string> AminoAcidSubstitutions
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.AminoAcidSubstitutions;
			}
		}
		public int MutationSiteIdx
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.MutationSiteIdx;
			}
		}
		public int ControlSiteIdx
		{
			get
			{
				return EGFRCodon768AssaySetupParameters.Value.ControlSiteIdx;
			}
		}
		/// <summary>
		/// The setting is stored as a double, and the cast converts it to the decimal the interface
		/// expects; the default 0.05 becomes 0.05M.
		/// </summary>
		public decimal ControlSiteLimit
		{
			get
			{
				return (decimal)EGFRCodon768AssaySetupParameters.Value.ControlSiteLimit;
			}
		}
		public double[] NonspecificSignalSubtraction
		{
			get { return null; }
		}
		#endregion
	}
}
