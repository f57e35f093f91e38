using System;
using System.Collections;
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Xunit;

namespace Sellezo.MelvaRio.PlugIns.Tests
{
    public class PlugInRulesTests
    {
        [Fact]
        public void ConfiguredLodValuesReplaceTheDefaults()
        {
            Dictionary<string, LOD> defaults = new Dictionary<string, LOD>
            {
                { "A", new LOD(0.02m, "two percent") },
                { "C", new LOD(0.03m) }
            };

            Dictionary<string, LOD> merged = DefaultDictionaryHandler.GetLodValues(defaults,
                new Hashtable { { "A", "0.05" }, { "T", "0.1" } });

            Assert.Equal(new[] { "A", "T" }, new SortedSet<string>(merged.Keys));
            Assert.Equal(0.05m, merged["A"].LodValue);
            Assert.Equal("two percent", merged["A"].Description);
            Assert.Equal("10.0 % units", merged["T"].Description);
            Assert.Same(defaults, DefaultDictionaryHandler.GetLodValues(defaults, null));
            Assert.Throws<FormatException>(() => DefaultDictionaryHandler.GetLodValues(defaults, new Hashtable { { "A", "high" } }));
        }

        [Fact]
        public void ConfiguredSequencesReplaceTheDefaults()
        {
            Dictionary<string, string> defaults = new Dictionary<string, string> { { "G719S", "G/A" } };

            Dictionary<string, string> merged = DefaultDictionaryHandler.GetS2AValues(defaults, new Hashtable { { "G719A", "G/C" } });

            Assert.Equal("G/C", Assert.Single(merged).Value);
        }

        [Fact]
        public void LodDescriptionIsThePercentRoundedToOneDecimal()
        {
            Assert.Equal("2.3 % units", new LOD(0.0234m).Description);
            Assert.Equal("1.2 % units", new LOD(0.0125m).Description);
        }

        [Fact]
        public void PatternComparerSortsByPatternDeviationThenByHigherFrequency()
        {
            EGFRAnalysisResultComparePattern comparer = new EGFRAnalysisResultComparePattern();

            Assert.Equal(-1, comparer.Compare(Result(0.1, 5), Result(0.2, 30)));
            Assert.Equal(-1, comparer.Compare(Result(0.1, 30), Result(0.1, 5)));
            Assert.Equal(0, comparer.Compare(Result(0.1, 30), null));
        }

        [Fact]
        public void FrequencyComparerSortsByHigherFrequencyThenByPatternDeviation()
        {
            EGFRAnalysisResultCompareFrequency comparer = new EGFRAnalysisResultCompareFrequency();

            Assert.Equal(-1, comparer.Compare(Result(0.2, 30), Result(0.1, 5)));
            Assert.Equal(1, comparer.Compare(Result(0.2, 30), Result(0.1, 30)));
        }

        private static IEGFRAnalysisResult Result(double patternDeviation, decimal frequency)
        {
            FrequencyResult frequencies = new FrequencyResult { { "A", frequency / 100 } };
            frequencies.PatternDeviation = patternDeviation;
            return new SiteResult(new MutationSiteAnalysisResult(frequencies, MutationSiteResultFlag.Mutant, "G", "A", 1, null));
        }

        private class SiteResult : EGFRAnalysisResult
        {
            private readonly MutationSiteAnalysisResult site;

            public SiteResult(MutationSiteAnalysisResult site)
            {
                this.site = site;
            }

            public override MutationSiteAnalysisResult GetMutationSiteResult()
            {
                return site;
            }
        }
    }
}
