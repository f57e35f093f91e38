/*
 * Runs the EGFR analysis method on wells of an XML data file and checks the call, allele and
 * frequency of the mutant in each. The other tests check how the theoretical histogram splits a
 * sequence into regions, the result of an empty pyrogram, the constant-sum stretch search, the
 * frequency limits and the refusal of the wrong in-data type. Analyze loads a well and runs the
 * method the way the theory test needs. Alternatives turns regions into comparable strings.
 * ScaleProbe and SiteInData give the tests a protected step and a fixed site.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Sellezo.MelvaRio.Analysis.AnalysisMethods;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Exceptions;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.Structures;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon719;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon768;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon790;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Exon19;
using Xunit;

namespace Sellezo.MelvaRio.PlugIns.Tests
{
    /// <summary>
    /// The EGFR analysis method on make-run wells (tests/data/analysis-wells.xml: per setup, the
    /// wild type with 30 % of one mutant), and the rules it rests on.
    /// </summary>
    public class AnalysisTests
    {
        /// <summary>
        /// Each case gives the Id of a well in the data file, the setup type and the allele the
        /// mutant must read as. Activator.CreateInstance builds the setup, so each setup type needs
        /// a public parameterless constructor.
        /// </summary>
        [Theory]
        [InlineData("719", typeof(EGFRCodon719AssaySetup), "AGCTCCGGTGCGTTCGGCAC")]
        [InlineData("768", typeof(EGFRCodon768AssaySetup), "CATCGTG")]
        [InlineData("790", typeof(EGFRCodon790AssaySetup), "ATCATGCAGC")]
        [InlineData("19", typeof(EGFRExon19AssaySetup), "TATCAAAACATCTCCGAAAGCCAACAAGGAAATCCTC")]
        public void ThirtyPercentMutantIsCalledFirstWithItsAlleleAndFrequency(string well, Type setupType, string mutant)
        {
            IEGFRAssaySetupProvider setup = (IEGFRAssaySetupProvider)Activator.CreateInstance(setupType);

            EGFRAnalysisMethodResult result = Analyze(well, setup);

            // The method is expected to give one result per entry of the setup's table, with the
            // mutant of the well as the first of them.
            Assert.Equal(setup.MutationsAndSequencesToAnalyze.Count, result.AnalysisResults.Count);
            IEGFRAnalysisResult first = result.AnalysisResults[0];
            MutationSiteAnalysisResult site = first.GetMutationSiteResult();
            Assert.Equal(MutationSiteResultFlag.Mutant, site.Result);
            Assert.Equal(mutant, first.GetAlleleSequence(site.MutatedSequence));
            // The frequency is in percent here: 27 to 33 is the well's 30 % give or take 3.
            Assert.InRange(site.GetMutationFrequency(), 27m, 33m);
            // The called allele must also be a key of both lookup tables of the setup.
            Assert.Contains(mutant, setup.CodonChanges.Keys);
            Assert.Contains(mutant, setup.AminoAcidSubstitutions.Keys);
        }

        [Fact]
        public void WorkedExampleRegionsAndAlternatives()
        {
            // The variable position G/A/T is followed by constant sequence, dispensed as
            // ATGTCACTCGTG.
            List<SequenceRegion> regions = new EGFRTheoreticalHistogram("G/A/TGCTCCGGTGCGTTCGGCAC", "ATGTCACTCGTG").Regions;

            Assert.IsType<ConstantSumRegion>(regions[0]);
            Assert.Equal(new[] { "ATG", "G/A/TG" }, new[] { regions[0].DispensationOrder, regions[0].Sequence.ToString() });
            // Each alternative is its letter and one height per dispensation of ATG. For example,
            // A then G gives A 1, T 0, G 1, and G then G gives G 0 0 2.
            Assert.Equal(new[] { "G 0 0 2", "A 1 0 1", "T 0 1 1" }, Alternatives(regions[0]));
            Assert.IsType<InPhaseRegion>(regions[1]);
            Assert.Equal("TCACTCGTG", regions[1].DispensationOrder);
            // The leading space is the empty VariablePositions of an in-phase region. The heights
            // follow the constant rest CTCCGG… over TCACTCGTG: T 0, C 1, A 0, C 0, T 1, C 2, G 2,
            // T 1, G 1.
            Assert.Equal(new[] { " 0 1 0 0 1 2 2 1 1" }, Alternatives(regions[1]));

            // With the variable letter second (G then G/C), only AT comes before the variable
            // region, and that region covers GTC.
            regions = new EGFRTheoreticalHistogram("GG/CCTCCGGTGCGTTCGGCAC", "ATGTCACTCGTG").Regions;

            Assert.Equal(new[] { "AT", "GTC" }, new[] { regions[0].DispensationOrder, regions[1].DispensationOrder });
            Assert.Equal("GG/CC", regions[1].Sequence.ToString());
            // GG then C gives G 2, T 0, C 1. G then CC gives G 1, T 0, C 2.
            Assert.Equal(new[] { "G 2 0 1", "C 1 0 2" }, Alternatives(regions[1]));

            // A conversion control dispensed in phase follows the constant region buffered before it.
            regions = new EGFRTheoreticalHistogram("G/A/TGCTCCGGTGCGTTCGGCAC", "ATGTCACTCGTG", 'C').Regions;
            // The in-phase stretch that was TCACTCGTG now ends at TCA, and the control letter
            // forms its own one-dispensation region after it.
            Assert.Equal(new[] { "ATG", "TCA", "C" }, regions.Take(3).Select(r => r.DispensationOrder));

            // The constructor is expected to refuse this sequence and order by throwing.
            Assert.Throws<AnalysisException>(() => new EGFRTheoreticalHistogram("TTTTC/GCAAATA", "CCTGCGCATAGC"));
        }

        [Fact]
        public void EmptyPyrogramGivesEachMutationAResultWithoutSiteResult()
        {
            EGFRAnalysisMethodResult result = new EGFRAnalysisMethodResult();
            // The intensity, timestamp and moment arrays are all empty. The method must still fill
            // the result without throwing.
            new EGFRAnalysisMethod(new Version(2, 0, 8)).Run(new EGFRAnalysisMethodInData(new double[0], new int[0], new int[0], "ATGTCACTCGTG",
                new EGFRCodon719AssaySetup()), new EGFRAnalysisMethodParameters(), result);

            // One result per mutation of the codon 719 setup, each named after the site.
            Assert.Equal(new[] { "Codon 719", "Codon 719" }, result.AnalysisResults.Select(r => r.MutationName));
            Assert.All(result.AnalysisResults, r => Assert.Null(r.GetMutationSiteResult()));
            // Without a trace, not even the dispensation order is set on a result.
            Assert.Null(result.AnalysisResults[0].GetDispensationOrder());
        }

        [Fact]
        public void ConstantSumStretchesLeaveOutPairsThatNoAlternativeIncorporates()
        {
            EGFRExon19AssaySetup setup = new EGFRExon19AssaySetup();
            string sequence = setup.MutationsAndSequencesToAnalyze.Keys.First();
            // The cast requires that the second region of the first exon 19 sequence is out of
            // phase, or the test fails here.
            OutOfPhaseRegion region = (OutOfPhaseRegion)new EGFRTheoreticalHistogram(sequence, setup.DispensationOrder).Regions[1];
            EGFRAnalysisResult result = (EGFRAnalysisResult)Analyze("19", setup).AnalysisResults[0];

            // The measured heights are cut to the region: they start at its first dispensation and
            // run for its length.
            List<double> indexes = ScaleProbe.Stretches(result.PeakCharacterisationAnalysisResult.SignalValues
                .GetRange(region.GetDispensationStartPosition(), region.Length), region);

            Assert.NotEmpty(indexes);
            Assert.DoesNotContain(indexes, double.IsNaN);
        }

        [Theory]
        [InlineData(0.049, MutationSiteResultFlag.WildType)]
        [InlineData(0.05, MutationSiteResultFlag.PotentialMutation)]
        [InlineData(0.08, MutationSiteResultFlag.Mutant)]
        public void MutantShareAgainstLodAndReAnalyzationBand(double share, MutationSiteResultFlag expected)
        {
            // With an LOD of 0.05 and a re-analysis limit of 0.03, 0.049 sits just below the LOD
            // and 0.05 sits on it. 0.08 sits on the LOD plus 0.03. The other share is the wild
            // type G.
            FrequencyResult frequencies = new FrequencyResult { { "G", 1m - (decimal)share }, { "A", (decimal)share } };
            EGFRCalculateFrequencyParameters parameters = new EGFRCalculateFrequencyParameters(new EGFRDefaultParameters());

            MutationSiteAnalysisResult site = EGFRCalculateFrequencyAnalysis.EvaluateMutationSite(frequencies, new SiteInData(), parameters, 1.0);

            // This pins the default limit that the three cases are chosen around.
            Assert.Equal(0.03, parameters.ReAnalyzationLimit);
            Assert.Equal(expected, site.Result);
        }

        [Fact]
        public void WrongInDataTypeIsRefused()
        {
            // This is the base in-data type, not the EGFR one the method requires.
            AnalysisInData plain = new AnalysisInData(new double[0], new int[0], new int[0], "");

            Assert.Throws<MelvaRioAnalysisException>(() => new EGFRAnalysisMethod(new Version(2, 0, 8))
                .Run(plain, new EGFRAnalysisMethodParameters(), new EGFRAnalysisMethodResult()));
        }

        /// <summary>
        /// Runs the method on a well of the data file as the report's Analyze does (the well's order
        /// is ES and the setup's order, so the report's trimming keeps it whole).
        /// </summary>
        private static EGFRAnalysisMethodResult Analyze(string wellId, IEGFRAssaySetupProvider setup)
        {
            // The search climbs from the test's base directory through its parents until
            // data/analysis-wells.xml appears.
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(directory, "data", "analysis-wells.xml")))
            {
                directory = Path.GetDirectoryName(directory.TrimEnd(Path.DirectorySeparatorChar));
            }

            // Single needs exactly one Well element with the given Id, and throws otherwise.
            XElement well = XDocument.Load(Path.Combine(directory, "data", "analysis-wells.xml")).Root.Elements("Well")
                .Single(w => (string)w.Attribute("Id") == wellId);
            // Reads a child element's text as space-separated items, with repeated spaces dropped.
            Func<string, string[]> items = name => well.Element(name).Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            EGFRAnalysisMethodParameters parameters = new EGFRAnalysisMethodParameters();
            // The subtraction setting comes from the setup, and every other parameter keeps its
            // default.
            parameters.CompensateTheoreticalHistogramParameters.NonspecificSignalSubtraction = setup.NonspecificSignalSubtraction;
            EGFRAnalysisMethodResult result = new EGFRAnalysisMethodResult();
            // Intensities parse with the invariant culture, so a decimal point works on any
            // machine.
            new EGFRAnalysisMethod(new Version(2, 0, 8)).Run(
                new EGFRAnalysisMethodInData(items("Intensities").Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray(),
                    items("Timestamps").Select(int.Parse).ToArray(), items("DispensationMoments").Select(int.Parse).ToArray(),
                    well.Element("DispensationOrder").Value, setup),
                parameters, result);
            return result;
        }

        private static string[] Alternatives(SequenceRegion region)
        {
            // Each alternative becomes its VariablePositions followed by each of its Length
            // heights, every one with a space before it, e.g. "G 0 0 2".
            return region.TheoreticalAlternatives
                .Select(a => a.VariablePositions + string.Concat(Enumerable.Range(0, a.Length).Select(i => " " + a[i])))
                .ToArray();
        }

        /// <summary>
        /// Opens the constant-sum stretch search that the scale step keeps protected.
        /// </summary>
        private sealed class ScaleProbe : EGFRComputeScaleAndDropOffAnalysis
        {
            /// <summary>
            /// Only the indexes are returned; the measured and theoretical sums are dropped.
            /// </summary>
            public static List<double> Stretches(Histogram measured, OutOfPhaseRegion region)
            {
                List<double> measuredSums, theoreticalSums, indexes;
                FindConstantSumStretch(measured, region, out measuredSums, out theoreticalSums, out indexes);
                return indexes;
            }
        }

        /// <summary>
        /// A site whose wild type is G, with a limit of detection of 5 % for A.
        /// </summary>
        private sealed class SiteInData : IEGFRCalculateFrequencyInData
        {
            /// <summary>
            /// The site has wild type G, checked at index 0 against control index 1.
            /// </summary>
            public string WildType => "G";

            public Dictionary<string, LOD> LimitOfDetection { get; } = new Dictionary<string, LOD> { { "A", new LOD(0.05m) } };

            public int MutationSiteIdx => 0;

            public int ControlSiteIdx => 1;

            /// <summary>
            /// The histogram and peak members are null or zero; the frequency evaluation in the
            /// tests that use this site must run without them.
            /// </summary>
            public TheoreticalHistogram TheoreticalHistogram => null;

            public Histogram SignalValues => null;

            public Histogram SignalToNoiseValues => null;

            public int[] RealPeaks => null;

            public double RealPeakLevel => 0;
        }
    }
}
