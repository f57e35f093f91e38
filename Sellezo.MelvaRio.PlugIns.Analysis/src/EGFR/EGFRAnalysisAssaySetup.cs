using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis;
using Sellezo.MelvaRio.Analysis.AnalysisMethods;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PyrogramCharacterisation;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.SignalSiteCalculation;
using Sellezo.MelvaRio.PlugIns.Analysis.Utils;

namespace Sellezo.MelvaRio.PlugIns.Analysis.EGFR
{
	/// <summary>
	/// This class is a container for assay setup dependant paramters. After a change in the assay setup is done, a new container will be created
	/// and recalculations will be done using the new paramteters.
	/// </summary>
	public class EGFRAnalysisAssaySetup: IEGFRAssaySetupProvider
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="assaySetup"></param>
		public EGFRAnalysisAssaySetup(IEGFRAssaySetupProvider assaySetup)
		{
			// Values are copied at construction. The dictionaries and arrays stay shared with the
			// source setup, so changing their contents affects both.
			ResultSortProperty = assaySetup.ResultSortProperty;
			ProductName = assaySetup.ProductName;
			CatalogNumber = assaySetup.CatalogNumber;
			Name = assaySetup.Name;
			Description = assaySetup.Description;
			WildType = assaySetup.WildType;
			LimitOfDetection = assaySetup.LimitOfDetection;
			DispensationOrder = assaySetup.DispensationOrder;
			MutationsAndSequencesToAnalyze = assaySetup.MutationsAndSequencesToAnalyze;
			AminoAcidSubstitutions = assaySetup.AminoAcidSubstitutions;
			CodonChanges = assaySetup.CodonChanges;
			NormalizationPeaks = assaySetup.NormalizationPeaks;
			QualityPeaks = assaySetup.QualityPeaks;
			MutationSiteIdx = assaySetup.MutationSiteIdx;
			ControlSiteIdx = assaySetup.ControlSiteIdx;
			ControlSiteLimit = assaySetup.ControlSiteLimit;
			NonspecificSignalSubtraction = assaySetup.NonspecificSignalSubtraction;
		}

		/// <summary>
		/// The result sort property for this assay setup
		/// </summary>
		public ResultSortProperty ResultSortProperty { get; set; }

		/// <summary>
		/// The product name
		/// </summary>
		public string ProductName { get; set; }

		/// <summary>
		/// Catalogue number
		/// </summary>
		public string CatalogNumber { get; set; }

		/// <summary>
		/// The name of the analysis method
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The description of the analysis method.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The theoretical wildtype sequence
		/// </summary>
		public string WildType { get; set; }

		/// <summary>
		/// The limits of detection
		/// </summary>
		public Dictionary<string, LOD> LimitOfDetection { get; set; }

		/// <summary>
		/// The dispensation order
		/// </summary>
		public string DispensationOrder { get; set; }

		/// <summary>
		/// Array mapping the wild type sequence to 1:s for "real peaks", i.e. base incorporations. 0 for non-real peaks, e.g. pre/post stretches, overlap positions.
		/// </summary>
		public Dictionary<string, bool[]> NormalizationPeaks { get; set; }

		/// <summary>
		/// The quality peaks
		/// </summary>
		public Dictionary<string, bool[]> QualityPeaks { get; set; }

		/// <summary>
		/// The mutations and sequences to analyze
		/// </summary>
		public Dictionary<string, string> MutationsAndSequencesToAnalyze { get; set; }

		/// <summary>
		/// Amino acid substitutions for each target.
		/// </summary>
		public Dictionary<string, string> AminoAcidSubstitutions { get; set; }

		/// <summary>
		/// Codon changes for each target based on wildtype sequence.
		/// </summary>
		public Dictionary<string, string> CodonChanges { get; set; }

        /// <summary>
        /// The index of the mutation site in MutationsAndSequencesToAnalyze
        /// </summary>
        public int MutationSiteIdx { get; set; }

        /// <summary>
        /// The index of the control site in MutationsAndSequencesToAnalyze
        /// </summary>
		public int ControlSiteIdx { get; set; }

		/// <summary>
		/// The control site limit
		/// </summary>
		public decimal ControlSiteLimit { get; set; }

		/// <summary>
		/// background signals array mapping to all expected peaks
		/// </summary>
		public double[] NonspecificSignalSubtraction { get; set; }
	}
}
