// Part of the stand-in of the host program (see stubs/): the markup helper of the host's text reports.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Sellezo.MelvaRio.Gui.Base.Reports
{
    /// <summary>
    /// Markup for the host's text reports.
    /// </summary>
    public class ReportFormat
    {
        /// <summary>
        /// The markup languages a report can be written in.
        /// </summary>
        public enum Format
        {
            /// <summary>HTML.</summary>
            HTML
        }

        /// <summary>
        /// Creates the markup helper of a format.
        /// </summary>
        /// <param name="format">The markup language.</param>
        public ReportFormat(Format format)
        {
            ReportMarkup = format;
        }

        private Format ReportMarkup { get; set; }

        /// <summary>
        /// Opens a top-level heading.
        /// </summary>
        public string H1_start
        {
            get { return "<h1>"; }
        }

        /// <summary>
        /// Closes a top-level heading.
        /// </summary>
        public string H1_end
        {
            get { return "</h1>"; }
        }

        /// <summary>
        /// A line break.
        /// </summary>
        public string NewLine
        {
            get { return "<br />" + Environment.NewLine; }
        }

        /// <summary>
        /// Writes a table; its first row is the header. Cell texts are escaped.
        /// </summary>
        /// <param name="bld">Where to write the table.</param>
        /// <param name="table">The rows of the table, the header first.</param>
        public void ToTable(StringBuilder bld, List<string[]> table)
        {
            bld.AppendLine("<table border=\"1\">");

            for (int row = 0; row < table.Count; row++)
            {
                string cellTag = row == 0 ? "th" : "td";
                bld.Append("<tr>");

                foreach (string cell in table[row])
                {
                    bld.Append("<" + cellTag + ">" + WebUtility.HtmlEncode(cell ?? String.Empty) + "</" + cellTag + ">");
                }

                bld.AppendLine("</tr>");
            }

            bld.AppendLine("</table>");
        }
    }
}
