// Part of the stand-in of the host program (see stubs/): the plug-in side of the host, as the report plug-ins use it.
namespace Sellezo.MelvaRio.Interfaces
{
    /// <summary>
    /// A plug-in that writes a report of a run.
    /// </summary>
    public interface IPlugInReport : IPlugIn
    {
        /// <summary>
        /// The report as text.
        /// </summary>
        string GenerateReport();

        /// <summary>
        /// Writes the report of the run to a file.
        /// </summary>
        /// <param name="run">The run to report on.</param>
        /// <param name="path">The file to write.</param>
        void GeneratePdfReport(IRunData run, string path);
    }
}
