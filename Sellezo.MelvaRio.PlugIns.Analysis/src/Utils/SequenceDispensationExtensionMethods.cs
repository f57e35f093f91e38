using System;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.PlugIns.Analysis.Utils
{
    /// <summary>
    /// Extension methods for <see cref="SequenceDispensation"/>.
    /// </summary>
    public static class SequenceDispensationExtensionMethods
    {
        /// <summary>
        /// Checks whether the dispensation is unique for one theoretical alternative.
        /// </summary>
        /// <param name="seqDisp">An instance of the class <see cref="SequenceDispensation"/>.</param>
        /// <returns>
        /// <list type="bullet">
        /// <item>Index >=0, index in collection TheoreticalAlternatives</item>
        /// <item>-1 = Failed, no theoretical alternatives or not exactly one theoretical alternative with a peak at this position.</item>
        /// </list>
        /// </returns>
        public static Int32 IsUniqueForTheoreticalAlternative(this SequenceDispensation seqDisp)
        {
            // Returns an index only when exactly one alternative has a positive peak here. Zero
            // matches or two or more both give -1; for example, peaks of [0, 1, 0] give 1, and [1,
            // 1, 0] give -1.
            Int32 index = -1;

            if (seqDisp.Region.TheoreticalAlternatives == null)
                return index;

            int counter = 0;
            int alternative = -1;

            for (int i = 0; i < seqDisp.Region.TheoreticalAlternatives.Length; i++)
            {
                TheoreticalAlternative ta = seqDisp.Region.TheoreticalAlternatives[i];
                if (ta[seqDisp.Position] > 0)                
                {
                    counter++;
                    alternative = i;
                }
            }

            if (counter == 1)
            {
                index = alternative;
            }

            return index;
        }
    }
}
