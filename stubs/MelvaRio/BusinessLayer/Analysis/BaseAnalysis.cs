// Part of the stand-in of the host program (see stubs/): analysis helpers of the host's business layer.
using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.BusinessLayer.Analysis
{
    /// <summary>
    /// Analysis helpers that the host's screens and reports share.
    /// </summary>
    public static class BaseAnalysis
    {
        /// <summary>
        /// The ideal peak heights (bases incorporated) of a sequence to analyze: one pair per
        /// nucleotide dispensation of the order (E and S left out), holding the least (Value1) and the
        /// greatest (Value2) height over the sequence's allele sequences.
        /// </summary>
        /// <param name="sequence">The sequence to analyze, polymorphisms written as in <see cref="Sequence"/>.</param>
        /// <param name="dispensationOrder">The dispensation order, E and S allowed.</param>
        public static List<ValuePair<float, float>> GetTheoreticalPeakHeights(string sequence, string dispensationOrder)
        {
            string dispensations;
            string dispensationsWithoutES;
            AnalysisUtils.ConvertDispensationOrders(dispensationOrder ?? String.Empty, out dispensations, out dispensationsWithoutES);

            List<ValuePair<float, float>> heights = new List<ValuePair<float, float>>();

            if (!String.IsNullOrEmpty(sequence) && dispensations.Length > 0)
            {
                // The histogram holds one dispensation per nucleotide dispensation of the order.
                foreach (SequenceDispensation dispensation in new TheoreticalHistogram(sequence, dispensations))
                {
                    ValuePair<double, double> range = dispensation.GetMinMaxIdealIntensity();
                    heights.Add(new ValuePair<float, float>((float)range.Value1, (float)range.Value2));
                }
            }

            // Should the histogram stop early, the remaining dispensations incorporate nothing.
            while (heights.Count < dispensations.Length)
            {
                heights.Add(new ValuePair<float, float>(0, 0));
            }

            return heights;
        }
    }
}
