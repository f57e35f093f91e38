// Part of the stand-in of the host program (see stubs/): the run data as the report plug-ins read it.
namespace Sellezo.MelvaRio.Interfaces
{
    /// <summary>
    /// The severity of a run event.
    /// </summary>
    public enum EventSeverity
    {
        /// <summary>Information only.</summary>
        Info,

        /// <summary>Something the operator should look at.</summary>
        Warning,

        /// <summary>An error during the run.</summary>
        Error,

        /// <summary>An error that ended the run.</summary>
        FatalError
    }
}
