using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Sellezo.MelvaRio.Analysis.AnalysisMethods.AQAnalysis;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using Sellezo.MelvaRio.Exceptions;
using Sellezo.MelvaRio.Gui.Base.Reports;
using Sellezo.MelvaRio.Gui.Utils;
using Sellezo.MelvaRio.Interfaces;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR
{
    /// <summary>
    /// An EGFR report where the quality, warnings and frequencies of variant peaks are reported.
    /// </summary>
    public class EGFRAnalysisResultReport : EGFRReport
    {
        /// <summary>
        /// Create an instance of an EGFR result report.
        /// </summary>
        /// <param name="setup">The setup of the assay.</param>
        /// <param name="reportName">The name to save the report as.</param>
        /// <param name="reportDescription">A description of the format and content.</param>
        public EGFRAnalysisResultReport(IEGFRAssaySetupProvider setup, string reportName, string reportDescription)
            : base(setup, reportName, reportDescription)
        {
            // The Format helper emits HTML markup, so the report is written as HTML even though
            // the method is named for PDF.
            Format = new ReportFormat(ReportFormat.Format.HTML);
        }

        private ReportFormat Format { get; set; }

        /// <summary>
        /// Generate a report for an entire MelvaRio Run.
        /// </summary>
        /// <param name="run">The run to generate a report for.</param>
        /// <param name="path">The MelvaRio Run Data path. The extension of the provided path is changed to .html.</param>
        public override void GeneratePdfReport(IRunData run, string path)
        {
            // No exception of any type leaves this method; a failure that ends generation without a
            // file is shown to the user.
            try
            {
                var reportHost = Host as IPlugInReportHost;
                // A host that is not an IPlugInReportHost produces no report and no file.
                if (reportHost != null)
                {
                    try
                    {
                        var cellIds = reportHost.GetCellArrayList();
                        var analysisResults = new Dictionary<int, IEGFRAnalysisMethodResult>();

                        // Add throws on a duplicate cell id, and the outer catch then ends
                        // generation with no file written.
                        foreach (var cellId in cellIds)
                        {
                            analysisResults.Add(cellId, Analyze(run, cellId));
                        }

                        // A null or empty PlateID gives an empty run name in the heading.
                        var runName = !String.IsNullOrEmpty(run.PlateID) ? run.PlateID : String.Empty;
                        {
                            var f = Format;
                            // This heading-only content is kept, followed by the error, only if
                            // GenerateAnalysisResultReport throws a MelvaRioException. On success
                            // it is replaced, not prepended to.
                            var resultReportContent = f.H1_start + Name + @", Run: " + runName + f.H1_end + f.NewLine;

                            try
                            {
                                resultReportContent = GenerateAnalysisResultReport(runName, analysisResults, f);
                            }
                            catch (MelvaRioException exception)
                            {
                                resultReportContent += "Error in EGFR analysis: " + exception.Message + f.NewLine;
                            }

                            // "Run1.dat" becomes "Run1.html". Any existing file at that path is
                            // overwritten.
                            var reportPath = Path.ChangeExtension(path, "html");
                            // Encoding.Unicode writes UTF-16 little-endian with a byte order mark.
                            File.WriteAllText(reportPath, resultReportContent, Encoding.Unicode);
                        }
                    }
                    catch (MelvaRioException exception)
                    {
                        MelvaRioMessageBox.Show("Error in EGFR analysis: " + exception.Message, "Generate Report", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception exception)
            {
                MelvaRioMessageBox.Show("Error when generating report: " + exception.Message, "Generate Report", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Generates a html-based report where the quality, warnings and frequencies of variant peaks are included.
        /// </summary>
        /// <param name="analysisResults">The collected analysis results, which the report is based on.</param>
        /// <param name="runName">The MelvaRio Run Data name/Assay ID to be displayed in the report.</param>
        /// <param name="reportFormat">Convenience methods for handling the report formatting.</param>
        /// <returns>The report as html.</returns>
        protected string GenerateAnalysisResultReport(string runName, Dictionary<int, IEGFRAnalysisMethodResult> analysisResults, ReportFormat reportFormat)
        {
            var bld = new StringBuilder();
            var table = new List<string[]>();
            var tableHeader = new List<string> { "Well", "Var. Pos.", "Quality", "Warnings" };

            // With no results the method returns an empty string, without even a header row.
            if (analysisResults.Count > 0)
            {
                // With CodonChanges present, a column label is the text after '>' in the codon
                // change name. Otherwise the label is looked up in MutationsAndSequencesToAnalyze.
                var shouldShowCodonChangesInReport = AssaySetup.CodonChanges != null ? true : false;
                var wellNrAndFrequencies = new Dictionary<int, Dictionary<string, decimal>>();
                var allPossibleAlleles = new List<string>();

                foreach (var cellIdAnalysisPair in analysisResults)
                {
                    // Wells whose result is null get no frequencies entry, so they get no row.
                    if (cellIdAnalysisPair.Value != null)
                    {
                        var frequencies = new Dictionary<string, decimal>();

                        foreach (var eoAnalysisResult in cellIdAnalysisPair.Value.AnalysisResults)
                        {
                            if (eoAnalysisResult.GetMutationSiteResult() != null)
                            {
                                // Only AQ results supply frequencies.
                                if (eoAnalysisResult is AQAnalysisMethodResult)
                                {
                                    var designSetup = new EGFRAnalysisAssaySetup(AssaySetup);
                                    designSetup.WildType = eoAnalysisResult.GetMutationSiteResult().WildTypeSequence;

                                    var mutationSiteResult = eoAnalysisResult.GetMutationSiteResult();
                                    var fr = mutationSiteResult.FrequencyResult;
                                    var resultAllele = string.Empty;

                                    foreach (var allele in fr)
                                    {
                                        // The wild type allele is skipped, so columns exist only
                                        // for variant alleles.
                                        if (allele.Key != designSetup.WildType)
                                        {
                                            var alleleSequence = eoAnalysisResult.GetAlleleSequence(allele.Key);

                                            if (shouldShowCodonChangesInReport)
                                            {
                                                try
                                                {
                                                    var designName = AssaySetup.CodonChanges[alleleSequence];
                                                    // "rs20903-4_wt_T>G" gives "G".
                                                    resultAllele = designName.Split('>')[1];//designName should be e.g. rs20903-4_wt_T>G, and thus the variant position code should be G
                                                }
                                                catch (MelvaRioException)
                                                {
                                                }
                                            }
                                            else
                                            {
                                                resultAllele = AssaySetup.MutationsAndSequencesToAnalyze[eoAnalysisResult.GetSequenceToAnalyze()];
                                            }

                                            // Within a well the first frequency for a label is
                                            // kept, and later alleles with the same label are
                                            // dropped.
                                            if (!frequencies.ContainsKey(resultAllele))
                                            {
                                                frequencies.Add(resultAllele, allele.Value);
                                            }

                                            // Columns appear in the order labels are first met
                                            // across wells, following dictionary enumeration.
                                            if (!allPossibleAlleles.Contains(resultAllele))
                                            {
                                                allPossibleAlleles.Add(resultAllele);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // A well with no variant frequencies still gets an entry, but AddTableRow
                        // writes no row for it.
                        wellNrAndFrequencies.Add(cellIdAnalysisPair.Key, frequencies);
                    }
                }

                foreach (var allele in allPossibleAlleles)
                {
                    tableHeader.Add(allele + " Frequency (%)");
                }

                // The header row must come first; it also fixes the order in which AddTableRow
                // fills the frequency cells.
                table.Add(tableHeader.ToArray());

                foreach (var wellFrequencies in wellNrAndFrequencies)
                {
                    var wellNr = wellFrequencies.Key;
                    var eoResult = analysisResults[wellNr];
                    // The quality and the marked allele come only from analysis result 0, even
                    // when frequencies came from several results.
                    var mutationResult = eoResult.GetAnalysisResult(0).GetMutationSiteResult();
                    var seqResult = eoResult.AnalysisResults[0];

                    if (mutationResult != null)
                    {
                        var resultAllele = string.Empty;

                        if (shouldShowCodonChangesInReport)
                        {
                            try
                            {
                                var alleleSequence = seqResult.GetAlleleSequence(mutationResult.MutatedSequence);
                                resultAllele = AssaySetup.CodonChanges[alleleSequence];
                                resultAllele = resultAllele.Split('>')[1];//designName should be e.g. rs20903-4_wt_T>G, and thus the variant position code should be G
                            }
                            catch (MelvaRioException)
                            {
                            }
                        }
                        else
                        {
                            resultAllele = AssaySetup.MutationsAndSequencesToAnalyze[seqResult.GetSequenceToAnalyze()];
                        }

                        AddTableRow(eoResult.GetMutationSiteResult(0), "Mutation Site", table, allPossibleAlleles, wellFrequencies, resultAllele, eoResult);
                    }
                }

                reportFormat.ToTable(bld, table);
            }

            return bld.ToString();
        }

        /// <summary>
        /// Help method for adding a new row to a HTML table.
        /// </summary>
        /// <param name="siteResult">The mutation site result to add.</param>
        /// <param name="varPosType">The variant position designation to report.</param>
        /// <param name="table">The table to add the report to.</param>
        /// <param name="allPossibleAlleles">All possible alleles for this assay.</param>
        /// <param name="wellNrAndFrequencies">The frequencies, in percentages, of all alleles.</param>
        /// <param name="resultAllele">The allele that was detected for this site.</param>
        /// <param name="result">The analysis method result from which the mutation site result is based upon.</param>
        protected static void AddTableRow(AQAnalysisResult siteResult, string varPosType, List<string[]> table, List<string> allPossibleAlleles, KeyValuePair<int, Dictionary<string, decimal>> wellNrAndFrequencies, string resultAllele, IEGFRAnalysisMethodResult result)
        {
            // No row is added when the site result is null or the well has no variant frequencies.
            if (siteResult != null && wellNrAndFrequencies.Value.Count > 0)
            {
                var line = new List<string>();
                // Well numbers are mapped to names assuming a 96-well plate layout.
                line.Add(PlateFormat.WellName(PlateFormats.Format96, wellNrAndFrequencies.Key));
                line.Add(varPosType);
                line.Add(siteResult.Quality.Quality.ToString());

                var warnings = new StringBuilder();
                var warningList = siteResult.Quality.Warnings;

                foreach (var warning in warningList)
                {
                    warnings.Append(warning.Message);
                    // Each message is followed by a space, so a non-empty cell ends in a trailing
                    // space.
                    warnings.Append(" ");
                }

                line.Add(warnings.ToString());

                foreach (var allele in allPossibleAlleles)
                {
                    if (wellNrAndFrequencies.Value.ContainsKey(allele))
                    {
                        // Frequencies are stored as fractions. For example, 0.12345 times 100
                        // gives 12.345, which rounds away from zero to 12.35.
                        var freq100 = Math.Round(100 * wellNrAndFrequencies.Value[allele], 2, MidpointRounding.AwayFromZero);
                        var marker = string.Empty;
                        if (allele == resultAllele)
                        {
                            marker = "*";
                        }
                        // en-US fixes '.' as the decimal separator whatever the machine culture.
                        // The detected allele is shown as, for example, "12.35*".
                        line.Add(freq100.ToString(CultureInfo.GetCultureInfo("en-US")) + marker);
                    }
                    else
                    {
                       // "-" marks an allele with no frequency in this well, keeping every row as
                       // wide as the header.
                       line.Add("-");
                    }
                }
                
                table.Add(line.ToArray());
            }
        }
    }
}
