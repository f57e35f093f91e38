namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
    using System.Diagnostics.CodeAnalysis;
    using Sellezo.MelvaRio.Analysis.AnalysisMethods;
    using Sellezo.MelvaRio.Analysis.AnalysisMethods.AQAnalysis;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
    using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;
    using System.Collections.Generic;

    /// <summary>
    /// Interface for EGFR analysis method result.
    /// </summary>
    public interface IEGFRAnalysisMethodResult : IAQAnalysisMethodResult, IPyrogramCharacterisationMethodResult
    {
        /// <summary>
        /// Get result of mutation detection site.
        /// </summary>
        /// <param name="idx">Current index.</param>
        /// <returns>Mutation detection site result.</returns>
        MutationSiteAnalysisResult GetMutationSiteResult(int idx);

        /// <summary>
        /// Get result of control site.
        /// </summary>
        /// <param name="idx">Current index.</param>
        /// <returns>Control site result.</returns>
        AQAnalysisResult GetControlSiteResult(int idx);

        /// <summary>
        /// Get the ideal theoretical combination for a specific index.
        /// </summary>
        /// <param name="idx">Current index.</param>
        /// <returns>Ideal theoretical combination.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float", Justification = "As the GCD is a abstract layer not knowing of the actual analysis it is not possible to construct type names as Coeff and such")]
        float[] GetIdealTheoreticalCombination(int idx);

        /// <summary>
        /// Get result of analysis for a specific index.
        /// </summary>
        /// <param name="idx">Current index.</param>
        /// <returns>Analysis result.</returns>
        IEGFRAnalysisResult GetAnalysisResult(int idx);

        /// <summary>
        /// Gets specific results that are created when running the analysis, order by quality.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes", Justification = "Analyzer Plug-In specific namespace for EGFR analysis")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "As the GCD is a abstract layer not knowing of the actual analysis it is not possible to construct type names as Coeff and such")]
        List<IEGFRAnalysisResult> AnalysisResults { get; }
    }
}
