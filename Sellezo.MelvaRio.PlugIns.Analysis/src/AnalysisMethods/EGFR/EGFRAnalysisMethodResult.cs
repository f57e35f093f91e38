/*
 * Wraps an AQ method result with a list of per-target EGFR results. Each accessor indexes into
 * that list and either returns the entry or one of its parts. It returns null when the list is
 * null or idx is not below its count.
 */
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.AnalysisMethods.AQAnalysis;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
	public class EGFRAnalysisMethodResult: AQAnalysisMethodResult, IEGFRAnalysisMethodResult
	{
		/// <summary>
		/// The list is null after construction because the constructor sets nothing, so callers
		/// must assign it before the Get methods return anything.
		/// </summary>
		public List<IEGFRAnalysisResult> AnalysisResults { get; set; }

		public EGFRAnalysisMethodResult()
		{
		}

		/// <summary>
		/// The method asks the indexed entry for its own mutation site result. For example, with
		/// two results, idx 2 fails the count check and yields null instead of throwing.
		/// </summary>
		public MutationSiteAnalysisResult GetMutationSiteResult(int idx)
		{
			if (AnalysisResults != null && AnalysisResults.Count > idx)
			{
				return AnalysisResults[idx].GetMutationSiteResult();
			}
			return null;
		}
		
		public AQAnalysisResult GetControlSiteResult(int idx)
		{
			if (AnalysisResults != null && AnalysisResults.Count > idx)
			{
				return AnalysisResults[idx].GetControlSiteResult();
			}
			return null;
		}

		public float[] GetIdealTheoreticalCombination(int idx)
		{
			if (AnalysisResults != null && AnalysisResults.Count > idx)
			{
				return AnalysisResults[idx].GetIdealTheoreticalCombination();
			}
			return null;
		}

		public IEGFRAnalysisResult GetAnalysisResult(int idx)
		{
			if (AnalysisResults != null && AnalysisResults.Count > idx)
			{
				return AnalysisResults[idx];
			}
			return null;
		}
	}
}
