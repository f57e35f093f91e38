using System;
using System.IO;
using Sellezo.MelvaRio.PlugIns.Reports.EGFR.Properties;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR
{
    /// <summary>
    ///  Defines and customizes handling of iTextSharp PdfPageEvents.
    /// </summary>
    public class CustomPageEvents : PdfPageEventHelper
    {
        /// <summary>
        /// These are set only in OnOpenDocument, and every later page event depends on them being
        /// non-null.
        /// </summary>
        private PdfContentByte cb;
        private PdfTemplate totalPagesTemplate;
        private BaseFont titleFont;
        private BaseFont versionFont;
        private Image logo;

        /// <summary>
        /// Size of the font in the header.
        /// </summary>
        private readonly int fontSize = 8;

        /// <summary>
        /// Length of long strings in header that are put on a new row.
        /// </summary>
        private readonly int maxHeaderLength = 50;

        /// <summary>
        /// Horizontal position of the page number and PdfTemplate.
        /// </summary>
        private readonly int xPageNrPos = 280;

        /// <summary>
        /// Vertical position of the page number and PdfTemplate
        /// </summary>
        private readonly int yPageNrPos = 20;

        /// <summary>
        /// Header to the report
        /// </summary>
        private string header = String.Empty;

        /// <summary>
        /// Creates a new CustomPageEvents, which is used, as the name implies, to perform custom actions on iTextSharp PdfPageEvents.
        /// </summary>
        /// <param name="header">Header to the report.</param>
        /// <param name="plugInVersion">The version of the plug-in.</param>
        /// <param name="applicationVersion">The version of the PyroMark Q24.</param>
        public CustomPageEvents(string header, string plugInVersion, string applicationVersion)
        {
            // Null or empty values leave the header field empty.
            Header = header;
            PlugInVersion = plugInVersion;
            ApplicationVersion = applicationVersion;
        }

        /// <summary>
        /// Gets or sets the header to the report. Length of strings longer than maxHeaderLength are truncated.
        /// </summary>
        private string Header
        {
            get
            {
                if (!String.IsNullOrEmpty(header))
                {
                    // A 60-character header shows its first 50 characters plus "...", 53
                    // characters in all.
                    return header.Length <= maxHeaderLength ? header : header.Substring(0, maxHeaderLength) + "...";
                }
                else
                {
                    return String.Empty;
                }
            }
            
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    header = value;
                }
                else
                {
                    value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the version of this Plug-in.
        /// </summary>
        private string PlugInVersion { get; set; }

        /// <summary>
        /// Gets or sets the version of the PyroMark Q24.
        /// </summary>
        private string ApplicationVersion { get; set; }

        /// <summary>
        /// Called when the document is opened.
        /// </summary>
        /// <param name="writer">The iTextSharp.text.pdf.PdfWriter object</param>
        /// <param name="document">The iTextSharp.text.Document object</param>
        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            // A DocumentException or IOException while loading fonts or the logo is caught here,
            // leaving the fields unset.
            try
            {
                //https://www.prepressure.com/library/fonts-and-typography/standard-14
                titleFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                // These are standard Type 1 fonts with CP1252 encoding, not embedded (the false
                // argument).
                versionFont = BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1252, false);
                cb = writer.DirectContent;
                // This template holds the total page count, which is only known at close. Every
                // page references the same template, so one write at close fills all footers.
                totalPagesTemplate = cb.CreateTemplate(50, 50);
                logo = EGFRReport.GetPdfImage(Resources.RalsatraLogo, System.Drawing.Imaging.ImageFormat.Jpeg);
                // The logo is scaled to fit within 80 by 70 points, keeping its aspect ratio.
                // Position (500, 770) is in points from the bottom-left corner of the page.
                logo.ScaleToFit(80f, 70f);
                logo.SetAbsolutePosition(500, 770);
            }
            catch (DocumentException)
            {
            }
            catch (System.IO.IOException)
            {
            }
        }

        /// <summary>
        /// Called when a new page is started.
        /// </summary>
        /// <param name="writer">The iTextSharp.text.pdf.PdfWriter object</param>
        /// <param name="document">The iTextSharp.text.Document object</param>
        public override void OnStartPage(PdfWriter writer, Document document)
        {
            // Drawing at page start places the logo and header beneath the page's own content.
            cb.AddImage(logo);
            cb.BeginText();
            cb.SetFontAndSize(titleFont, fontSize);
            cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, Header, 300, 820, 0);
            cb.EndText();

            cb.BeginText();
            cb.SetFontAndSize(versionFont, fontSize);
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "EGFR Report: version " + PlugInVersion, 36, 820, 0);
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "PyroMark Q24: version " + ApplicationVersion, 36, 810, 0);
            cb.EndText();

            base.OnStartPage(writer, document);
        }

        /// <summary>
        /// Called when a page is finished, just before being written to the document.
        /// </summary>
        /// <param name="writer">The iTextSharp.text.pdf.PdfWriter object.</param>
        /// <param name="document">The iTextSharp.text.Document object.</param>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            var pageNr = writer.PageNumber;
            var extraVerticalSpaceForFirstPage = yPageNrPos;

            // The first page's footer sits 10 points lower, at y = 10 instead of 20.
            if (pageNr == 1)
            {
                extraVerticalSpaceForFirstPage = yPageNrPos - 10;
            }

            var text = "Page " + pageNr + " of ";
            // The width is measured in the same font and size as the text drawn, so the total
            // lands directly after "of ".
            var textLength = titleFont.GetWidthPoint(text, fontSize);

            cb.BeginText();
            cb.SetFontAndSize(titleFont, fontSize);
            cb.SetTextMatrix(xPageNrPos, extraVerticalSpaceForFirstPage);
            cb.ShowText(text);
            cb.EndText();

            //Start next part of the text right after the last added part, so that the whole text is treated as one big chunk of text.
            cb.AddTemplate(totalPagesTemplate, xPageNrPos + textLength, extraVerticalSpaceForFirstPage);
        }

        /// <summary>
        /// Called when the document is closed.
        /// </summary>
        /// <param name="writer">the iTextSharp.text.pdf.PdfWriter object.</param>
        /// <param name="document">the iTextSharp.text.Document object.</param>
        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            totalPagesTemplate.BeginText();
            totalPagesTemplate.SetFontAndSize(titleFont, fontSize);
            // At close, writer.PageNumber is one past the last page, so 3 finished pages show "3".
            totalPagesTemplate.ShowText((writer.PageNumber - 1) + "");
            totalPagesTemplate.EndText();
        }
    }
}
