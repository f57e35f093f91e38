// Part of the stand-in of the host program (see stubs/): the run data as the report plug-ins read it.
namespace Sellezo.MelvaRio.Interfaces
{
    /// <summary>
    /// The instrument method a run was made with.
    /// </summary>
    public interface IInstrumentSetup
    {
        /// <summary>
        /// The name of the instrument method.
        /// </summary>
        string Name { get; }
    }
}
