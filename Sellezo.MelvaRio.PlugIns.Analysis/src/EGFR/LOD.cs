/*
 * Holds a limit-of-detection value with its display text and a flag marking it as the default.
 * PerformAnalysis looks these up by full sequence and re-keys them by allele.
 */
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.PlugIns.Analysis.EGFR
{
    public class LOD
    {
        public LOD(decimal lodValue)
        {
            LodValue = lodValue;
            // Multiplied by 100 and rounded to one decimal place, so 0.0125 gives "1.2 % units"
            // (decimal rounding is to even by default).
            Description = System.Math.Round(lodValue * 100, 1) + " % units";
            IsDefaultLOD = false;
        }

        public LOD(decimal lodValue, string description)
        {
            LodValue = lodValue;
            Description = description;
            IsDefaultLOD = false;
        }

        /// <summary>
        /// Chains to the single-value constructor so Description is derived from the value, then
        /// overrides the false flag that constructor set.
        /// </summary>
        public LOD(decimal lodValue, bool isDefaultLOD)
            : this(lodValue)
        {
            IsDefaultLOD = isDefaultLOD;
        }

        /// <summary>
        /// Keeps the given description and replaces the false flag with the one passed in.
        /// </summary>
        public LOD(decimal lodValue, string description, bool isDefaultLOD)
            : this(lodValue, description)
        {
            IsDefaultLOD = isDefaultLOD;
        }

        public decimal LodValue { get; set; }

        public string Description { get; set; }

        public bool IsDefaultLOD { get; set; }
    }
}
