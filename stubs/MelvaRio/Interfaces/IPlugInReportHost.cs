// Part of the stand-in of the host program (see stubs/): the plug-in side of the host, as the report plug-ins use it.
namespace Sellezo.MelvaRio.Interfaces
{
    /// <summary>
    /// A host that runs report plug-ins: it says which wells the report covers.
    /// </summary>
    public interface IPlugInReportHost : IPlugInHost
    {
        /// <summary>
        /// The wells to report on, in the order the report lists them.
        /// </summary>
        int[] GetCellArrayList();
    }
}
