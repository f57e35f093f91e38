/*
 * Builds the exon 19 report by handing the base EGFRReport an EGFRExon19AssaySetup and the
 * Exon19_Deletions resource.
 */
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Exon19.Properties;

namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Exon19
{
    public class EGFRExon19Report : EGFRReport
    {
        public EGFRExon19Report()
            : base( new EGFRExon19AssaySetup(), Resources.Exon19_Deletions )
        {
        }
    }
}
