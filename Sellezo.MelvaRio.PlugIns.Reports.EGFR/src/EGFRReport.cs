/*
 * Builds a PDF report for the wells of one run and writes it with iTextSharp. GeneratePdfReport
 * first checks the host application's assembly versions. It then runs Analyze on every well the
 * report host selects and keeps the results in one dictionary. That dictionary feeds both the
 * summary table (AddOverviewResult) and the per-well detail section (AddDetailedResults). A single
 * PyrogramControl and a single HistogramControl are created once and reused for every plot. Each
 * plot clears the control, fills it, renders it to a stream and converts the bitmap into a PDF
 * image through GetPdfImage. The fonts, colours, margins and assay setup are instance state set in
 * the constructor and shared by all drawing methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Sellezo.MelvaRio.BusinessLayer.BusinessObjects;
using Sellezo.MelvaRio.BusinessLayer.Analysis;
using Sellezo.MelvaRio.BusinessLayer.Facade;
using Sellezo.MelvaRio.Exceptions;
using Sellezo.MelvaRio.Gui.Utils;
using Sellezo.MelvaRio.Gui.UserControls.PyroPlot;
using Sellezo.MelvaRio.Gui.UserControls.PyroChartControl;
using Sellezo.MelvaRio.Interfaces;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.Utils;
using Sellezo.MelvaRio.PlugIns.Analysis;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Properties;
using Sellezo.MelvaRio.Utils;
using Sellezo.MelvaRio.PlugIns;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Analysis.AnalysisSteps;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
using iTextSharp.text;
using iTextSharp.text.pdf;

using Colors = Sellezo.MelvaRio.Utils.Colors;
using Color = System.Drawing.Color;

namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR
{
    /// <summary>
    /// EGFR report plugin
    /// </summary>
    public abstract class EGFRReport : IPlugInReport, IPlugIn
    {
        #region Private Fields

        /// <summary>
        /// Number of decimals passed to GetMutationFrequency, so the summary table and the detail
        /// table show the frequency with the same precision.
        /// </summary>
        private static int nrOfFreqDecimals = 1;

        /// <summary>
        /// Times fonts built once in the constructor and reused by every table and paragraph. The
        /// number in each name is the point size.
        /// </summary>
        protected Font textFont_6;
        protected Font textFont_6_italics;
        protected Font textFont_8;
        protected Font textFont_8_bold;
        protected Font textFont_10;
        protected Font textFont_10_bold;
        protected Font titleTextFont;
        protected Font headerTextFont;

        #endregion

        #region Construction and Initializing

        /// <summary>
        /// Version of the plugin
        /// </summary>
        private string GetPlugInVersion()
        {
            // Get the version of the report plugin
            Version thisAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
            return thisAssemblyVersion.ToString(3);
        }

        /// <summary>
        /// Version of the main application
        /// </summary>
        private string GetApplicationVersion()
        {
            // RequiredVersion is set in the constructor, but subclasses can overwrite or clear it
            // through the protected setter, so null is still handled.
            if (RequiredVersion == null)
            {
                // If null, the version is unknown
                return "Unknown";
            }

            // Get the application version
            return RequiredVersion.ToString(3);
        }

        /// <summary>
        /// EGFR report constructor
        /// </summary>
        /// <param name="setup">setup provider</param>
        /// <param name="reportName">name of the report</param>
        /// <param name="reportDescription">description of the report</param>
        public EGFRReport(IEGFRAssaySetupProvider setup, string reportName, string reportDescription)
            : this(setup, null)
        {
            // The chained constructor has already run and set Name and Description from the setup.
            // These lines overwrite them, and AssayPicture stays null. Version is set only on this
            // path. The other constructor leaves it null.
            Name = reportName;
            Description = reportDescription;
            Version = GetPlugInVersion();
        }

        /// <summary>
        /// RGB colour given to the title and header fonts in the constructor. It must be set before
        /// those fonts are created, because they capture it.
        /// </summary>
        protected iTextSharp.text.BaseColor ApplicationColor { get; set; }

        /// <summary>
        /// Initialize an EGFRReport
        /// </summary>
        /// <param name="setup">The setup to use in the report</param>
        public EGFRReport(IEGFRAssaySetupProvider setup, System.Drawing.Bitmap assayPicture)
        {
            // Initialize colors and fonts
            ApplicationColor = new iTextSharp.text.BaseColor(27,48,103);
            // FontFactory.GetFont is resolved here, once per font, so the drawing code never looks
            // fonts up itself.
            textFont_6 = FontFactory.GetFont("Times", 6, Font.NORMAL);
            textFont_6_italics = FontFactory.GetFont("Times", 6, Font.ITALIC);
            textFont_8 = FontFactory.GetFont("Times", 8, Font.NORMAL);
            textFont_8_bold = FontFactory.GetFont("Times", 8, Font.BOLD);
            FontFactory.GetFont("Times", 8, Font.ITALIC);
            textFont_10 = FontFactory.GetFont("Times", 10, Font.NORMAL);
            textFont_10_bold = FontFactory.GetFont("Times", 10, Font.BOLD);
            FontFactory.GetFont("Times", 12, Font.NORMAL);
            FontFactory.GetFont("Times", 12, Font.BOLD);
            FontFactory.GetFont("Times", 8, Font.BOLD);
            // The title and header fonts take ApplicationColor, which is why it is assigned first.
            titleTextFont = FontFactory.GetFont("Times", 16, Font.BOLD, ApplicationColor);
            headerTextFont = FontFactory.GetFont("Times", 20, Font.BOLD, ApplicationColor);
            // Name and Description default to the setup's own values. The three-argument
            // constructor replaces them afterwards.
            this.Name = setup.Name;
            this.Description = setup.Description;
            // AssaySetup must be non-null for report generation: GetValidSetup, the overview and
            // the histograms read it without a null check.
            AssaySetup = setup;
            AssayPicture = assayPicture;
            // This version serves two purposes. VerifyAssemblyVersions compares it with the host's
            // referenced assemblies, and Analyze passes it into EGFRAnalysisMethod.
            RequiredVersion = new Version(2, 0, 8);
        }

        #endregion

        #region IPlugIn Implementation

        #region Public Properties

        #region Dynamic Properties

        /// <summary>
        /// The plugin host
        /// </summary>
        public IPlugInHost Host { get; set; }

        #endregion

        #region Static Properties

        /// <summary>
        /// The name of the plugin
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// The description of the plugin
        /// </summary>
        public string Description { get; protected set; }

        /// <summary>
        /// Name of Author of plugin, may be null.
        /// </summary>
        public string Author { get; protected set; }

        /// <summary>
        /// Version of plugin, may be null.
        /// </summary>
        public string Version { get; protected set; }

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Generate a report in string format
        /// </summary>
        /// <returns></returns>
        public string GenerateReport()
        {
            // The string output is always empty. The report exists only as the PDF written by
            // GeneratePdfReport.
            return String.Empty;
        }

        /// <summary>
        /// Initialize the plugin
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Generate a pdf report from an EGFR run
        /// </summary>
        /// <param name="run">Run with EGFR wells</param>
        /// <param name="path">File path</param>
        public virtual void GeneratePdfReport(IRunData run, String path)
        {
            // Check that MelvaRio version is correct
            Boolean correctVersion = VerifyAssemblyVersions(RequiredVersion);
            // On a mismatch the user gets a warning and the method returns before any file is
            // created or touched.
            if (!correctVersion)
            {
                MelvaRioMessageBox.Show(EGFRWarningMessages.WrongVersionOfMainApp,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // Gray background for the header row of the summary table.
            Color headerColor = Color.Gray;

            // Create the doc
            iTextSharp.text.Document document = null;
            PdfWriter writer = null;
            try
            {
                // Margins are the protected fields below, in PDF points. Subclasses can change
                // them before this call.
                document = new iTextSharp.text.Document(PageSize.A4, leftMargin, rightMargin, topMargin, bottomMargin);
                // FileMode.Create overwrites an existing file at the path. If the file cannot be
                // opened, the catch below shows a message and the method returns without writing
                // anything.
                writer = PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create));

                // The page event object receives the plate ID and both version strings. It is
                // attached before document.Open so that it sees every page.
                CustomPageEvents customPageEvents = new CustomPageEvents(run.PlateID, GetPlugInVersion(), GetApplicationVersion());
                writer.PageEvent = customPageEvents;
                // With StrictImageSequence, iText places images in the order they are added
                // instead of moving one that does not fit behind later text. This keeps each plot
                // next to its well information.
                writer.StrictImageSequence = true;
                // No passwords are given. Only printing and copying are flagged as permitted.
                writer.SetEncryption(false, null, null, PdfWriter.AllowPrinting | PdfWriter.AllowCopy);
                // Open must come after the writer and its settings are attached. Content added
                // before Open is not written.
                document.Open();
            }
            catch
            {
                DisplayMessageBoxCannotSaveDocument();
                return;
            }

            try
            {
                // Without a report host there is no list of wells, so the PDF gets only a single
                // error paragraph.
                IPlugInReportHost reportHost = Host as IPlugInReportHost;
                if (reportHost != null)
                {
                    try
                    {
                        document.Add(new Phrase(8, Description, headerTextFont));
                        document.Add(new Phrase(10, Chunk.Newline));

                        // The keyword and keyword font arguments are passed through, but the
                        // message is written in textFont_6 as one phrase.
                        AddOnlyValidWithRalsatraKitsMessage(document, "", textFont_6, textFont_6_italics);

                        document.Add(Chunk.Newline);
                        document.Add(Chunk.Newline);

                        // Add run info
                        document.Add(GetTextTable("Run Info", titleTextFont));
                        // If the run is not an IRun, the cast gives null and GetRunInfoTable
                        // returns an empty two-column table.
                        document.Add(GetRunInfoTable(run as IRun));

                        // Get all the cells that EGFR should be applied on.
                        int[] cellArr = reportHost.GetCellArrayList();

                        // Store the results in a dictionary to facilitate multiple reading/writing
                        Dictionary<int, IEGFRAnalysisMethodResult> analysisResults = new Dictionary<int, IEGFRAnalysisMethodResult>();

                        // Fill the result table
                        foreach (int wellNr in cellArr)
                        {
                            // Dictionary.Add throws on a duplicate well number. That exception is
                            // not a MelvaRioException, so the outer handler prints it.
                            analysisResults.Add(wellNr, Analyze(run, wellNr));
                        }

                        // Pyrogram
                        PyrogramControl pyrogram = new PyrogramControl();                        
                        pyrogram.BackColor = Color.White;
                        pyrogram.Pyrogram.Color = Sellezo.MelvaRio.Utils.Colors.PyrogramColor;
                        pyrogram.VariableRegionPlot.Color = Sellezo.MelvaRio.Utils.Colors.VariablePositionColor;

                        // Histogram
                        var histogram = new HistogramControl();
                        histogram.BackColor = Color.White;
                        histogram.Histogram.Color = Sellezo.MelvaRio.Utils.Colors.PyrogramColor;
                        histogram.VariableRegionPlot.Color = Sellezo.MelvaRio.Utils.Colors.VariablePositionColor;
                        histogram.Margin = new System.Windows.Forms.Padding(3);

                        // Assay setup picture
                        document.Add(Chunk.Newline);
                        document.Add(Chunk.Newline);
                        document.Add(new Phrase("Assay Setup", titleTextFont));
                        document.Add(Chunk.Newline);

                        // The picture is given only through the two-argument constructor. Without
                        // it, the heading is followed directly by the theoretical histogram.
                        if (AssayPicture != null)
                        {
                            iTextSharp.text.Image imageAssaySetup = GetPdfImage(AssayPicture, System.Drawing.Imaging.ImageFormat.Jpeg);
                            // ScaleToFit keeps the aspect ratio, so the image fits inside 400 by
                            // 50 points.
                            imageAssaySetup.ScaleToFit(400, 50);
                            document.Add(imageAssaySetup);
                        }

                        AddTheoreticalHistogram(document, histogram, "Theoretical Histogram of Wild Type", textFont_10);

                        // Add overview result  
                        PdfPTable resultsTextTable = GetTextTable("Summary", titleTextFont);
                        document.Add(resultsTextTable);

                        // Null analysis results produce no row in the summary.
                        AddOverviewResult(run, headerColor, document, analysisResults);

                        PdfPTable regionTable = GetTextTable(EGFRWarningMessages.ReferToHandbookNote, textFont_8);
                        document.Add(regionTable);
                        
                        // Add detailed results
                        if (writer.CurrentPageNumber == 1)
                        {
                            document.NewPage();
                        }
                        
                        document.Add(new Phrase("Detailed Results", titleTextFont));
                        document.Add(Chunk.Newline);

                        // The writer is passed along so that the detail section can check the
                        // current page number before forcing breaks.
                        AddDetailedResults(run, document, analysisResults, pyrogram, histogram, writer);
                    }
                    catch (MelvaRioException exception)
                    {
                        // The application's own exception type is written into the PDF as a
                        // message and generation stops. The finally block still closes the
                        // document, so a partial report is saved.
                        document.Add(new Paragraph("Error in EGFR analysis: " + exception.Message));

                    }
                }
                else
                {
                    document.Add(new Paragraph("Error when generating pdf: No data found."));
                }
            }
            catch (Exception exception)
            {
                // Any other exception is written with its full ToString text, including the stack
                // trace, and the partial document is still closed and saved.
                document.Add(new Paragraph("Error when generating pdf: " + exception));
            }
            finally
            {
                // Closing the document flushes the content through the writer and finishes the PDF
                // file.
                document.Close();
            }
        }

        private void AddOnlyValidWithRalsatraKitsMessage(Document document, string keyword, Font textFont, Font keywordFont)
        {
            // The text is composed from the report name and the setup's product data. See
            // GetOnlyValidWithRalsatraKitsMessage.
            string message = GetOnlyValidWithRalsatraKitsMessage();

            document.Add(new Phrase(message, textFont));
        }

        /// <summary>
        /// Dispose the plugin
        /// </summary>
        public void Dispose()
        {
            // No disposing is needed
        }

        #endregion

        #endregion

        /// <summary>
        /// Returns one summary sentence for the whole run log, or an empty string when the run has
        /// no events or none of them is a warning or error.
        /// </summary>
        protected static string GetRunLogWarnings(IRun run)
        {
            string warning = String.Empty;

            // Check for warnings and errors from the run
            IEvent[] events = run.GetEvents();

            Boolean bError = false;
            Boolean bWarning = false;

            // GetEvents may return null. That is treated the same as a run with no events.
            if (events != null)
            {
                foreach (IEvent tempEvent in events)
                {
                    // FatalError counts as an error, so it produces the same message as Error.
                    if (tempEvent.Severity == EventSeverity.Error || tempEvent.Severity == EventSeverity.FatalError)
                    {
                        bError = true;
                    }

                    if (tempEvent.Severity == EventSeverity.Warning)
                    {
                        bWarning = true;
                    }
                }
            }

            // Errors take precedence. A run with both errors and warnings reports only the error
            // message.
            if (bError)
            {
                warning = EGFRWarningMessages.ErrorsDuringRun;
            }
            else if (bWarning)
            {
                warning = EGFRWarningMessages.WarningsDuringRun;
            }

            return warning;
        }

        /// <summary>
        /// The message stating which kits the report is valid with
        /// </summary>
        /// <returns>Message to be used in report</returns>
        protected string GetOnlyValidWithRalsatraKitsMessage()
        {
            // The resource string is filled with the report name, the product name and the catalog
            // number, in that order, as arguments 0, 1 and 2.
            return (String.Format(EGFRWarningMessages.OnlyValidWithRalsatraKits, Name, AssaySetup.ProductName, AssaySetup.CatalogNumber));
        }

        /// <summary>
        /// Get a table with text
        /// </summary>
        /// <param name="text">The text</param>
        /// <param name="font">Font type</param>
        /// <returns>A pdfPTable with the informative text</returns>
        protected PdfPTable GetTextTable(String text, Font font)
        {
            // A one-column, borderless table with a white cell, used as a heading or note line
            // with fixed spacing before and after.
            PdfPTable textTable = new PdfPTable(1);
            textTable.SpacingAfter = 5;
            textTable.SpacingBefore = 1;
            textTable.HorizontalAlignment = Element.ALIGN_LEFT;
            // With NoWrap, the text stays on one line inside the cell.
            textTable.DefaultCell.NoWrap = true;
            textTable.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_MIDDLE;
            // SplitRows false keeps a row from being split across a page break.
            textTable.SplitRows = false;

            // The cell gets its own background here, so the default-cell settings above apply only
            // to cells added through AddCell(string) or AddCell(Phrase).
            PdfPCell tempCell = GetCell(text, Color.White, font);
            tempCell.BorderWidth = 0;

            textTable.AddCell(tempCell);

            return textTable;
        }

        /// <summary>
        /// Two-column label/value table with a 30/70 width split. Rows for optional run properties
        /// appear only when those properties are set.
        /// </summary>
        protected virtual PdfPTable GetRunInfoTable(IRun run)
        {
            float[] colWidths = { 0.3f, 0.7f };
            // A null run leaves the table with no cells, and it still reaches the document.
            PdfPTable runDataTable = new PdfPTable(colWidths);

            if (run != null)
            {
                runDataTable.SpacingBefore = 0;
                runDataTable.HorizontalAlignment = Element.ALIGN_LEFT;
                runDataTable.WidthPercentage = 80;
                runDataTable.AddCell(new Phrase("Run Name", textFont_10));
                runDataTable.AddCell(new Phrase(run.Name, textFont_10));
                runDataTable.AddCell(new Phrase("Operator", textFont_10));
                runDataTable.AddCell(new Phrase(run.CreatedBy, textFont_10));
                runDataTable.AddCell(new Phrase("Run Date/Time", textFont_10));
                runDataTable.AddCell(new Phrase(run.StartDate.ToString(), textFont_10));

                // The instrument setup is read twice. Its row is added only when one is present.
                if (run.GetInstrumentSetup() != null)
                {
                    runDataTable.AddCell(new Phrase("Instrument Method", textFont_10));
                    runDataTable.AddCell(new Phrase(run.GetInstrumentSetup().Name, textFont_10));
                }

                // The run note and the analysis note are joined, each ending with a newline. Their
                // row is added after the ID rows, not where the text is collected.
                StringBuilder notes = new StringBuilder();

                if (!String.IsNullOrEmpty(run.Note))
                {
                    notes.AppendLine(run.Note);
                }

                if (!String.IsNullOrEmpty(run.AnalysisNote))
                {
                    notes.AppendLine(run.AnalysisNote);
                }

                if (!String.IsNullOrEmpty(run.PlateID))
                {
                    runDataTable.AddCell(new Phrase("Plate ID", textFont_10));
                    runDataTable.AddCell(new Phrase(run.PlateID, textFont_10));
                }

                if (!String.IsNullOrEmpty(run.Barcode))
                {
                    runDataTable.AddCell(new Phrase("Barcode", textFont_10));
                    runDataTable.AddCell(new Phrase(run.Barcode, textFont_10));
                }

                if (!String.IsNullOrEmpty(run.ReagentID))
                {
                    runDataTable.AddCell(new Phrase("Reagent ID", textFont_10));
                    runDataTable.AddCell(new Phrase(run.ReagentID, textFont_10));
                }

                // Shown only when at least one of the two notes is non-empty.
                if (notes.Length > 0)
                {
                    runDataTable.AddCell(new Phrase("Run Note", textFont_10));
                    runDataTable.AddCell(new Phrase(notes.ToString(), textFont_10));
                }

                // If Errors or Warnings, add one more row to inform the user
                string logWarning = GetRunLogWarnings(run);

                // The warning cell spans both columns and uses the bold font, so it stands apart
                // from the label/value rows.
                if (!String.IsNullOrEmpty(logWarning))
                {
                    PdfPCell logWarningCell = new PdfPCell(new Phrase(logWarning, textFont_10_bold));
                    logWarningCell.Colspan = 2;
                    runDataTable.AddCell(logWarningCell);
                }
            }

            return runDataTable;
        }

        /// <summary>
        /// Writes the summary table: one row per well that has a non-null analysis result. The
        /// column set depends on whether the assay setup provides the codon and amino-acid
        /// substitution maps.
        /// </summary>
        protected void AddOverviewResult(IRunData run, Color headerColor, Document document, Dictionary<int, IEGFRAnalysisMethodResult> analysisResults)
        {
            // One warning icon, 12 by 12 points, is shared by every flagged row and by the legend
            // below the table.
            iTextSharp.text.Image errorImage = GetPdfImage(Resources.Warning, System.Drawing.Imaging.ImageFormat.Png);
            errorImage.ScaleToFit(12, 12);

            // These flags are true when the map is absent. The optional column is shown only when
            // the flag is false.
            bool codonChange = AssaySetup.CodonChanges == null;
            bool aminoAcid = AssaySetup.AminoAcidSubstitutions == null;

            float[] colWidths;
            // Four layouts give 5, 6 or 7 relative widths. The four fixed columns and the Info
            // column are always present. For example, with both maps present: Well, Sample ID,
            // Result, Frequency, Nucleotide, Amino Acid, Info.
            if (!codonChange && !aminoAcid)
            {
                colWidths = new float[] { 0.07f, 0.14f, 0.25f, 0.13f, 0.17f, 0.17f, 0.07f };
            }
            else if (!codonChange && aminoAcid)
            {
                colWidths = new float[] { 0.07f, 0.14f, 0.25f, 0.13f, 0.17f, 0.07f }; 
            }
            else if (codonChange && aminoAcid)
            {
                colWidths = new float[] { 0.07f, 0.14f, 0.25f, 0.13f, 0.07f }; 
            }
            else
            {
                colWidths = new float[] { 0.07f, 0.14f, 0.25f, 0.13f, 0.17f, 0.07f }; 
            }

            // The column count is taken from the chosen width array, so the header cells below
            // must match it one to one.
            PdfPTable resultTable = new PdfPTable(colWidths.Length);
            resultTable.HorizontalAlignment = Element.ALIGN_LEFT;
            resultTable.DefaultCell.NoWrap = true;
            resultTable.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_MIDDLE;
            resultTable.SplitRows = false;

            resultTable.SetWidths(colWidths);

            resultTable.AddCell(GetCell("Well", headerColor, textFont_10_bold));
            resultTable.AddCell(GetCell("Sample ID", headerColor, textFont_10_bold));
            resultTable.AddCell(GetCell("Result", headerColor, textFont_10_bold));
            resultTable.AddCell(GetCell("Frequency [% units]", headerColor, textFont_10_bold));

            // Header cells are added in the same order as the data cells at the end of the loop.
            // The optional columns sit between Frequency and Info.
            if (!codonChange)
            {
                resultTable.AddCell(GetCell("Nucleotide Substitution", headerColor, textFont_10_bold));
            }
            if (!aminoAcid)
            {
                resultTable.AddCell(GetCell("Amino Acid Substitution", headerColor, textFont_10_bold));
            }

            resultTable.AddCell(GetCell("Info", headerColor, textFont_10_bold));

            // Loop through all the well results for this analysis
            int wellNr;
            IEGFRAnalysisMethodResult overallResult;
            MutationSiteAnalysisResult mutationSiteAnalysisResult;

            // errorInAnalysis describes the current row. warningInAnalysis collects the flags of
            // all rows to decide whether the icon legend is needed.
            bool errorInAnalysis = false;
            bool warningInAnalysis = false;

            foreach (KeyValuePair<int, IEGFRAnalysisMethodResult> hashResult in analysisResults)
            {
                // Reset per well so that a null result, which adds no row, cannot carry over a
                // flag from the previous well.
                errorInAnalysis = false;
                wellNr = hashResult.Key;
                overallResult = hashResult.Value;
                
                if (overallResult != null)
                {
                    // Every cell starts with the failed colour and empty content. This is the
                    // layout kept when the well has no mutation site result.
                    PdfPCell wellCell = GetCell(PlateFormat.WellName(PlateFormats.Plate384PolarityReversed, wellNr), failedColor, textFont_8);
                    PdfPCell sampleIDCell = GetCell(run.GetWellInfoSampleNote(wellNr), failedColor, textFont_8);
                    PdfPCell resultCell = GetCell(failedColor);
                    PdfPCell freqCell = GetCell(failedColor);
                    PdfPCell codonCell = null;
                    if (!codonChange)
                    {
                        codonCell = GetCell(failedColor);
                    }
                    PdfPCell aminoCell = null;
                    if (!aminoAcid)
                    {
                        aminoCell = GetCell(failedColor);
                    }

                    PdfPCell infoCell = GetCell(failedColor);

                    // Only the first mutation site (index 0) of the well is summarized.
                    mutationSiteAnalysisResult = overallResult.GetMutationSiteResult(0);
                    Color backgroundColor = failedColor;

                    if (mutationSiteAnalysisResult != null)
                    {
                        // The row colour follows the site result: wild type, mutation, potential
                        // mutation, or failed for anything else.
                        backgroundColor = GetBackgroundColor(mutationSiteAnalysisResult);

                        wellCell.BackgroundColor = new iTextSharp.text.BaseColor(backgroundColor.ToArgb());
                        sampleIDCell.BackgroundColor = new iTextSharp.text.BaseColor(backgroundColor.ToArgb());

                        // The cells are rebuilt with the row colour. The BackgroundColor
                        // assignments just above are replaced by these new objects.
                        wellCell = GetCell(PlateFormat.WellName(PlateFormats.Plate384PolarityReversed, wellNr), backgroundColor, textFont_8);
                        sampleIDCell = GetCell(run.GetWellInfoSampleNote(wellNr), backgroundColor, textFont_8);
                        resultCell = GetCell(backgroundColor);
                        freqCell = GetCell(backgroundColor);
                        
                        if (!codonChange)
                        {
                            codonCell = GetCell(backgroundColor);
                        }

                        if (!aminoAcid)
                        {
                            aminoCell = GetCell(backgroundColor);
                        }

                        infoCell = GetCell(backgroundColor);

                        // Failed quality always shows "Failed Analysis". Otherwise the result flag
                        // chooses the content. A flag other than the three handled here leaves the
                        // result cell empty but coloured.
                        if (mutationSiteAnalysisResult.Quality.Quality != Quality.Failed)
                        {
                            switch (mutationSiteAnalysisResult.Result)
                            {
                                case MutationSiteResultFlag.WildType:
                                    resultCell = GetCell("Wildtype", wildTypeColor, textFont_8);
                                    break;

                                case MutationSiteResultFlag.Mutation:
                                case MutationSiteResultFlag.PotentialMutation:

                                    // Mutation and potential mutation share one branch. Only the
                                    // colour and the label text differ.
                                    Color mutationColor = mutationSiteAnalysisResult.Result == MutationSiteResultFlag.Mutation ? 
                                        this.mutationColor : this.potentialMutationColor;

                                    String mutationResult = mutationSiteAnalysisResult.Result == MutationSiteResultFlag.Mutation ? 
                                        EGFRWarningMessages.Mutation : EGFRWarningMessages.PotentialMutation;

                                    String mutationFrequency = mutationSiteAnalysisResult.GetMutationFrequency(nrOfFreqDecimals).ToString();
                                    
                                    // The mutated sequence is turned into an allele sequence,
                                    // which is used as the lookup key for both substitution maps.
                                    String alleleSequence = overallResult.AnalysisResults[0].GetAlleleSequence(mutationSiteAnalysisResult.MutatedSequence);
                                    if (!codonChange)
                                    {
                                        string codonSubst = AssaySetup.CodonChanges[alleleSequence];
                                        codonCell = GetCell(codonSubst, mutationColor, textFont_8);                                                         
                                    }
                                    if (!aminoAcid)
                                    {
                                        string aminoSubst = AssaySetup.AminoAcidSubstitutions[alleleSequence];
                                        aminoCell = GetCell(aminoSubst, mutationColor, textFont_8);
                                    }

                                    resultCell = GetCell(mutationResult, mutationColor, textFont_8);
                                    freqCell = GetCell(mutationFrequency, mutationColor, textFont_8);
                                    break;                                                                                          
                            }

                            // Add error marker if analysis has warnings or failed
                            if (mutationSiteAnalysisResult.Quality.Quality != Quality.Ok)
                            {
                                errorInAnalysis = true;
                            }
                        }
                        else
                        {
                            resultCell = GetCell("Failed Analysis", backgroundColor, textFont_8);
                            errorInAnalysis = true;
                        }
                    }
                    else
                    {
                        resultCell = GetCell("Failed Analysis", backgroundColor, textFont_8);
                        errorInAnalysis = true;
                    }

                    // The icon cell replaces the empty Info cell in the row's background colour.
                    if (errorInAnalysis)
                    {
                        infoCell = GetCell(errorImage, backgroundColor);
                    }

                    // Cells are added in header order. For every row, the number of cells added
                    // must equal the column count, otherwise the rows shift.
                    resultTable.AddCell(wellCell);
                    resultTable.AddCell(sampleIDCell);
                    resultTable.AddCell(resultCell);
                    resultTable.AddCell(freqCell);
                    if (!codonChange)
                    {
                        resultTable.AddCell(codonCell);
                    }
                    if (!aminoAcid)
                    {
                        resultTable.AddCell(aminoCell);
                    }
                    resultTable.AddCell(infoCell);
                }

                // This runs for every entry, including null results, whose flag stays false after
                // the reset.
                warningInAnalysis |= errorInAnalysis;
            }

            document.Add(resultTable);

            // The legend that explains the icon is added only when at least one row shows it.
            if (warningInAnalysis)
            {
                // Two borderless columns: the icon in 5 percent of the width and the explanation
                // text in the rest.
                PdfPTable infoSymbolTable = new PdfPTable(2);
                float[] infoSymbolColWidths = { 0.05f, 0.95f };

                infoSymbolTable.HorizontalAlignment = Element.ALIGN_LEFT;
                infoSymbolTable.DefaultCell.NoWrap = true;
                infoSymbolTable.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_MIDDLE;
                infoSymbolTable.SplitRows = false;

                infoSymbolTable.SetWidths(infoSymbolColWidths);
                infoSymbolTable.SpacingBefore = 2;

                PdfPCell infoSymbolCell = GetCell(errorImage, Color.White);
                infoSymbolCell.BorderWidth = 0;

                PdfPCell infoSymbolMessage = GetCell(EGFRWarningMessages.WarningSignExplanation, Color.White, textFont_8);
                infoSymbolMessage.BorderWidth = 0;

                infoSymbolTable.AddCell(infoSymbolCell);
                infoSymbolTable.AddCell(infoSymbolMessage);

                document.Add(infoSymbolTable);
            }
        }

        /// <summary>
        /// Maps a site result to its row colour. Failed quality, and any flag other than wild type,
        /// mutation or potential mutation, keep failedColor.
        /// </summary>
        protected Color GetBackgroundColor(MutationSiteAnalysisResult EGFRResult)
        {
            Color backgroundColor = failedColor;

            if (EGFRResult.Quality.Quality != Quality.Failed)
            {
                if (EGFRResult.Result == MutationSiteResultFlag.WildType)
                {
                    backgroundColor = wildTypeColor;

                }
                else if (EGFRResult.Result == MutationSiteResultFlag.Mutation)
                {
                    backgroundColor = mutationColor;

                }
                else if (EGFRResult.Result == MutationSiteResultFlag.PotentialMutation)
                {
                    backgroundColor = potentialMutationColor;
                }
            }

            return backgroundColor;
        }

        /// <summary>
        /// Writes one block per well: well info, pyrogram, result table and a separator line. It
        /// forces page breaks from counts of "clean" wells (Ok wild type, or no site result) and
        /// other wells, so that a page holds at most three clean wells, or two wells once any
        /// non-clean well is among them.
        /// </summary>
        protected void AddDetailedResults(IRunData run, Document document, Dictionary<int, IEGFRAnalysisMethodResult> analysisMethodResults, PyrogramControl pyrogram, 
            HistogramControl histogram, PdfWriter writer)
        {
            // Keep track of number of pyrograms added to be able to
            // do page breaks.
            int groupCount = 0;
            int failureCount = 0;
            // The first detail page is page 2, because GeneratePdfReport forces a break after the
            // summary when it still fits on page 1.
            int detailPageNumber = 2;

            foreach (KeyValuePair<int, IEGFRAnalysisMethodResult> hashResult in analysisMethodResults)
            {
                int wellNr = hashResult.Key;
                
                // Wells with no analysis result, or no first analysis result, get no detail block
                // and do not change the page counts.
                if (hashResult.Value == null)
                {
                    continue;
                }

                IEGFRAnalysisResult result = hashResult.Value.GetAnalysisResult(0);

                if (result == null)
                {
                    continue;
                }

                // The mutation site result decides whether the well counts as clean or not for
                // paging.
                MutationSiteAnalysisResult mutation = result.GetMutationSiteResult();

                // save group and failure counts before increment to ensure that group and
                // failure count are on same page, and that it does not need adjusting with regard
                // to the size of the data that is going to be added.
                int preGroupCount = groupCount;
                int preFailureCount = failureCount;

                // The current well is counted in advance with the same rule used after drawing (Ok
                // wild type or null is clean), to decide whether it still fits in the current
                // group.
                if (mutation != null)
                {
                    if (mutation.Result == MutationSiteResultFlag.WildType && mutation.Quality.Quality == Quality.Ok)
                    {
                        preGroupCount++;
                    }
                    else
                    {
                        preFailureCount++;
                    }
                }
                else
                {
                    preGroupCount++;
                }

                // Check if another page break is needed
                if (preGroupCount + preFailureCount > 2)
                {
                    if (preGroupCount > 3 || preFailureCount != 0)
                    {
                        // After a break, both counts start again from zero. The current well is
                        // then counted at the end of this iteration as the first well of the new
                        // group.
                        groupCount = 0;
                        failureCount = 0;

                        // A page is forced only when the writer is still on the page number held
                        // in detailPageNumber, which starts at 2, the first detail page, and moves
                        // up one per break. If the content has already flowed onto another page, no
                        // page is forced.
                        if (writer.CurrentPageNumber == detailPageNumber)
                        {
                            document.NewPage();
                        }
                        // Incremented on every break decision, whether or not a page was actually
                        // forced.
                        detailPageNumber++;
                    }
                }

                // Well Info
                if (run is IRun)
                {
                    document.Add(WellInfoParagraph(run as IRun, wellNr));
                }

                // Pyrogram            
                AddPyrogram(run, result, document, wellNr, pyrogram);
                document.Add(Chunk.Newline);
                
                AddResultTables(document, result);            

                // Horizontal line that separes each well
                Paragraph lineP = new Paragraph("");
                // A fixed line of underscores followed by two blank lines separates one well's
                // block from the next.
                lineP.Add(new Chunk("_____________________________________________________________________________"));
                lineP.Add(Chunk.Newline);
                lineP.Add(Chunk.Newline);                
                document.Add(lineP);

                // Same clean/non-clean rule as the advance count above. Now that the block has
                // been drawn, the real counts are updated.
                if (mutation != null)
                {
                    if (mutation.Result == MutationSiteResultFlag.WildType && mutation.Quality.Quality == Quality.Ok)
                    {
                        groupCount++;
                    }
                    else
                    {
                        failureCount++;
                    }
                }
                else
                {
                    groupCount++;
                }
            }
        }

        /// <summary>
        /// Draws the histogram the setup's wild-type sequence should give with the setup's
        /// dispensation order. Nothing is added when the setup has no dispensation order.
        /// </summary>
        protected virtual void AddTheoreticalHistogram(Document document, HistogramControl histogram, string title, Font font)
        {
            if (!String.IsNullOrEmpty(AssaySetup.DispensationOrder))
            {
                string dispensationOrder = AssaySetup.DispensationOrder;
                document.Add(new Phrase(title, font));
                document.Add(Chunk.Newline);
                histogram.Clear();
                histogram.Title = "";
  
                // Returns one pair of heights per dispensation. Its count sets the number of bars.
                List<ValuePair<float, float>> theoreticalHistogram = BaseAnalysis.GetTheoreticalPeakHeights(WildType, dispensationOrder);
                
                // One extra x position is reserved for a padding bar. Example with three
                // dispensations: x = 0.5, 1.5, 2.5, 3.5, and the last is then moved to 2.5 + 0.24
                // = 2.74.
                double[] xValues = new double[theoreticalHistogram.Count + 1];

                for (int counter = 0; counter < xValues.Length; counter++)
                {
                    xValues[counter] = counter + 0.5;
                }
                histogram.Histogram.Width = 0.5f;

                xValues[xValues.Length - 1] = xValues[xValues.Length - 2] + 0.24f;
                // A zero-height pair and a trailing space are appended, so the heights and the
                // dispensation labels also have count + 1 entries and match the x array.
                theoreticalHistogram.Add(new ValuePair<float, float>(0, 0));
                dispensationOrder = dispensationOrder + " ";

                histogram.SetIntensities(xValues, dispensationOrder, theoreticalHistogram);
                
                // The control is rendered at 1000 by 200 pixels. The stream is rewound before
                // decoding, because rendering leaves its position at the end.
                System.IO.MemoryStream histogramStream = histogram.GetImageStream(1000, 200);
                histogramStream.Position = 0;
                System.Drawing.Image histogramImage = System.Drawing.Image.FromStream(histogramStream);
                iTextSharp.text.Image histogramIText = GetPdfImage(histogramImage, System.Drawing.Imaging.ImageFormat.Png);
                // Scaled to fit 400 by 80 points with the aspect ratio kept.
                histogramIText.ScaleToFit(400, 80);
                document.Add(histogramIText);
                // Safe to dispose right after adding, because GetPdfImage has already copied the
                // encoded bytes into the iText image.
                histogramImage.Dispose();
                histogramStream.Dispose();
            }
        }

        /// <summary>
        /// Draws the expected histogram for the analysed sequence, with the variable region's bars
        /// rebuilt as a mix of the wild-type and mutation alternatives, weighted by their measured
        /// frequencies.
        /// </summary>
        protected virtual void AddResultCombination(Document document, HistogramControl histogram, 
            IEGFRAnalysisResult result, string wildType, string mutation, string title, Font font)
        {
            if (result != null)
            {
                // Only add this if correct dispensation order was found in analysis result.
                string dispensationOrder = result.GetDispensationOrder();
                // Without a dispensation order in the result, no heading or histogram is added.
                if (!String.IsNullOrEmpty(dispensationOrder))
                {
                    string alleleSequence = result.GetSequenceToAnalyze();
                    TheoreticalHistogram theoreticalHistogram = new TheoreticalHistogram(alleleSequence, dispensationOrder);
                    // The sequence region that contains site 0 supplies the alternatives and the
                    // start position of their bars.
                    SequenceRegion region = EGFRUtils.GetRegionIncludingSite(0, theoreticalHistogram);

                    document.Add(new Phrase(title, font));
                    document.Add(Chunk.Newline);
                    histogram.Clear();
                    histogram.Title = "";

                    List<ValuePair<float, float>> peakHeights = BaseAnalysis.GetTheoreticalPeakHeights(alleleSequence, dispensationOrder);
                    // One entry per bar plus one for the padding bar. Entries stay 0 except at the
                    // bars of the mutation alternative.
                    float[] nonSpecificSignalSubstraction = new float[peakHeights.Count + 1];

                    // Frequencies are percentages turned into fractions. For example, 30 becomes
                    // 0.3 for the wild type and 70 becomes 0.7 for the mutation.
                    float wildTypePart = (float)((float)result.GetMutationSiteResult().GetWildTypeFrequency() / 100.0);
                    float mutationPart = (float)((float)result.GetMutationSiteResult().GetMutationFrequency() / 100.0);

                    // Only the alternatives whose variable positions equal the wildType or
                    // mutation argument contribute. Other alternatives in the region are ignored.
                    foreach (TheoreticalAlternative alternative in region.TheoreticalAlternatives)
                    {
                        if (alternative.VariablePositions == wildType || alternative.VariablePositions == mutation)
                        {
                            // Each contributing alternative fills consecutive bars from the
                            // region's start position, one bar per position of the alternative.
                            int index = region.GetStartPosition();

                            for (int i = 0; i < alternative.Length; i++)
                            {
                                float alternativeValue = (float)alternative.GetIdealIntensity(i);

                                // A bar whose two values differ is cleared once before any
                                // contribution is added. After that, both values get the same
                                // amount, so they stay equal and later alternatives add on top of
                                // the sum.
                                if (peakHeights[index].Value1 != peakHeights[index].Value2)
                                {
                                    peakHeights[index].Value1 = 0;
                                    peakHeights[index].Value2 = 0;
                                }

                                if (alternative.VariablePositions == wildType)
                                {
                                    // Example: ideal intensity 2 at a bar with a wild-type part of
                                    // 0.3 adds 0.6 to both values. A mutation with ideal intensity
                                    // 1 and part 0.7 then adds 0.7, giving 1.3.
                                    peakHeights[index].Value1 += alternativeValue * wildTypePart;
                                    peakHeights[index].Value2 += alternativeValue * wildTypePart;
                                }
                                else
                                {
                                    peakHeights[index].Value1 += alternativeValue * mutationPart;
                                    peakHeights[index].Value2 += alternativeValue * mutationPart;
                                    // Set, not accumulated: the bar holds the negative mutation
                                    // share of the last mutation alternative written there.
                                    nonSpecificSignalSubstraction[index] = -alternativeValue * mutationPart;
                                }
                                index++;
                            }
                        }
                    }

                    // Same padding as AddTheoreticalHistogram: count + 1 x positions, with the
                    // last moved 0.24 to the right of the one before.
                    double[] heights = new double[peakHeights.Count + 1];

                    for (int counter = 0; counter < heights.Length; counter++)
                    {
                        heights[counter] = counter + 0.5;
                    }
                    histogram.Histogram.Width = 0.5f;
                    // The padding bar has no subtraction, matching the zero-height pair appended
                    // next.
                    nonSpecificSignalSubstraction[nonSpecificSignalSubstraction.Length - 1] = 0;
                    heights[heights.Length - 1] = heights[heights.Length - 2] + 0.24f;
                    peakHeights.Add(new ValuePair<float, float>(0, 0));
                    dispensationOrder = dispensationOrder + " ";

                    histogram.SetIntensities(heights, dispensationOrder, peakHeights);
                    histogram.SetNonSpecificSignalSubstraction(nonSpecificSignalSubstraction);
                   
                    // Region types and region numbers are computed the same way as for the
                    // pyrogram, so both plots mark the same regions.
                    DispensationRegionType[] regionTypes = RegionTypes(result);
                    int[] regions = WhatRegionIsTheDispensationPartOf(result, regionTypes);
                    histogram.SetRegions(regionTypes, regions);
                    
                    System.IO.MemoryStream histogramStream = histogram.GetImageStream(1000, 200);
                    histogramStream.Position = 0;
                    System.Drawing.Image histogramImage = System.Drawing.Image.FromStream(histogramStream);
                    iTextSharp.text.Image histogramIText = GetPdfImage(histogramImage, System.Drawing.Imaging.ImageFormat.Png);
                    // Scaled with the same plotLength and plotHeight as the pyrogram, so the two
                    // images line up in width.
                    histogramIText.ScaleToFit(plotLength, plotHeight);
                    document.Add(histogramIText);
                    histogramImage.Dispose();
                    histogramStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Renders the measured pyrogram of one well with the compensated theoretical histograms
        /// overlaid, and always adds an image. A null run or a well without dispensation moments
        /// gives an empty chart.
        /// </summary>
        private void AddPyrogram(IRunData run, IEGFRAnalysisResult result, Document document, 
            int wellNr, PyrogramControl pyrogram)
        {
            if (run != null)
            {
                // The shared control still holds the previous well's data, so it is cleared first.
                pyrogram.Clear();
                string dispensations;
                string dispensationsWithoutES;

                // The well's dispensation order is split into two strings, with and without ES.
                // The labels use the version without ES.
                AnalysisUtils.ConvertDispensationOrders(run.GetWellData(wellNr).GetDispensationOrder(), out dispensations, out dispensationsWithoutES);

                double[] intensities = run.GetWellData(wellNr).GetInstensities();
                int[] timestamps = run.GetWellData(wellNr).GetIntensityTimestamps();
                double[] baseLine = run.GetBaseLineOffsets(wellNr);
                int[] dispensationMoments = run.GetWellData(wellNr).GetDispensationMoments();
                int[] dispensationMomentsWithoutES = run.GetWellData(wellNr).GetDispensationMomentsWithoutES();
                int[] momentIndices = AnalysisUtils.GetDispIndices(dispensationMomentsWithoutES, timestamps);
                double[] peakHeight = run.GetSignalValues(wellNr);
                
                // All series are set only when the well has dispensation moments.
                if (dispensationMoments.Length > 0)
                {
                    pyrogram.SetBaseLine(dispensationMomentsWithoutES, baseLine);
                    pyrogram.SetReagents(dispensationMoments, dispensationsWithoutES);
                    pyrogram.SetPeakHeights(peakHeight);

                    // Trims intensities and timestamps to the window that ends a fixed offset
                    // after the last dispensation moment. It is called after the baseline and
                    // reagents are set and before the intensities are drawn.
                    RemoveAbundantDispensations(ref intensities, ref timestamps, dispensationMoments);

                    pyrogram.SetIntensities(timestamps, intensities, momentIndices);
                    
                    DispensationRegionType[] regionTypes = RegionTypes(result);
                    int[] regions = WhatRegionIsTheDispensationPartOf(result, regionTypes);
                    pyrogram.SetRegions(regionTypes, regions);

                    List<decimal> histograms = new List<decimal>();
                    
                    // The compensated theoretical histograms of all regions are joined in region
                    // order. Regions that return an empty array add nothing.
                    for (int i = 0, nrOfRegions = result.GetNrOfRegions(); i < nrOfRegions; i++)
                    {
                        decimal[] tempHistograms = result.GetRegionCompensatedTheoreticalHistograms(i);
                        if (tempHistograms.Length > 0)
                        {
                            histograms.AddRange(tempHistograms);
                        }
                    }

                    string validOrder;
                    int[] validMoments, validMomentsWithoutES;
                    // The valid moments (without ES) are the x positions for the histogram bars,
                    // so the bar count is matched to them below.
                    GetValidSetup(run.GetWellData(wellNr), out validOrder, out validMoments, out validMomentsWithoutES);

                    // Example: 10 histogram values and 12 moments give -2, so two zero bars are
                    // appended. With 14 moments instead, 4 is too few... with 8 moments, 2 values
                    // are removed from the end.
                    int difference = histograms.Count - validMomentsWithoutES.Length;

                    if (difference < 0)
                    {
                        for (int i = 0; i < -difference; i++)
                        {
                            histograms.Add(0);
                        }
                    }
                    else if (difference > 0)
                    {
                        histograms.RemoveRange(histograms.Count - difference, difference);
                    }

                    decimal[] cHistograms = new decimal[histograms.Count];
                    histograms.CopyTo(cHistograms);

                    // Bars are drawn left-aligned from each moment, hatched, non-transparent and
                    // in the overlay colour.
                    pyrogram.Histogram.Width = 15000;
                    pyrogram.Histogram.BarAlignment = Alignment.Left;
                    pyrogram.Histogram.HatchStyle = System.Drawing.Drawing2D.HatchStyle.Horizontal;                
                    pyrogram.Histogram.Transparent = false;
                    pyrogram.Histogram.Color = Colors.OverlaidHistogramColor;

                    pyrogram.SetHistograms(validMomentsWithoutES, cHistograms);
                    pyrogram.ShowHistograms = true;
                }
            }
            // The title is blanked on every path, including the empty chart for a null run.
            pyrogram.Title = "";

            // Rendering, rewinding, decoding and conversion follow the same sequence as the
            // histogram drawing.
            System.IO.MemoryStream stream = pyrogram.GetImageStream(1000, 200);
            stream.Position = 0;
            System.Drawing.Image pyrogramImage = System.Drawing.Image.FromStream(stream);
            
            iTextSharp.text.Image pyrogramIText = GetPdfImage(pyrogramImage, System.Drawing.Imaging.ImageFormat.Png);
            pyrogramIText.ScaleToFit(plotLength, plotHeight);
            document.Add(pyrogramIText);
            pyrogramImage.Dispose();
            stream.Dispose();
        }

        /// <summary>
        /// Drops every sample from the first timestamp that reaches the last dispensation moment
        /// plus 60000 onward. The arrays are replaced through ref. Nothing changes when there are
        /// no moments or the two arrays differ in length.
        /// </summary>
        protected static void RemoveAbundantDispensations(ref double[] intensities, ref int[] timestamps, 
            int[] dispensationMoments)
        {
            if (dispensationMoments.Length > 0 && timestamps.Length == intensities.Length)
            {
                List<int> validTimestamps = new List<int>();
                List<double> validIntensities = new List<double>();

                // Example: moments [1000, 5000] give a cutoff of 65000. Timestamps [0, 30000,
                // 64999, 65000, 70000] keep the first three samples.
                int lastDispensationMoment = dispensationMoments[dispensationMoments.Length - 1] + 60000;

                for (int counter = 0; counter < timestamps.Length; counter++)
                {
                    if (timestamps[counter] >= lastDispensationMoment)
                    {
                        // The loop stops at the first sample at or past the cutoff. Later samples
                        // are dropped even if their timestamps are smaller.
                        break;
                    }

                    validTimestamps.Add(timestamps[counter]);
                    validIntensities.Add(intensities[counter]);
                }

                timestamps = validTimestamps.ToArray();
                intensities = validIntensities.ToArray();
            }
        }

        /// <summary>
        /// Returns one region type per dispensation character of the result, or an empty array when
        /// the result, its sequence or its order is missing.
        /// </summary>
        protected DispensationRegionType[] RegionTypes(IEGFRAnalysisResult result)
        {
            if (result != null)
            {
                string dispensationOrder = result.GetDispensationOrder();
                string alleleSequence = result.GetSequenceToAnalyze();

                if (!String.IsNullOrEmpty(alleleSequence) && !String.IsNullOrEmpty(dispensationOrder))
                {
                    DispensationRegionType[] regionTypes = new DispensationRegionType[dispensationOrder.Length];

                    TheoreticalHistogram theoreticalHistogram = new TheoreticalHistogram(alleleSequence, dispensationOrder);

                    for (int counter = 0; counter < regionTypes.Length; counter++)
                    {
                        // A position beyond all regions gets null from GetRegionAtDispensation and
                        // falls through to VariableRegion.
                        SequenceRegion region = GetRegionAtDispensation(theoreticalHistogram, counter);

                        if (region is OutOfPhaseRegion)
                        {
                            regionTypes[counter] = DispensationRegionType.OutOfPhase;
                        }
                        else if (region is InPhaseRegion)
                        {
                            regionTypes[counter] = DispensationRegionType.InPhaseRegion;
                        }
                        else
                        {
                            regionTypes[counter] = DispensationRegionType.VariableRegion;
                        }
                    }

                    return regionTypes;
                }
            }

            return new DispensationRegionType[] { };
        }

        /// <summary>
        /// Numbers the runs of consecutive equal region types, marks variable positions with -1,
        /// and returns an empty array when the order is missing or its length differs from
        /// regionTypes.
        /// </summary>
        protected int[] WhatRegionIsTheDispensationPartOf(IEGFRAnalysisResult result, DispensationRegionType[] regionTypes)
        {
            if (result != null)
            {
                string dispensationOrder = result.GetDispensationOrder();

                if (!String.IsNullOrEmpty(dispensationOrder) && regionTypes.Length == dispensationOrder.Length && 
                    dispensationOrder.Length > 0)
                {
                    // Index 0 keeps the default 0 whatever its type. Counting starts from index 1.
                    int[] regions = new int[dispensationOrder.Length];

                    DispensationRegionType preRegionType = regionTypes[0];
                    int regionCounter = 0;

                    // Example: types [InPhase, InPhase, Variable, Variable, InPhase, OutOfPhase]
                    // give [0, 0, -1, -1, 1, 2]. Each change of type after a variable stretch, or
                    // between two non-variable types, starts a new number.
                    for (int counter = 1; counter < regions.Length; counter++)
                    {
                        DispensationRegionType regionType = regionTypes[counter];

                        if (regionType == DispensationRegionType.VariableRegion)
                        {
                            regions[counter] = -1;
                        }
                        else if (regionType != preRegionType)
                        {
                            regionCounter++;
                            regions[counter] = regionCounter;
                        }
                        else
                        {
                            regions[counter] = regionCounter;
                        }

                        // The previous type is updated for variable positions too, so the first
                        // position after a variable stretch always starts a new number.
                        preRegionType = regionType;
                    }

                    return regions;
                }
            }

            return new int[] { };
        }

        /// <summary>
        /// Walks the regions in order and subtracts each region's dispensation count until the
        /// position falls inside one. Example with lengths 3, 4 and 2: nr 5 becomes 2 inside the
        /// second region, and nr 9 runs past all three and returns null.
        /// </summary>
        protected SequenceRegion GetRegionAtDispensation(TheoreticalHistogram theoreticalHistogram, int nr)
        {
            for (int counter = 0; counter < theoreticalHistogram.Regions.Count; counter++)
            {
                SequenceRegion region = theoreticalHistogram.Regions[counter] as SequenceRegion;

                if (nr < region.DispensationOrder.Length)
                {
                    return region;
                }

                nr -= region.DispensationOrder.Length;
            }

            return null;
        }

        /// <summary>
        /// Only the mutation site table is drawn. AddControlSiteTable is not part of this path.
        /// </summary>
        protected void AddResultTables(Document document, IEGFRAnalysisResult result)
        {
            if (result != null)
            {
                AddMutationSiteTable(document, result);
            }
        }

        /// <summary>
        /// Two-column table: a spanning header, then one frequency row per control-site allele, the
        /// quality, and any warnings. Nothing is added when there is no control-site result.
        /// </summary>
        protected void AddControlSiteTable(Document document, IEGFRAnalysisResult result)
        {
            AQAnalysisResult controlSiteResults = result.GetControlSiteResult();

            if (controlSiteResults != null)
            {
                float[] colWidths = { 0.2f, 0.8f };
                PdfPTable resultsTable = InitializeResultTable(colWidths);

                PdfPCell cell = new PdfPCell(new Phrase("Control site"));
                cell.Colspan = 2;

                resultsTable.AddCell(cell);

                foreach (KeyValuePair<String, decimal> frequencyResult in controlSiteResults.FrequencyResult)
                {
                    resultsTable.AddCell(new Phrase("Frequency (" + frequencyResult.Key + ")", textFont_8));
                    // Fractions become percentages rounded to one decimal with Math.Round's
                    // default to-even rule. For example, 0.4567 becomes 45.7, and 0.1225 becomes
                    // 12.25, which rounds to 12.2.
                    resultsTable.AddCell(new Phrase(Math.Round(frequencyResult.Value * 100, 1).ToString()
                        + " % units", textFont_8));
                }

                string quality = controlSiteResults.Quality.Quality.ToString();
                resultsTable.AddCell(new Phrase("Quality", textFont_8));
                resultsTable.AddCell(new Phrase(quality, textFont_8));

                Paragraph warnings = GetWarningParagraph(controlSiteResults);

                if (warnings != null)
                {
                    resultsTable.AddCell(new Phrase("Warnings", textFont_8));
                    resultsTable.AddCell(warnings);
                }

                document.Add(resultsTable);
            }
        }

        /// <summary>
        /// Label/value table for the first mutation site: result text, and for non-wild-type
        /// results the frequency and available substitutions, followed by quality and warnings.
        /// </summary>
        protected void AddMutationSiteTable(Document document, IEGFRAnalysisResult result)
        {
            float[] colWidths = { 0.25f, 0.75f };
            PdfPTable resultsTable = InitializeResultTable(colWidths);
            resultsTable.WidthPercentage = 95;

            PolymorphismAnalysisResult overallResult = result.GetGeneralResultOfMutationSite();
            MutationSiteAnalysisResult mutationResult = result.GetMutationSiteResult();

            resultsTable.AddCell(new Phrase("Result", textFont_8));

            if (mutationResult != null)
            {
                Font resultFont = textFont_8;

                // Wild type is written as "WildType". Mutation and potential mutation add the
                // result's MutationName in parentheses.
                if (mutationResult.Result == MutationSiteResultFlag.WildType)
                {
                    resultsTable.AddCell(new Phrase("WildType", textFont_8_bold));
                    resultFont = textFont_6;
                }
                else if (mutationResult.Result == MutationSiteResultFlag.Mutation)
                {
                    resultsTable.AddCell(new Phrase(EGFRWarningMessages.Mutation + " (" + result.MutationName + ")", textFont_8_bold));
                }
                else
                {
                    resultsTable.AddCell(new Phrase(EGFRWarningMessages.PotentialMutation + " (" + result.MutationName + ")", textFont_8_bold));
                }

                // Frequency and substitution rows appear only for results other than wild type.
                if (mutationResult.Result != MutationSiteResultFlag.WildType)
                {
                    resultsTable.AddCell(new Phrase("Frequency", resultFont));
                    // The limit of detection is shown only when its value is zero or greater.
                    if (mutationResult.LimitOfDetection.LodValue >= 0)
                    {
                        resultsTable.AddCell(new Phrase(mutationResult.GetMutationFrequency(nrOfFreqDecimals) +
                            " % units (LOD: " + mutationResult.LimitOfDetection.Description + ")",
                             resultFont));
                    }
                    else
                    {
                        resultsTable.AddCell(new Phrase(mutationResult.GetMutationFrequency(nrOfFreqDecimals) +
                             " % units", resultFont));
                    }

                    // These are the same absent-map flags as in AddOverviewResult. A substitution
                    // row is added only when its map exists.
                    bool codonChange = AssaySetup.CodonChanges == null;
                    bool aminoAcid = AssaySetup.AminoAcidSubstitutions == null;

                    // The allele sequence of the mutated sequence is the key for both substitution
                    // maps.
                    string alleleSequence = result.GetAlleleSequence(mutationResult.MutatedSequence);
                    if (!codonChange)
                    {
                        resultsTable.AddCell(new Phrase("Nucleotide Substitution", resultFont));
                        string codonSubst = AssaySetup.CodonChanges[alleleSequence];
                        resultsTable.AddCell(new Phrase(codonSubst, resultFont));
                    }

                    if (!aminoAcid)
                    {
                        resultsTable.AddCell(new Phrase("Amino Acid Substitution", resultFont));
                        string aminoSubst = AssaySetup.AminoAcidSubstitutions[alleleSequence];
                        resultsTable.AddCell(new Phrase(aminoSubst, resultFont));
                    }
                }
            }
            else
            {
                resultsTable.AddCell(new Phrase("None", textFont_8_bold));
            }

            // The table reaches the document only inside this branch. With no general result, the
            // rows built above are not shown.
            if (overallResult != null)
            {
                string overAllQuality = AnalysisUtils.ConvertQualityToString(overallResult.Quality.Quality);

                resultsTable.AddCell(new Phrase("Quality", textFont_8));
                resultsTable.AddCell(new Phrase(overAllQuality, textFont_8));

                Paragraph warnings = GetWarningParagraph(overallResult);

                if (warnings != null)
                {
                    resultsTable.AddCell(new Phrase("Warnings", textFont_8));
                    resultsTable.AddCell(warnings);
                }

                document.Add(resultsTable);
            }
        }

        /// <summary>
        /// Always creates two columns. Callers pass exactly two widths to match.
        /// </summary>
        protected static PdfPTable InitializeResultTable(float[] colWidths)
        {
            PdfPTable resultsTable = new PdfPTable(2);
            resultsTable.HorizontalAlignment = Element.ALIGN_LEFT;
            resultsTable.DefaultCell.NoWrap = true;
            resultsTable.DefaultCell.VerticalAlignment = PdfPCell.ALIGN_TOP;
            resultsTable.SplitRows = false;
            // KeepTogether moves the whole table to the next page rather than splitting it.
            resultsTable.KeepTogether = true;
            resultsTable.WidthPercentage = 100;
            resultsTable.SetWidths(colWidths);
            return resultsTable;
        }

        /// <summary>
        /// Returns null when the quality has no warnings, so callers can skip the row. Otherwise it
        /// returns one 8-point line per warning, with line breaks only between messages.
        /// </summary>
        protected Paragraph GetWarningParagraph(PolymorphismAnalysisResult result)
        {
            Paragraph warningP = new Paragraph("");
            warningP.KeepTogether = true;
            warningP.Leading = 10;

            // Add warnings and signs
            bool hasWarnings = false;
            foreach (Warning warning in result.Quality.Warnings)
            {
                if (hasWarnings)
                {
                    warningP.Add(Chunk.Newline);
                }
                warningP.Add(new Chunk(warning.Message, textFont_8));
                hasWarnings = true;
            }

            return hasWarnings ? warningP : null;
        }

        /// <summary>
        /// Heading block for one well: well name, assay name and sample ID, plus a note line only
        /// when the well has a note.
        /// </summary>
        protected virtual Paragraph WellInfoParagraph(IRun run, int wellID)
        {
            // Well Info
            Paragraph wellInfoP = new Paragraph("");
            // KeepTogether keeps the block on one page with itself. Leading 10 spaces the lines.
            wellInfoP.KeepTogether = true;
            wellInfoP.Leading = 10;
            wellInfoP.Add(new Chunk("Well: " + PlateFormat.WellName(PlateFormats.Plate384PolarityReversed, wellID), textFont_10_bold));
            wellInfoP.Add(Chunk.Newline);
            wellInfoP.Add(new Chunk("Assay: " + run.GetWellSetupName(wellID), textFont_10));
            wellInfoP.Add(Chunk.Newline);
            wellInfoP.Add(new Chunk("Sample ID: " + run.GetWellInfoSampleNote(wellID), textFont_10));
            wellInfoP.Add(Chunk.Newline);
            String note = run.GetWellInfoNote(wellID);
            if (!String.IsNullOrEmpty(note))
            {
                wellInfoP.Add(new Chunk("Note: " + note, textFont_10));
                wellInfoP.Add(Chunk.Newline);
            }

            return wellInfoP;
        }

        /// <summary>
        /// Empty cell with only a background. System.Drawing colours are passed to iText as packed
        /// ARGB integers.
        /// </summary>
        private PdfPCell GetCell(Color color)
        {
            PdfPCell cell = new PdfPCell();
            cell.BackgroundColor = new iTextSharp.text.BaseColor(color.ToArgb());
            return cell;
        }

        /// <summary>
        /// Image cell, centred both ways. It is used for the warning icon in the summary and its
        /// legend.
        /// </summary>
        private PdfPCell GetCell(iTextSharp.text.Image image, Color color)
        {
            PdfPCell imageCell = new PdfPCell(image);
            imageCell.BackgroundColor = new iTextSharp.text.BaseColor(color.ToArgb());
            imageCell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
            imageCell.VerticalAlignment = PdfPCell.ALIGN_MIDDLE;
            return imageCell;
        }

        private PdfPCell GetCell(string text, Color color, Font font)
        {
            return GetCell(text, color, font, 1);
        }

        /// <summary>
        /// Text cell with background and column span. The three-argument overload always passes a
        /// span of 1.
        /// </summary>
        private PdfPCell GetCell(string text, Color color, Font font, int colSpan)
        {
            PdfPCell cell = new PdfPCell(new Phrase(text, font));
            cell.BackgroundColor = new iTextSharp.text.BaseColor(color.ToArgb());
            cell.Colspan = colSpan;
            return cell;
        }

        /// <summary>
        /// Checks whether the well's dispensation order without ES starts the same as the setup's
        /// order, comparing only the shorter length. It returns the number of trailing
        /// dispensations the well has beyond the setup. On a mismatch, all three outputs are null
        /// and it returns 0.
        /// </summary>
        protected int GetValidSetup(IWellData wellData, out String validDispensationOrder, out int[] validDispensationMoments, out int[] validDispensationMomentsWithoutES)
        {
            int nrOfRemovedDispensations = 0;

            String dispensationOrderWithoutEs = wellData.GetDispensationOrderWithoutES();
            String dispensationOrder = wellData.GetDispensationOrder();
            // Both strings are cut to the shorter length, so Substring stays in range whichever
            // order is longer.
            int minDispensationOrderLength = Math.Min(dispensationOrderWithoutEs.Length, AssaySetup.DispensationOrder.Length);
            String dispensationOrderLocal = dispensationOrderWithoutEs.Substring(0, minDispensationOrderLength);
            String assaySetupDispensationOrder = AssaySetup.DispensationOrder.Substring(0, minDispensationOrderLength);

            int[] dispensationMoments = wellData.GetDispensationMoments();
            int[] dispensationMomentsWithoutES = wellData.GetDispensationMomentsWithoutES();

            // String.Equals(string) is an ordinal, case-sensitive comparison of the two prefixes.
            if (assaySetupDispensationOrder.Equals(dispensationOrderLocal))
            {
                // Analysis result exists and have correct dispensation order

                List<int> tempMoments = new List<int>();
                for (int counter = 0; counter < dispensationMoments.Length; counter++)
                {
                    tempMoments.Add(dispensationMoments[counter]);
                }

                List<int> tempMomentsWithoutES = new List<int>();
                for (int counter = 0; counter < dispensationMomentsWithoutES.Length; counter++)
                {
                    tempMomentsWithoutES.Add(dispensationMomentsWithoutES[counter]);
                }

                // Example: a well order without ES of 8 characters and a setup order of 6 matching
                // in the first 6 give 2. The last two moments are removed from both lists and the
                // last two characters from the full order. A shorter well gives a negative count,
                // and nothing is trimmed.
                nrOfRemovedDispensations = dispensationOrderWithoutEs.Length - AssaySetup.DispensationOrder.Length;
                if (nrOfRemovedDispensations > 0)
                {
                    tempMoments.RemoveRange(tempMoments.Count - nrOfRemovedDispensations, nrOfRemovedDispensations);
                    tempMomentsWithoutES.RemoveRange(tempMomentsWithoutES.Count - nrOfRemovedDispensations, nrOfRemovedDispensations);
                    // The trimming is applied to the order that includes ES, while the count was
                    // taken from the order without ES.
                    validDispensationOrder = dispensationOrder.Remove(dispensationOrder.Length - nrOfRemovedDispensations);
                }
                else
                {
                    validDispensationOrder = dispensationOrder;
                }
                
                // The lists are copied into new arrays, so callers receive arrays that are
                // separate from the well data's own arrays.
                validDispensationMomentsWithoutES = new int[tempMomentsWithoutES.Count];
                validDispensationMoments = new int[tempMoments.Count];

                tempMomentsWithoutES.CopyTo(validDispensationMomentsWithoutES);
                tempMoments.CopyTo(validDispensationMoments);
            }
            else
            {
                validDispensationOrder = null;
                validDispensationMoments = null;
                validDispensationMomentsWithoutES = null;
            }

            // The count can be negative when the well has fewer dispensations than the setup.
            return nrOfRemovedDispensations;
        }

        protected void DisplayMessageBoxCannotSaveDocument()
        {
            MelvaRioMessageBox.Show("Unable to save Analysis Results Report. The file is locked for editing by 'another user'.",
                "Generate Report",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Checks only the two named assemblies among those referenced by the entry assembly. Each
        /// match must agree in major, minor and build. A null required version, or neither assembly
        /// being referenced, counts as correct.
        /// </summary>
        protected bool VerifyAssemblyVersions(Version requiredVersion)
        {
            bool correctVersion = true;

            if (requiredVersion != null)
            {
                // The Hashtable indexer returns null for names not in the table, so every other
                // referenced assembly is skipped.
                Hashtable versions = new Hashtable();

                versions.Add("MelvaRioUtils", requiredVersion);
                versions.Add("MainGUI", requiredVersion);

                AssemblyName[] referencedAssemblies = Assembly.GetEntryAssembly().GetReferencedAssemblies();

                foreach (AssemblyName assembly in referencedAssemblies)
                {
                    string assemblyName = assembly.Name;
                    Version assemblyVersion = assembly.Version;
                    
                    if (versions[assemblyName] != null)
                    {
                        // With &=, a single mismatch makes the result false, whatever the order of
                        // the referenced assemblies.
                        correctVersion &= CompareVersions((Version) versions[assemblyName], assemblyVersion);
                    }
                }
            }
            return correctVersion;
        }

        /// <summary>
        /// Converts a picture to a PDF image: the picture is saved in the given format and read
        /// back by iTextSharp.
        /// </summary>
        /// <param name="image">The picture</param>
        /// <param name="format">The format the picture is stored in</param>
        internal static iTextSharp.text.Image GetPdfImage(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, format);
                // ToArray copies the encoded bytes, so the stream can be disposed on return and
                // callers can dispose the source image right after this call.
                return iTextSharp.text.Image.GetInstance(stream.ToArray());
            }
        }

        protected bool CompareVersions(Version v1, Version v2)
        {
            if (v1.Major == v2.Major && v1.Minor == v2.Minor && v1.Build == v2.Build)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the setup's dispensation order, or an empty string when no setup is set.
        /// </summary>
        public String DispensationOrder
        {
            get
            {
                if (AssaySetup != null)
                {
                    return AssaySetup.DispensationOrder;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// The wild-type sequence used for the theoretical histogram in the summary section. It is
        /// empty when no setup is set.
        /// </summary>
        public String WildType
        {
            get
            {
                if (AssaySetup != null)
                {
                    return AssaySetup.WildType;
                }

                return String.Empty;
            }
        }

        protected IEGFRAssaySetupProvider AssaySetup
        {
            get;
            private set;
        }

        protected System.Drawing.Bitmap AssayPicture
        {
            get;
            private set;
        }

        /// <summary>
        /// Wild type and mutation brighten the same base colour by different factors, so their rows
        /// are told apart by shade. Potential mutation uses a separate base colour.
        /// </summary>
        protected Color wildTypeColor = Colors.GetBrightColor(Color.FromArgb(0, 112, 69), 0.9);
        protected Color mutationColor = Colors.GetBrightColor(Color.FromArgb(0, 112, 69), 0.6);
        protected Color potentialMutationColor = Colors.GetBrightColor(Color.FromArgb(255, 206, 26), 0.75);
        protected Color failedColor = Sellezo.MelvaRio.Utils.Colors.FailedColor;
        /// <summary>
        /// Bounding box, in points, for scaling the pyrogram and the result histograms. The aspect
        /// ratio of the rendered images is kept.
        /// </summary>
        protected int plotLength = 500;
        protected int plotHeight = 100;
        /// <summary>
        /// Page margins in points, passed to the Document constructor in GeneratePdfReport.
        /// </summary>
        protected float topMargin = 95F;
        protected float leftMargin = 36F;
        protected float rightMargin = 36F;
        protected float bottomMargin = 20F;
        protected Version RequiredVersion { get; set; }
        
        /// <summary>
        /// Returns null when the well's dispensation order does not match the setup, so the well is
        /// left out of both the summary and the detail section. Otherwise it runs the EGFR analysis
        /// on the well's raw intensities, timestamps and trimmed moments.
        /// </summary>
        protected virtual IEGFRAnalysisMethodResult Analyze(IRunData run, int well)
        {
            IWellData wellData = run.GetWellData(well);
            String validDispensationOrder;
            int[] validDispensationMoments, validDispensationMomentsWithoutES;

            // Only the trimmed order and moments are used here. The moments without ES and the
            // returned count are not needed.
            GetValidSetup(wellData, out validDispensationOrder, out validDispensationMoments, out validDispensationMomentsWithoutES);
            if (string.IsNullOrEmpty(validDispensationOrder) || validDispensationMoments == null)
            {
                return null;
            }
            else
            {
                EGFRAnalysisMethod analysisMethod = new EGFRAnalysisMethod(RequiredVersion);
                EGFRAnalysisMethodInData analysisInData = new EGFRAnalysisMethodInData(wellData.GetInstensities(),
                    wellData.GetIntensityTimestamps(), validDispensationMoments, validDispensationOrder, AssaySetup);

                EGFRAnalysisMethodParameters analysisParameters = new EGFRAnalysisMethodParameters();
                IEGFRAnalysisMethodResult analysisResult = new EGFRAnalysisMethodResult();
                // The setup's non-specific signal subtraction is used only when it has exactly one
                // value per dispensation in the setup's order. Otherwise the parameter defaults
                // stay in place.
                if (AssaySetup.NonspecificSignalSubtraction != null
                    && AssaySetup.NonspecificSignalSubtraction.Length == AssaySetup.DispensationOrder.Length)
                {
                    analysisParameters.CompensateTheoreticalHistogramParameters.NonspecificSignalSubtraction
                    = AssaySetup.NonspecificSignalSubtraction;
                }

                // Run fills the result object passed in, which is then returned.
                analysisMethod.Run(analysisInData, analysisParameters, analysisResult);

                return analysisResult;
            }
        }
    }
}
