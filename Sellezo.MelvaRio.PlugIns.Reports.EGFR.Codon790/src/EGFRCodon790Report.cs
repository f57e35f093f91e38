/*
 * Builds the codon 790 report by passing the base EGFR report this assay's setup and the
 * Exon20_Codon790 resource.
 */
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon790.Properties;

namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon790
{
	public class EGFRCodon790Report : EGFRReport
	{
		public EGFRCodon790Report()
			: base(new EGFRCodon790AssaySetup(), Resources.Exon20_Codon790) {}
	}
}
