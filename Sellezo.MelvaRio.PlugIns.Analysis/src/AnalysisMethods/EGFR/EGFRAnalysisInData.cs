/*
 * Input for one EGFR analysis. The measured run data and the sequence to analyze go to the
 * variable-position base class, and the assay setup is kept here. The frequency and quality steps
 * later read that setup.
 */
using Sellezo.MelvaRio.Analysis.AnalysisMethods;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ParseSequence;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{	
	/// <summary>
    /// This class is used as in data to Analysis Method EGFR.
	/// </summary>
	public class EGFRAnalysisInData : VarablePositionAnalysisMethodInData
	{
		public EGFRAnalysisInData(double[] intensities, int[] timeStamps, int[] dispMoments, string dispOrder, IEGFRAssaySetupProvider assay, string sequenceToAnalyze) 
			: base(intensities, timeStamps, dispMoments, dispOrder, sequenceToAnalyze)
		{
			AssaySetup = assay;			
		}

		public IEGFRAssaySetupProvider AssaySetup { get; private set; }
	}	
}
