namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon719
{
    using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon719.Properties;

    /// <summary>
    /// Wrapper for all EGFR Exon 18 Codon 719 Mutations Report Classes which are factory constructed.
    /// </summary>
    public class EGFRCodon719Report : EGFRReport
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of EGFRCodon719Report.
        /// </summary>
        public EGFRCodon719Report()
            : base(new EGFRCodon719AssaySetup(), Resources.Exon18_Codon719)
        {
        }

        #endregion Constructors
    }
}
