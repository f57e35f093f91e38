/*
 * Tests the EGFR report plug-ins by running them on example run files from a stubs/examples folder
 * and reading back what they write: the PDF content streams, or the HTML file placed next to the
 * PDF. A nested Probe subclass of EGFRReport makes protected helpers callable, so setup
 * validation, trace trimming and region typing and numbering can be checked on their own. The
 * helpers Run, Well, Temp and PdfText are shared by the tests, and Temp gives a fresh path on each
 * call, so no two reports write to the same file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using Sellezo.MelvaRio.Gui.UserControls.PyroChartControl;
using Sellezo.MelvaRio.Host;
using Sellezo.MelvaRio.Interfaces;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon719;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon768;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon790;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Exon19;
using Xunit;
using R = Sellezo.MelvaRio.Gui.UserControls.PyroChartControl.DispensationRegionType;

namespace Sellezo.MelvaRio.PlugIns.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// Short aliases keep the expected region arrays below readable.
        /// </summary>
        private const R Out = R.OutOfPhase, In = R.InPhaseRegion, Var = R.VariableRegion;

        [Theory]
        [InlineData(typeof(EGFRCodon719Report), "codon719.xml", "GGC>AGC", "G719S")]
        [InlineData(typeof(EGFRCodon768Report), "codon768.xml", "AGC>ATC", "S768I")]
        [InlineData(typeof(EGFRCodon790Report), "codon790.xml", "ACG>ATG", "T790M")]
        [InlineData(typeof(EGFRExon19Report), "exon19.xml", "2235del15", "E746_A750del")]
        public void PdfReportCallsTheMutantAndTheWildTypeAndSkipsTheMisfitWell(Type type, string example, string codon, string aminoAcid)
        {
            string pdf = Temp(".pdf");
            Program.RunReport((IPlugInReport)Activator.CreateInstance(type), Run(example), pdf);

            string summary = PdfText(pdf, 1);
            // PDF text operators wrap each string in parentheses, so the pattern matches the
            // literal "(A1)" text and requires WT-1 and Wildtype to be drawn after it and before
            // A2.
            Assert.Matches(@"(?s)\(A1\).*\(WT-1\).*\(Wildtype\).*\(A2\)", summary);
            // The lazy ".*?" captures the first number drawn after the Mutation label in well A2.
            // The codon and amino-acid strings are inserted as pattern text.
            Match mutant = Regex.Match(summary, @"\(A2\).*\(MUT-1\).*\(Mutation\)Tj.*?\(([0-9.]+)\)Tj.*\(" + codon + @"\).*\(" + aminoAcid + @"\)", RegexOptions.Singleline);
            Assert.True(mutant.Success, summary);
            // Parsing with the invariant culture reads "." as the decimal point on any machine
            // locale. The mutant frequency must lie between 20 and 40.
            Assert.InRange(double.Parse(mutant.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 20, 40);
            // Page 0 means all pages, so well A3 must not appear anywhere in the document.
            Assert.DoesNotContain("(A3)", PdfText(pdf, 0));
        }

        [Fact]
        public void ResultsReportWritesAnHtmlRowPerAnalysedWell()
        {
            string path = Temp(".pdf");
            Program.RunReport(new EGFRAnalysisResultReport(new EGFRCodon719AssaySetup(), "Results", "Frequencies"), Run("codon719.xml"), path);

            // The results report writes its HTML beside the PDF path, with the same name and an
            // html extension.
            string html = File.ReadAllText(Path.ChangeExtension(path, "html"));
            // Only the literal "<tr>" is counted, so a row tag that carries attributes would not
            // add to the count.
            Assert.Equal(3, Regex.Matches(html, "<tr>").Count);
            // The frequency in A2's Mutation Site row is followed by an asterisk.
            Assert.Matches(@"<tr><td>A2</td><td>Mutation Site</td>.*<td>[0-9.]+\*</td>", html);
            Assert.Contains("<tr><td>A1</td>", html);

            StringWriter errors = new StringWriter();
            TextWriter standardError = Console.Error;
            // Standard error is redirected here to capture the report's error message. The finally
            // block restores it so that later output goes to the real stream.
            Console.SetError(errors);
            try
            {
                // Temp("") returns a fresh folder path that is never created, so writing
                // results.pdf inside it must fail. The failure is expected as a message on
                // standard error, not as a thrown exception.
                Program.RunReport(new EGFRAnalysisResultReport(new EGFRCodon719AssaySetup(), "Results", "Frequencies"), Run("codon719.xml"),
                    Path.Combine(Temp(""), "results.pdf"));
            }
            finally
            {
                Console.SetError(standardError);
            }

            Assert.Contains("Error when generating report", errors.ToString());
        }

        [Fact]
        public void GetValidSetupTrimsExtraDispensationsAndRejectsAnotherOrder()
        {
            Probe probe = new Probe();
            string order;
            int[] moments, momentsWithoutES;

            // The 16-letter order is cut to its first 14 dispensations, and the call returns 2.
            // Dropping E and S leaves 12 moments.
            Assert.Equal(2, probe.ValidSetup(Well("ESATGTCACTCGTGCA"), out order, out moments, out momentsWithoutES));
            Assert.Equal("ESATGTCACTCGTG", order);
            Assert.Equal(14, moments.Length);
            Assert.Equal(12, momentsWithoutES.Length);

            // A different dispensation order yields 0, and all three out values are null.
            Assert.Equal(0, probe.ValidSetup(Well("ESGTACAC"), out order, out moments, out momentsWithoutES));
            Assert.Null(order);
            Assert.Null(moments);
            Assert.Null(momentsWithoutES);
        }

        [Fact]
        public void RegionTypesAndRegionNumbersFollowTheTheoreticalHistogram()
        {
            Probe probe = new Probe();
            IEGFRAnalysisResult result = probe.Analyze(Run("codon719.xml"), 1).GetAnalysisResult(0);

            R[] types = probe.Types(result);
            // For this example, the first three dispensations are out of phase and the other nine
            // are in phase.
            Assert.Equal(new[] { Out, Out, Out, In, In, In, In, In, In, In, In, In }, types);
            Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1 }, probe.Regions(result, types));
            // Expected numbering: a Var dispensation gets -1. A new number starts after a Var and
            // at each change of type: In,In→0,0; Var→-1; In→1; Out→2; In,In→3,3; Var→-1; then 4.
            Assert.Equal(new[] { 0, 0, -1, 1, 2, 3, 3, -1, 4, 4, 4, 4 },
                probe.Regions(result, new[] { In, In, Var, In, Out, In, In, Var, In, In, In, In }));
            // A type array shorter than the result's dispensations is expected to give an empty
            // array.
            Assert.Empty(probe.Regions(result, new[] { In }));
        }

        [Fact]
        public void RemoveAbundantDispensationsKeepsTheTraceUpTo60000AfterTheLastDispensation()
        {
            double[] intensities = { 1, 2, 3, 4 };
            int[] timestamps = { 0, 10000, 70000, 80000 };
            // Last moment 10000 plus 60000 gives 70000. The point at exactly 70000 is expected to
            // be dropped as well as the one at 80000.
            Probe.Trim(ref intensities, ref timestamps, new[] { 5000, 10000 });
            Assert.Equal(new[] { 0, 10000 }, timestamps);
            Assert.Equal(new double[] { 1, 2 }, intensities);

            double[] unequal = { 1, 2, 3 };
            // The intensity and timestamp arrays differ in length here (3 against 2), so the
            // intensities are expected back unchanged.
            Probe.Trim(ref unequal, ref timestamps, new[] { 0 });
            Assert.Equal(3, unequal.Length);
        }

        [Fact]
        public void WithoutAReportHostThePdfSaysNoDataFound()
        {
            string pdf = Temp(".pdf");
            // Calling the report directly, not through Program.RunReport, means no host supplies
            // data.
            new EGFRCodon719Report().GeneratePdfReport(Run("codon719.xml"), pdf);
            Assert.Contains("No data found.", PdfText(pdf, 0));
        }

        private static RunFile Run(string example)
        {
            string folder = Path.GetDirectoryName(typeof(ReportTests).Assembly.Location);
            // Climbs parent folders from the test assembly until one contains stubs/examples.
            while (!Directory.Exists(Path.Combine(folder, "stubs", "examples")))
            {
                folder = Path.GetDirectoryName(folder);
            }

            return RunFile.Load(Path.Combine(folder, "stubs", "examples", example));
        }

        private static RunWell Well(string order)
        {
            // One moment per letter, 30000 apart from 5000: 5000, 35000, 65000, and so on.
            string moments = string.Join(" ", order.Select((c, i) => 5000 + 30000 * i));
            return new RunWell { DispensationOrderText = order, DispensationMomentsText = moments };
        }

        private static string Temp(string extension)
        {
            // The "N" format gives 32 hex digits without hyphens.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// The content streams of one page (or of all pages for 0), as Latin-1 text.
        /// </summary>
        private static string PdfText(string path, int page)
        {
            PdfReader reader = new PdfReader(path);
            StringBuilder text = new StringBuilder();
            // PdfReader numbers pages from 1, so page 0 widens the loop to cover 1 through
            // NumberOfPages.
            for (int i = page == 0 ? 1 : page; i <= (page == 0 ? reader.NumberOfPages : page); i++)
            {
                text.Append(Encoding.GetEncoding("ISO-8859-1").GetString(reader.GetPageContent(i)));
            }

            // Closing the reader releases its hold on the file.
            reader.Close();
            return text.ToString();
        }

        /// <summary>
        /// Opens the report rules that EGFRReport keeps protected.
        /// </summary>
        private class Probe : EGFRReport
        {
            /// <summary>
            /// The cast on null selects the constructor overload that takes a Bitmap.
            /// </summary>
            public Probe()
                : base(new EGFRCodon719AssaySetup(), (System.Drawing.Bitmap)null)
            {
            }

            public static void Trim(ref double[] intensities, ref int[] timestamps, int[] moments)
            {
                RemoveAbundantDispensations(ref intensities, ref timestamps, moments);
            }

            public int ValidSetup(IWellData well, out string order, out int[] moments, out int[] momentsWithoutES)
            {
                return GetValidSetup(well, out order, out moments, out momentsWithoutES);
            }

            /// <summary>
            /// The "new" modifier hides the base Analyze so the test can call it publicly.
            /// </summary>
            public new IEGFRAnalysisMethodResult Analyze(IRunData run, int well)
            {
                return base.Analyze(run, well);
            }

            public R[] Types(IEGFRAnalysisResult result)
            {
                return RegionTypes(result);
            }

            public int[] Regions(IEGFRAnalysisResult result, R[] types)
            {
                return WhatRegionIsTheDispensationPartOf(result, types);
            }
        }
    }
}
