/*
 * Holds the result of an EGFR analysis by extending an AQ analysis result with an EGFR frequency
 * step result and a mutation name, and derives further views from the step results it already
 * stores. The site accessors cast FrequencyCalculationResult to EGFRCalculateFrequencyResult and
 * pass its control or mutation site index to GetSiteResult, giving null when the step result is
 * absent or of another type. GetIdealTheoreticalCombination first takes the ideal intensity of
 * each dispensation from the theoretical histogram. It then overwrites the out-of-phase regions
 * with intensities weighted by the measured allele frequencies.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Sellezo.MelvaRio.Analysis.AnalysisMethods;
using Sellezo.MelvaRio.Analysis.AnalysisMethods.AQAnalysis;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CreateTheoreticalHistogram;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PolymorphismCalculation;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;
using Sellezo.MelvaRio.Utils;
using System;
using Sellezo.MelvaRio.PlugIns.Analysis.Utils;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
    /// <summary>
    /// The analysis result of a EGFR analysis method
    /// </summary>
    public class EGFRAnalysisResult : AQAnalysisMethodResult, IEGFRAnalysisResult
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild the result from XML.
        /// </summary>
        public EGFRAnalysisResult()
        {
        }

        #region IEGFRAnalysisResult Members

        /// <summary>
        /// Declaring the type makes the serializer write and read this element as
        /// EGFRCalculateFrequencyResult.
        /// </summary>
        [XmlElement(Type = typeof(EGFRCalculateFrequencyResult))]
        public EGFRCalculateFrequencyResult EGFRCalculateFrequencyResult { get; set; }


        public string MutationName { get; set; }

        /// <summary>
        /// Builds the text of all sub-sequences before the first polymorphism, then the given
        /// mutation, then all later non-polymorphism sub-sequences; for example, "AC", a
        /// polymorphism and "GT" with mutation "T" give "ACTGT".
        /// </summary>
        public string GetAlleleSequence(string mutation)
        {
            StringBuilder first = new StringBuilder();
            StringBuilder second = new StringBuilder();
            bool isFirst = true;

            foreach (SubSequence subSeq in ParseSequenceAnalysisResult.ParsedS2A.SubSequences)
            {
                if (subSeq is Polymorphism)
                {
                    // Polymorphisms are never appended; after the first one, every remaining
                    // sub-sequence goes into the second part.
                    isFirst = false;
                }
                else if (isFirst)
                {
                    first.Append(subSeq.Representation);
                }
                else
                {
                    second.Append(subSeq.Representation);
                }
            }

            return first + mutation +  second;
        }

        #endregion

        #region IPyrogramCharacterisationMethodResult Members

        /// <summary>
        /// No site qualities are reported for this method, so callers always get an empty list.
        /// </summary>
        public override List<Quality> GetSiteQualites()
        {
            return new List<Quality>();
        }

        #endregion

        #region EGFRAnalysisResult Members

        /// <summary>
        /// Gets the result of the allelic analysis of the control site
        /// </summary>
        public virtual AQAnalysisResult GetControlSiteResult()
        {
            // The as-cast yields null for a missing step result or one of another type, and that
            // case returns null.
            EGFRCalculateFrequencyResult resultOfStep = FrequencyCalculationResult as EGFRCalculateFrequencyResult;
            if (resultOfStep != null)
            {
                return GetSiteResult(resultOfStep.ControlSiteIdx) as AQAnalysisResult;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the result of the allelic analysis of the mutation site
        /// </summary>
        public virtual MutationSiteAnalysisResult GetMutationSiteResult()
        {
            EGFRCalculateFrequencyResult resultOfStep = FrequencyCalculationResult as EGFRCalculateFrequencyResult;
            if (resultOfStep != null)
            {
                // Gives null as well when the mutation site holds a result that is not a
                // MutationSiteAnalysisResult.
                return GetSiteResult(resultOfStep.MutationSiteIdx) as MutationSiteAnalysisResult;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Gets the result of the allelic analysis of the mutation site
        /// </summary>
        public virtual PolymorphismAnalysisResult GetGeneralResultOfMutationSite()
        {
            var resultOfEGFRStep = FrequencyCalculationResult as EGFRCalculateFrequencyResult;
            if (resultOfEGFRStep != null)
            {
                // Returns the mutation site result as its base type, so callers get it whatever
                // its concrete type is.
                return GetSiteResult(resultOfEGFRStep.MutationSiteIdx);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the ideal intensity of each dispensation
        /// </summary>
        public float[] GetIdealTheoreticalCombination()
        {
            float[] result;

            List<float> dispensationOrderList = new List<float>();

            // Both step results are required; otherwise the method returns an empty array.
            if (CreateTheoreticalHistogramResult != null && FrequencyCalculationResult != null)
            {
                TheoreticalHistogram th = CreateTheoreticalHistogramResult.TheoreticalHistogram;  
                foreach (SequenceDispensation dispensation in th)
                {
                    // These per-dispensation values are the baseline, and only out-of-phase
                    // regions are replaced below.
                    dispensationOrderList.Add((float)dispensation.GetIdealIntensity());
                }

                // Indexes the regions of the theoretical histogram step in parallel with the
                // frequency step's regions, so both must list their regions in the same order.
                int position = 0;
                foreach (SequenceRegion region in FrequencyCalculationResult.TheoreticalHistogram.Regions)
                {
                    if (region is OutOfPhaseRegion)
                    {
                        // The array starts zero-filled and stays zero when the first polymorphism
                        // has no AQ result.
                        double[] values = new double[region.TheoreticalAlternatives.Length];

                        Polymorphism firstPoly = region.GetFirstPolyInRegion();
                        if (firstPoly.AnalysisResult is AQAnalysisResult)
                        {
                            FrequencyResult fr = ((AQAnalysisResult)firstPoly.AnalysisResult).FrequencyResult;
                            int i = 0;
                            // Frequencies are copied in order, so there must not be more of them
                            // than the region has alternatives.
                            foreach (decimal val in fr.Values)
                            {
                                values[i] = (double)val;
                                i++;
                            }
                        }

                        TheoreticalCombination th2 = new TheoreticalCombination(((SequenceRegion)CreateTheoreticalHistogramResult.TheoreticalHistogram.Regions[position]).TheoreticalAlternatives, values);
                        int startPosition = region.GetStartPosition();

                        // Writes consecutive entries from the region's start; for example, start 5
                        // and length 3 replace entries 5, 6 and 7.
                        for (int positionInRegion = 0; positionInRegion < th2.Length; positionInRegion++)
                        {

                            float h = (float)th2.GetIdealIntensity(positionInRegion);
                            dispensationOrderList[startPosition] = h;
                            startPosition++;
                        }
                    }
                    // Advances for every region, not only out-of-phase ones, so the two region
                    // lists stay aligned.
                    position++;
                }

                
                result = new float[dispensationOrderList.Count];
                dispensationOrderList.CopyTo(result);
                return result;
            }

            return new float[0];
        }
        /// <summary>
        /// Gets the sequence to be analyzed in our normal representation including primers and all
        /// </summary>
        public string GetSequenceToAnalyze()
        {
            // A result without a frequency step (empty measured data, failed step) gives null.
            return FrequencyCalculationResult == null ? null : FrequencyCalculationResult.TheoreticalHistogram.GetRepresentation();
        }
        /// <summary>
        /// Gets the sequence to be analyzed in dispensation order
        /// </summary>
        public string GetDispensationOrder()
        {
            // As with the sequence, a missing frequency step result gives null rather than an
            // empty string.
            return FrequencyCalculationResult == null ? null : FrequencyCalculationResult.TheoreticalHistogram.GetDispensationOrder();

        }

        #endregion
    }
}
