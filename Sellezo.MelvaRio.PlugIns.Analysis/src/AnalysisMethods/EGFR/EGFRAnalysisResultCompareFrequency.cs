using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
    /// <summary>
    /// Compares the Frequency of two AnalysisResults
    /// </summary>
    public class EGFRAnalysisResultCompareFrequency : IComparer<IEGFRAnalysisResult>
    {
        #region IComparer<IEGFRAnalysisResult> Members
        /// <summary>
        /// Compares the results by checking the Mutation Site Analysis Results for the
        /// difference in the calculated Patterns.
        /// Secondary compare is the difference in Mutaiton Frequency between the two
        /// </summary>
        /// <param name="result1"></param>
        /// <param name="result2"></param>
        /// <returns></returns>
        public int Compare(IEGFRAnalysisResult result1, IEGFRAnalysisResult result2)
        {
            // When either result is null the pair counts as equal, so nulls are never ordered
            // before or after other results.
            if (result1 != null && result2 != null)
            {
                MutationSiteAnalysisResult mutSite1 = result1.GetMutationSiteResult();
                MutationSiteAnalysisResult mutSite2 = result2.GetMutationSiteResult();

                // Both differences are computed up front, but frequency decides first and pattern
                // deviation only breaks ties, which is the reverse of the summary above.
                int patternDiff = ComparePatternDeviation(mutSite1, mutSite2, 0);
                int frequencyDiff = CompareFrequencies(mutSite1, mutSite2, 0m);

                // A higher mutation frequency returns -1, so an ascending sort puts the most
                // frequent mutation first.
                if (frequencyDiff != 0)
                {
                    return frequencyDiff;
                }

                if (patternDiff != 0)
                {
                    return patternDiff;
                }
            }

            return 0;
        }

        #endregion

        #region Helper functions
        /// <summary>
        /// Compares the Mutation Site's Patterns
        /// </summary>
        /// <param name="mutSite1"></param>
        /// <param name="mutSite2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        private static int ComparePatternDeviation(IAQAnalysisResult mutSite1, IAQAnalysisResult mutSite2, double tolerance)
        {
            // A missing mutation site or frequency result counts as equal, so that pair falls
            // through to 0.
            if (mutSite1 != null && mutSite2 != null && mutSite1.FrequencyResult != null && mutSite2.FrequencyResult != null)
            {
                double pattern1 = mutSite1.FrequencyResult.PatternDeviation;
                double pattern2 = mutSite2.FrequencyResult.PatternDeviation;

                // The tolerance is relative to pattern2; with tolerance 0.1 and pattern2 = 2.0,
                // pattern1 must exceed 2.2 to return 1. With 0, as passed here, this is a plain
                // comparison.
                if (pattern1 > pattern2 * (1 + tolerance))
                {
                    // Unlike frequency, a larger deviation sorts later, so the least deviating
                    // result comes first.
                    return 1;
                }

                if (pattern1 < pattern2 * (1 - tolerance))
                {
                    return -1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Compares the two Mutation Site's Frequencies
        /// </summary>
        /// <param name="mutSite1"></param>
        /// <param name="mutSite2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        private static int CompareFrequencies(MutationSiteAnalysisResult mutSite1, 
            MutationSiteAnalysisResult mutSite2, decimal tolerance)
        {
            if (mutSite1 != null && mutSite2 != null)
            {
                decimal freq1 = mutSite1.GetMutationFrequency();
                decimal freq2 = mutSite2.GetMutationFrequency();

                // Decimal keeps the relative tolerance exact; with tolerance 0.1 and freq2 = 10,
                // freq1 must exceed 11 to sort first.
                if (freq1 > freq2 * (1 + tolerance))
                {
                    return -1;
                }

                if (freq1 < freq2 * (1 - tolerance))
                {
                    return 1;
                }
            }

            return 0;
        }

        #endregion
    }
}
