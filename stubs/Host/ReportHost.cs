// Part of the stand-in of the host program (see stubs/): the host as a report plug-in sees it.
using Sellezo.MelvaRio.Interfaces;

namespace Sellezo.MelvaRio.Host
{
    /// <summary>
    /// The host of a report plug-in: it hands the plug-in the wells to report on.
    /// </summary>
    public class ReportHost : IPlugInReportHost
    {
        private readonly int[] wells;

        /// <summary>
        /// Creates the host of a report over some wells.
        /// </summary>
        /// <param name="wells">The wells, in the order the report lists them.</param>
        public ReportHost(int[] wells)
        {
            this.wells = wells;
        }

        /// <summary>
        /// The wells to report on.
        /// </summary>
        public int[] GetCellArrayList()
        {
            return (int[])wells.Clone();
        }
    }
}
