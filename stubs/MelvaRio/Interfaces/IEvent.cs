// Part of the stand-in of the host program (see stubs/): the run data as the report plug-ins read it.
namespace Sellezo.MelvaRio.Interfaces
{
    /// <summary>
    /// An event that the instrument logged during a run.
    /// </summary>
    public interface IEvent
    {
        /// <summary>
        /// How severe the event is.
        /// </summary>
        EventSeverity Severity { get; }
    }
}
