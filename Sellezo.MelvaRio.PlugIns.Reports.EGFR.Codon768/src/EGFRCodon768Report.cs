using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;

namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon768
{
	using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon768.Properties;
	using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;

	/// <summary>
	/// Connects this codon's setup and resource text to the shared EGFR report logic.
	/// </summary>
	public class EGFRCodon768Report : EGFRReport
	{
		public EGFRCodon768Report()
			: base((IEGFRAssaySetupProvider)new EGFRCodon768AssaySetup(),
			Resources.Exon20_Codon768)
		{
		}
	}
}
