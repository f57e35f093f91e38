namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
    using System.Diagnostics.CodeAnalysis;
    using Sellezo.MelvaRio.Analysis.AnalysisMethods;
    using Sellezo.MelvaRio.Analysis.AnalysisMethods.AQAnalysis;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
    using Sellezo.MelvaRio.Analysis.Structures;
    using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;

    /// <summary>
    /// Interface epidermal growth factor receptor analysis result.
    /// </summary>
    public interface IEGFRAnalysisResult : IAQAnalysisMethodResult, IPyrogramCharacterisationMethodResult
    {
        /// <summary>
        /// Get result of mutation detection site.
        /// </summary>
        /// <returns>Mutation detection site result.</returns>
        MutationSiteAnalysisResult GetMutationSiteResult();

        /// <summary>
        /// Get result of control site.
        /// </summary>
        /// <returns>Control site result.</returns>
        AQAnalysisResult GetControlSiteResult();

        /// <summary>
        /// Get general result of mutation site.
        /// </summary>
        /// <returns>Polymorphism analysis result.</returns>
        PolymorphismAnalysisResult GetGeneralResultOfMutationSite();

        /// <summary>
        /// Get the ideal theoretical combination.
        /// </summary>
        /// <returns>Ideal theoretical combination.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float", Justification = "As the GCD is a abstract layer not knowing of the actual analysis it is not possible to construct type names as Coeff and such")]
        float[] GetIdealTheoreticalCombination();

        /// <summary>
        /// Get sequence that was analyzed.
        /// </summary>
        /// <returns>Sequence that was analyzed</returns>
        string GetSequenceToAnalyze();

        /// <summary>
        /// Get dispensation order.
        /// </summary>
        /// <returns>Dispensation order</returns>
        string GetDispensationOrder();

        /// <summary>
        /// Gets or sets the name of the mutant
        /// </summary>
        string MutationName { get; set; }

        /// <summary>
        /// Gets allele sequence
        /// </summary>
        /// <returns>Allele sequence</returns>
        string GetAlleleSequence(string mutation);
    }
}
