namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    /// <summary>
    /// Mutation detection result.
    /// </summary>
    public enum MutationSiteResultFlag
    {
        /// <summary>
        /// No result.
        /// </summary>
        None,

        /// <summary>
        /// Wild type result.
        /// </summary>
        WildType,

        /// <summary>
        /// Mutant result.
        /// </summary>
        Mutant,

        /// <summary>
        /// Potential mutation result.
        /// </summary>
        PotentialMutation,

        /// <summary>
        /// Mutation result, the name the report uses for <see cref="Mutant"/>.
        /// </summary>
        Mutation = Mutant
    }
}
