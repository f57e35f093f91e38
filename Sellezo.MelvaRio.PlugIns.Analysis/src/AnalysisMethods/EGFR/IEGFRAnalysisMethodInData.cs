namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
    using System.Diagnostics.CodeAnalysis;
    using Sellezo.MelvaRio.Analysis;
    using Sellezo.MelvaRio.Analysis.AnalysisMethods;
    using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;

    /// <summary>
    /// Interface for epidermal growth factor receptor analysis method in data.
    /// </summary>
    public interface IEGFRAnalysisMethodInData : IAnalysisMethodInData, IRunDataProvider
    {
        /// <summary>
        /// Gets assay setup for EGFR analysis.
        /// </summary>
        IEGFRAssaySetupProvider AssaySetup { [SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes", Justification = "Analyzer Plug-In specific namespace for EGFR analysis")] get; }
    }
}
