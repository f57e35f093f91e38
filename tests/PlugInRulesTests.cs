/*
 * Tests the rules the plug-ins share outside the analysis proper. These are merging configured LOD
 * and sequence tables over the defaults, and reading each setup's tables from a configuration file
 * in a separate application domain. They also cover the text of an LOD's description and the sort
 * orders of the two result comparers. Result and SiteResult build results with a chosen pattern
 * deviation and frequency for the comparer tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon719;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Exon19;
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

            // The configured table sets the keys: C, not configured, is dropped and T, new, is
            // added.
            Dictionary<string, LOD> merged = DefaultDictionaryHandler.GetLodValues(defaults,
                new Hashtable { { "A", "0.05" }, { "T", "0.1" } });

            Assert.Equal(new[] { "A", "T" }, new SortedSet<string>(merged.Keys));
            Assert.Equal(0.05m, merged["A"].LodValue);
            // A key kept from the defaults takes the configured value but keeps the default
            // description.
            Assert.Equal("two percent", merged["A"].Description);
            // 0.1 becomes 10 percent, written with one decimal.
            Assert.Equal("10.0 % units", merged["T"].Description);
            // Without a configured table the very same default dictionary comes back.
            Assert.Same(defaults, DefaultDictionaryHandler.GetLodValues(defaults, null));
            Assert.Throws<FormatException>(() => DefaultDictionaryHandler.GetLodValues(defaults, new Hashtable { { "A", "high" } }));
        }

        [Fact]
        public void ConfiguredSequencesReplaceTheDefaults()
        {
            Dictionary<string, string> defaults = new Dictionary<string, string> { { "G719S", "G/A" } };

            // The configured table replaces the defaults outright, so G719S is gone and only G719A
            // remains.
            Dictionary<string, string> merged = DefaultDictionaryHandler.GetS2AValues(defaults, new Hashtable { { "G719A", "G/C" } });

            Assert.Equal("G/C", Assert.Single(merged).Value);
        }

        /// <summary>
        /// The assay setups read the host's configuration file: each table is replaced only by its
        /// own section.
        /// </summary>
        [Fact]
        public void ConfiguredSectionsReplaceOnlyTheirOwnTable()
        {
            // This handler reads a section of add elements as key and value pairs.
            string handler = "System.Configuration.DictionarySectionHandler, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
            string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, "<configuration><configSections><sectionGroup name='applicationSettings'><sectionGroup name='EGFR'>"
                + "<section name='S2ACodon719' type='" + handler + "'/><section name='AASubstitutionsExon19' type='" + handler + "'/>"
                + "</sectionGroup></sectionGroup></configSections><applicationSettings><EGFR>"
                + "<S2ACodon719><add key='G/A/TGCTCCGGTGCGTTCGGCAC' value='Codon 719'/></S2ACodon719>"
                + "<AASubstitutionsExon19><add key='TATCAAAACATCTCCGAAAGCCAACAAGGAAATCCTC' value='E746_A750del'/></AASubstitutionsExon19>"
                + "</EGFR></applicationSettings></configuration>");
            // A new domain is the only way to give the setups another configuration file.
            // AppDomain.CreateDomain needs a runtime that supports more than one application
            // domain.
            AppDomain domain = AppDomain.CreateDomain("configured", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                // SetupReader is marshalled by reference, so its setups are built and read inside
                // the configured domain, and only strings come back.
                SetupReader reader = (SetupReader)domain.CreateInstanceAndUnwrap(typeof(SetupReader).Assembly.FullName, typeof(SetupReader).FullName);

                // Codon 719 now has 1 mutation from its configured section, while its two lookup
                // tables keep their 3 default entries. Exon 19's codon table keeps 20 defaults,
                // and its amino acid table shrinks to the 1 configured entry.
                Assert.Equal(new[] { "1", "3 GGC>AGC", "3 G719S", "20 2235del15", "1 E746_A750del" }, reader.Tables());
            }
            finally
            {
                // The domain is unloaded before its configuration file is deleted.
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        [Fact]
        public void LodDescriptionIsThePercentRoundedToOneDecimal()
        {
            // 0.0234 is 2.34 %, giving 2.3. 0.0125 is 1.25 %, giving 1.2, so the halfway case
            // rounds to even.
            Assert.Equal("2.3 % units", new LOD(0.0234m).Description);
            Assert.Equal("1.2 % units", new LOD(0.0125m).Description);
        }

        [Fact]
        public void PatternComparerSortsByPatternDeviationThenByHigherFrequency()
        {
            EGFRAnalysisResultComparePattern comparer = new EGFRAnalysisResultComparePattern();

            // A lower pattern deviation sorts first whatever the frequency. On equal deviation the
            // higher frequency sorts first, and a null result compares as equal.
            Assert.Equal(-1, comparer.Compare(Result(0.1, 5), Result(0.2, 30)));
            Assert.Equal(-1, comparer.Compare(Result(0.1, 30), Result(0.1, 5)));
            Assert.Equal(0, comparer.Compare(Result(0.1, 30), null));
        }

        [Fact]
        public void FrequencyComparerSortsByHigherFrequencyThenByPatternDeviation()
        {
            EGFRAnalysisResultCompareFrequency comparer = new EGFRAnalysisResultCompareFrequency();

            // 30 % sorts before 5 % despite a worse deviation. On equal frequency the lower
            // deviation, 0.1, sorts first, so the first argument gives 1.
            Assert.Equal(-1, comparer.Compare(Result(0.2, 30), Result(0.1, 5)));
            Assert.Equal(1, comparer.Compare(Result(0.2, 30), Result(0.1, 30)));
        }

        private static IEGFRAnalysisResult Result(double patternDeviation, decimal frequency)
        {
            // The frequency is given in percent and stored as a share of A, so 30 becomes 0.30.
            FrequencyResult frequencies = new FrequencyResult { { "A", frequency / 100 } };
            frequencies.PatternDeviation = patternDeviation;
            return new SiteResult(new MutationSiteAnalysisResult(frequencies, MutationSiteResultFlag.Mutant, "G", "A", 1, null));
        }

        /// <summary>
        /// Reads the setups' tables in the domain of a configuration file.
        /// </summary>
        public class SetupReader : MarshalByRefObject
        {
            /// <summary>
            /// Builds both setups in the current domain, the configured one when called through the
            /// proxy. It returns the codon 719 mutation count and one entry line for each of the
            /// four tables.
            /// </summary>
            public string[] Tables()
            {
                EGFRCodon719AssaySetup codon719 = new EGFRCodon719AssaySetup();
                EGFRExon19AssaySetup exon19 = new EGFRExon19AssaySetup();
                string mutant719 = "AGCTCCGGTGCGTTCGGCAC", mutant19 = "TATCAAAACATCTCCGAAAGCCAACAAGGAAATCCTC";
                return new[]
                {
                    codon719.MutationsAndSequencesToAnalyze.Count.ToString(),
                    Entry(codon719.CodonChanges, mutant719), Entry(codon719.AminoAcidSubstitutions, mutant719),
                    Entry(exon19.CodonChanges, mutant19), Entry(exon19.AminoAcidSubstitutions, mutant19)
                };
            }

            private static string Entry(Dictionary<string, string> table, string key)
            {
                string value;
                // Each entry is the table's count and the key's value, or "-" when the key is
                // missing.
                return table.Count + " " + (table.TryGetValue(key, out value) ? value : "-");
            }
        }

        private class SiteResult : EGFRAnalysisResult
        {
            private readonly MutationSiteAnalysisResult site;

            public SiteResult(MutationSiteAnalysisResult site)
            {
                this.site = site;
            }

            /// <summary>
            /// The comparers read the site result through this override, so the result needs no
            /// analysis data.
            /// </summary>
            public override MutationSiteAnalysisResult GetMutationSiteResult()
            {
                return site;
            }
        }
    }
}
