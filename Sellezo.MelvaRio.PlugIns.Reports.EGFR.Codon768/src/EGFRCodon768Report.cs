/*
 * Creates the codon 768 report by passing this assay's setup and its Exon20_Codon768 resource to
 * the EGFRReport base.
 */
namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon768
{
	using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon768.Properties;

	public class EGFRCodon768Report : EGFRReport
	{
		public EGFRCodon768Report()
			: base(new EGFRCodon768AssaySetup(),
			Resources.Exon20_Codon768)
		{
		}
	}
}
