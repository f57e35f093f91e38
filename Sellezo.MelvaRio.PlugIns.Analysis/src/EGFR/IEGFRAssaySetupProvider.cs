namespace Sellezo.MelvaRio.PlugIns.Analysis.EGFR
{
    using System.Collections.Generic;
    using Sellezo.MelvaRio.PlugIns.Analysis.Utils;

    /// <summary>
    /// Interface for information about EGFR analysis specific setup.
    /// </summary>
    public interface IEGFRAssaySetupProvider
    {
        /// <summary>
        /// Gets strategy for sort of results.
        /// </summary>
        ResultSortProperty ResultSortProperty { get; }

        /// <summary>
        /// Gets product name.
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Gets catalog number.
        /// </summary>
        string CatalogNumber { get; }

        /// <summary>
        /// Gets assay setup name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets description of assay setup.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets wild type.
        /// </summary>
        string WildType { get; }

        /// <summary>
        /// Gets limit of detection values for individual mutations.
        /// </summary>
        Dictionary<string, LOD> LimitOfDetection { get; }

        /// <summary>
        /// Gets control site limit.
        /// </summary>
        decimal ControlSiteLimit { get; }

        /// <summary>
        /// Gets dispensation order.
        /// </summary>
        string DispensationOrder { get; }

        /// <summary>
        /// Gets normalization peaks.
        /// </summary>
        Dictionary<string, bool[]> NormalizationPeaks { get; }

        /// <summary>
        /// Gets quality peaks.
        /// </summary>
        Dictionary<string, bool[]> QualityPeaks { get; }

        /// <summary>
        /// Gets mutations and sequences to analyze.
        /// </summary>
        Dictionary<string, string> MutationsAndSequencesToAnalyze { get; }

        /// <summary>
        /// Gets amino acid substitutions.
        /// </summary>
        Dictionary<string, string> AminoAcidSubstitutions { get; }

        /// <summary>
        /// Gets codon changes.
        /// </summary>
        Dictionary<string, string> CodonChanges { get; }

        /// <summary>
        /// Gets index of mutation site of interest.
        /// </summary>
        int MutationSiteIdx { get; }

        /// <summary>
        /// Gets index of control site.
        /// </summary>
        int ControlSiteIdx { get; }

        /// <summary>
        /// Signal subtraction for some mutations in S785 and S768I assays.
        /// </summary>
        double[] NonspecificSignalSubtraction { get; }
    }
}
