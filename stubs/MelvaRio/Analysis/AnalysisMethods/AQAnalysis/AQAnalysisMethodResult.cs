// Part of the stand-in of the host program (see shared/host-standin.md): the result of an allele
// quantification method, holding the results of its steps.
using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.CalculateQuality;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.FrequencyCalculation;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CompensateTheoreticalHistogram;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ComputeScaleAndDropOff;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CreateTheoreticalHistogram;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.DetermineUseOfPeaks;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.MeasureBaseLine;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ParseSequence;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PeakCharacterisation;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.Analysis.AnalysisMethods.AQAnalysis
{
    /// <summary>
    /// The result of an allele quantification method.
    /// </summary>
    public interface IAQAnalysisMethodResult : IAnalysisMethodResult
    {
    }

    /// <summary>
    /// The result of an allele quantification method: the result of each step, the results stored
    /// on the polymorphisms (sites) and the expected pyrogram.
    /// </summary>
    public class AQAnalysisMethodResult : IAQAnalysisMethodResult, IPyrogramCharacterisationMethodResult
    {
        /// <summary>The name of the method that made the result.</summary>
        public string AnalysisMethodName { get; set; }

        /// <summary>The version of the method that made the result.</summary>
        public Version AnalysisMethodVersion { get; set; }

        /// <summary>The parsed sequence to analyze.</summary>
        public ParseSequenceResult ParseSequenceAnalysisResult { get; set; }

        /// <summary>The theoretical histogram.</summary>
        public CreateTheoreticalHistogramResult CreateTheoreticalHistogramResult { get; set; }

        /// <summary>Baseline and noise.</summary>
        public MeasureBaseLineResult MeasureBaseLineAnalysisResult { get; set; }

        /// <summary>Peaks.</summary>
        public PeakCharacterisationResult PeakCharacterisationAnalysisResult { get; set; }

        /// <summary>Scale and quality peaks.</summary>
        public DetermineUseOfPeaksResult DetermineUseOfPeaksResult { get; set; }

        /// <summary>The compensated histogram.</summary>
        public CompensateTheoreticalHistogramResult CompensateTheoreticalHistogramResult { get; set; }

        /// <summary>Scale and drop-off.</summary>
        public ComputeScaleAndDropOffResult ComputeScaleAndDropOffResult { get; set; }

        /// <summary>Frequencies.</summary>
        public FrequencyCalculationResult FrequencyCalculationResult { get; set; }

        /// <summary>Quality.</summary>
        public AQCalculateQualityResult CalculateQualityResult { get; set; }

        /// <summary>
        /// The host-side exception that stopped the analysis, if any.
        /// </summary>
        internal Exception AnalysisError { get; set; }

        /// <summary>
        /// The number of regions of the scaled histogram.
        /// </summary>
        public int GetNrOfRegions()
        {
            TheoreticalHistogram histogram = GetScaledHistogram();
            return histogram == null ? 0 : histogram.Regions.Count;
        }

        /// <summary>
        /// The expected height, in trace units, of each dispensation of region
        /// <paramref name="region"/> of the scaled histogram: the fitted mix of the alternatives
        /// where a frequency calculation stored one, else the compensated height, times the scale
        /// factor.
        /// </summary>
        public decimal[] GetRegionCompensatedTheoreticalHistograms(int region)
        {
            TheoreticalHistogram histogram = GetScaledHistogram();
            if (histogram == null || region < 0 || region >= histogram.Regions.Count)
            {
                return new decimal[0];
            }

            SequenceRegion sequenceRegion = histogram.Regions[region];
            decimal[] heights = new decimal[sequenceRegion.Length];
            TheoreticalCombination fitted = null;
            if (sequenceRegion.RegionResults.Count > 0)
            {
                fitted = sequenceRegion.RegionResults[sequenceRegion.RegionResults.Count - 1].FittedCombination;
            }

            for (int i = 0; i < heights.Length; i++)
            {
                double height;
                if (fitted != null && fitted.Length == heights.Length)
                {
                    height = fitted[i];
                }
                else
                {
                    height = sequenceRegion[i].GetCompensatedIntensity() * sequenceRegion.TheoreticalAlternatives[0].GetScaleFactor(i);
                }

                heights[i] = double.IsNaN(height) || double.IsInfinity(height) ? 0m : (decimal)height;
            }

            return heights;
        }

        /// <summary>
        /// The quality of each site (polymorphism) of the scaled histogram, None where no result
        /// is stored.
        /// </summary>
        public virtual List<Quality> GetSiteQualites()
        {
            List<Quality> qualities = new List<Quality>();
            foreach (Polymorphism site in GetSites())
            {
                qualities.Add(site.AnalysisResult == null ? Quality.None : site.AnalysisResult.Quality.Quality);
            }

            return qualities;
        }

        /// <summary>
        /// The result stored on the <paramref name="idx"/>-th polymorphism of the frequency step's
        /// histogram, counted over its regions in order; null when there is none.
        /// </summary>
        public PolymorphismAnalysisResult GetSiteResult(int idx)
        {
            List<Polymorphism> sites = GetSites();
            if (idx < 0 || idx >= sites.Count)
            {
                return null;
            }

            return sites[idx].AnalysisResult;
        }

        private List<Polymorphism> GetSites()
        {
            List<Polymorphism> sites = new List<Polymorphism>();
            TheoreticalHistogram histogram = FrequencyCalculationResult == null ? null : FrequencyCalculationResult.TheoreticalHistogram;
            if (histogram != null)
            {
                foreach (SequenceRegion region in histogram.Regions)
                {
                    foreach (SubSequence part in region.Sequence.SubSequences)
                    {
                        if (part is Polymorphism)
                        {
                            sites.Add((Polymorphism)part);
                        }
                    }
                }
            }

            return sites;
        }

        private TheoreticalHistogram GetScaledHistogram()
        {
            if (FrequencyCalculationResult != null && FrequencyCalculationResult.TheoreticalHistogram != null)
            {
                return FrequencyCalculationResult.TheoreticalHistogram;
            }

            return ComputeScaleAndDropOffResult == null ? null : ComputeScaleAndDropOffResult.CompensatedTheoreticalHistogram;
        }
    }
}
