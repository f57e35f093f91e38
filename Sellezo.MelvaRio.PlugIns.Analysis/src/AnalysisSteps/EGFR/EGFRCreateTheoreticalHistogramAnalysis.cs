/*
 * Builds the theoretical histogram for an EGFR analysis, possibly from a shortened dispensation
 * order. Calculate first builds a trial histogram from the full order. If that histogram's last
 * region is out of phase, GetNewDispensationOrder keeps the dispensations of every earlier region.
 * It then cuts the out-of-phase region's dispensations where enough variable dispensations have
 * been seen and each theoretical alternative has a dispensation unique to it. The shorter of the
 * new and original orders builds the final histogram, so the histogram is built twice per call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sellezo.MelvaRio.Analysis.AnalysisSteps;

using Sellezo.MelvaRio.Analysis.AnalysisSteps.GeneralAnalysis;

using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CreateTheoreticalHistogram;
using Sellezo.MelvaRio.Exceptions;
using Sellezo.MelvaRio.PlugIns.Analysis.Structures;
using Sellezo.MelvaRio.PlugIns.Analysis.Utils;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    public class EGFRCreateTheoreticalHistogramAnalysis : BaseAnalysisStep
	{
        /// <summary>
        /// Number of non-constant dispensations in the final out-of-phase region that must be seen
        /// before its dispensation order may be cut.
        /// </summary>
        const Int32 minNumberOfVariableBases = 100;

		/// <summary>
		/// Constructor.
		/// </summary>
        public EGFRCreateTheoreticalHistogramAnalysis()
            : base() { }

        public static CreateTheoreticalHistogramResult Calculate(CreateTheoreticalHistogramInData inData, CreateTheoreticalHistogramParameters parameters)
        {
            if (inData == null)
                throw new ArgumentNullException("inData");

            String dispensationOrder = GetNewDispensationOrder(inData.SequenceToAnalyze.ToString(), inData.DispensationOrder);

            // When both orders have the same length, the original order is kept.
            String disp = dispensationOrder.Length < inData.DispensationOrder.Length ? dispensationOrder : inData.DispensationOrder;

            EGFRTheoreticalHistogram theoHisto = new EGFRTheoreticalHistogram(inData.SequenceToAnalyze, disp);
            return new CreateTheoreticalHistogramResult(theoHisto);
        }

        protected static String GetNewDispensationOrder(String sequenceToAnalyze, String dispensationorder)
        {
            string dispOrder = dispensationorder;
            EGFRTheoreticalHistogram theoHisto = new EGFRTheoreticalHistogram(sequenceToAnalyze, dispensationorder);

            // Only the last region is checked. If it is not an OutOfPhaseRegion, the input order
            // is returned unchanged.
            OutOfPhaseRegion oop = theoHisto.Regions[theoHisto.Regions.Count - 1] as OutOfPhaseRegion;

            if(oop != null)
            {
                StringBuilder newDispOrder = new StringBuilder();

                for (Int32 i = 0; i < theoHisto.Regions.Count; i++)
                {
                    SequenceRegion region = theoHisto.Regions[i] as SequenceRegion;
                    if (region != oop)
                        newDispOrder.Append(region.DispensationOrder);
                }

                // Maps a theoretical-alternative index to the number of dispensations unique to
                // it. Only the number of keys is used, in the stop test.
                Dictionary<Int32, Int32> dict = new Dictionary<Int32, Int32>();
                int count = 0;
                int lengthTotal = oop.Length;

                for (int i = 0; i < oop.Length; i++)
                {
                    if (!oop[i].IsConstantPeak())
                        count++;

                    int index = oop[i].IsUniqueForTheoreticalAlternative();

                    if (index >= 0)
                        if (dict.ContainsKey(index))
                            dict[index] += 1;
                        else
                            dict.Add(index, 1);

                    // Stops at the first index i where both conditions hold, and sets lengthTotal
                    // to i, so dispensation i itself is excluded. Example: if the test first
                    // passes at i = 120, the first 120 characters are kept. If it never passes,
                    // lengthTotal stays oop.Length.
                    if (count >= minNumberOfVariableBases && dict.Count == oop.TheoreticalAlternatives.Length)
                    {
                        lengthTotal = i;
                        break;
                    }
                }
                String orderToAppend = oop.DispensationOrder.Substring(0, lengthTotal);
                newDispOrder.Append(orderToAppend);
                dispOrder = newDispOrder.ToString();
            }
            return dispOrder;
        }
	}
}
