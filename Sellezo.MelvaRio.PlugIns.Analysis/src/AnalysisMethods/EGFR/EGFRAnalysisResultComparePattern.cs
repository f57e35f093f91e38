/*
 * Orders EGFR analysis results by the mutation-site result each one returns. The first key is the
 * pattern deviation of the site's frequency result, in ascending order. Ties on that key are
 * broken by mutation frequency, in descending order. Both keys are compared with zero tolerance,
 * so only an exact tie on deviation falls through to frequency. When either result is null the
 * pair counts as equal (0). A null site result makes both sub-comparisons return 0. A null
 * frequency result only disables the deviation key.
 */
using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
	/// <summary>
	/// Compare class for  <see cref="IEGFRAnalysisResult"/>. This compare involves the sample pattern
	/// </summary>
	public class EGFRAnalysisResultComparePattern : IComparer<IEGFRAnalysisResult>
	{

		#region IComparer<IEGFRAnalysisResult> Members
        /// <summary>
        /// <see cref="IComparer&lt;IEGFRAnalysisResult&gt;.Compare(IEGFRAnalysisResult, IEGFRAnalysisResult)"/>
        /// </summary>
		public int Compare(IEGFRAnalysisResult result1, IEGFRAnalysisResult result2)
		{
			if (result1 != null && result2 != null)
			{
				MutationSiteAnalysisResult sa1 = result1.GetMutationSiteResult();
				MutationSiteAnalysisResult sa2 = result2.GetMutationSiteResult();

                int r;
                // Both keys are computed before either is checked. The frequency result r1 only
                // matters when r is 0.
                r = ComparePatternDeviation(sa1, sa2, 0.0D);

                int r1;
                r1 = CompareFrequencies(sa1, sa2, 0);

                if (r != 0)
                    return r;
                if (r1 != 0)
                    return r1;

			}

			return 0;
		}
        #endregion

		#region protected methods
		/// <summary>
		/// Returns 1 when the first deviation exceeds the second scaled by (1 + tolerance), and -1
		/// when it falls below the second scaled by (1 - tolerance). Otherwise it returns 0, so the
		/// lower deviation sorts first. Example: with tolerance 0.1 and a second value of 2.0, 2.15
		/// gives 0 and 2.3 gives 1.
		/// </summary>
		private static int ComparePatternDeviation(IAQAnalysisResult mutSite1, IAQAnalysisResult mutSite2, double tolerance)
		{
			if (mutSite1 != null && mutSite2 != null && mutSite1.FrequencyResult != null && mutSite2.FrequencyResult != null)
			{
				Double mutSite1PatDev = mutSite1.FrequencyResult.PatternDeviation;
				Double mutSite2PatDev = mutSite2.FrequencyResult.PatternDeviation;

                if (mutSite1PatDev > mutSite2PatDev * (1.0 + tolerance))
				{
					return 1;
				}
				else if (mutSite1PatDev < mutSite2PatDev * (1.0 - tolerance))
				{
					return -1;
				}
			}
			return 0;
		}

        /// <summary>
        /// Uses the same banded test as the deviation comparison, but on decimal frequencies and
        /// with the signs reversed, so the higher frequency sorts first. Example: 0.4 against 0.2
        /// with tolerance 0 returns -1.
        /// </summary>
        private static int CompareFrequencies(MutationSiteAnalysisResult mutSite1, 
            MutationSiteAnalysisResult mutSite2, decimal tolerance)
        {
            if (mutSite1 != null && mutSite2 != null)
            {
                decimal mutSite1Freq = mutSite1.GetMutationFrequency();
                decimal mutSite2Freq = mutSite2.GetMutationFrequency();

                if (mutSite1Freq > mutSite2Freq * (1.0M + tolerance))
                {
                    return -1;
                }
                else if (mutSite1Freq < mutSite2Freq * (1.0M - tolerance))
                {
                    return 1;
                }
            }
            return 0;
        }

		#endregion
	}
}
