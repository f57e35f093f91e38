// Part of the stand-in of the host program (see shared/host-standin.md): helpers on dispensation
// orders, qualities and trace indices.
using System;
using System.Text;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.Utils
{
    /// <summary>
    /// Helpers the analysis and the reports share.
    /// </summary>
    public static class AnalysisUtils
    {
        /// <summary>
        /// Gives the nucleotide dispensations of an order: both outputs leave out the enzyme (E) and
        /// substrate (S) dispensations; the first is in upper case, the second keeps the case given.
        /// For example "ESatgT" gives "ATGT" and "atgT".
        /// </summary>
        public static void ConvertDispensationOrders(string dispensationOrder, out string nucleotideOrder, out string withoutES)
        {
            StringBuilder kept = new StringBuilder();
            foreach (char letter in dispensationOrder ?? string.Empty)
            {
                if (!IsEnzymeOrSubstrate(letter))
                {
                    kept.Append(letter);
                }
            }

            withoutES = kept.ToString();
            nucleotideOrder = withoutES.ToUpperInvariant();
        }

        /// <summary>
        /// The word a report shows for a quality.
        /// </summary>
        public static string ConvertQualityToString(Quality quality)
        {
            switch (quality)
            {
                case Quality.Complete:
                    return "Passed";
                case Quality.Uncertain:
                    return "Check";
                case Quality.NotDetected:
                    return "Not detected";
                case Quality.Fail:
                    return "Failed";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// For each dispensation moment, the index of the first trace sample taken at or after it
        /// (the number of samples when the trace ends before it).
        /// </summary>
        public static int[] GetDispIndices(int[] dispensationMoments, int[] timestamps)
        {
            int[] indices = new int[dispensationMoments.Length];
            int sample = 0;
            for (int i = 0; i < dispensationMoments.Length; i++)
            {
                // Moments come in time order, so the search goes on from the previous one.
                if (i > 0 && dispensationMoments[i] < dispensationMoments[i - 1])
                {
                    sample = 0;
                }

                while (sample < timestamps.Length && timestamps[sample] < dispensationMoments[i])
                {
                    sample++;
                }

                indices[i] = sample;
            }

            return indices;
        }

        /// <summary>
        /// True for the enzyme and substrate letters, which incorporate nothing.
        /// </summary>
        internal static bool IsEnzymeOrSubstrate(char letter)
        {
            char upper = char.ToUpperInvariant(letter);
            return upper == 'E' || upper == 'S';
        }
    }
}
