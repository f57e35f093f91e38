// Part of the stand-in of the host program (see stubs/): the run data as the report plug-ins read it.
using System;

namespace Sellezo.MelvaRio.Interfaces
{
    /// <summary>
    /// A whole run: its data and what the instrument and operator recorded about it.
    /// </summary>
    public interface IRun : IRunData
    {
        /// <summary>
        /// The name of the run.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The operator who made the run.
        /// </summary>
        string CreatedBy { get; }

        /// <summary>
        /// When the run started.
        /// </summary>
        DateTime StartDate { get; }

        /// <summary>
        /// The run note.
        /// </summary>
        string Note { get; }

        /// <summary>
        /// The analysis note.
        /// </summary>
        string AnalysisNote { get; }

        /// <summary>
        /// The barcode of the plate.
        /// </summary>
        string Barcode { get; }

        /// <summary>
        /// The ID of the reagent lot.
        /// </summary>
        string ReagentID { get; }

        /// <summary>
        /// The events the instrument logged during the run.
        /// </summary>
        IEvent[] GetEvents();

        /// <summary>
        /// The instrument method of the run.
        /// </summary>
        IInstrumentSetup GetInstrumentSetup();

        /// <summary>
        /// The name of the assay setup of a well.
        /// </summary>
        /// <param name="well">The well.</param>
        string GetWellSetupName(int well);

        /// <summary>
        /// The note of a well.
        /// </summary>
        /// <param name="well">The well.</param>
        string GetWellInfoNote(int well);
    }
}
