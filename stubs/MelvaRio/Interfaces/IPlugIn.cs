// Part of the stand-in of the host program (see stubs/): the plug-in side of the host, as the report plug-ins use it.
using System;

namespace Sellezo.MelvaRio.Interfaces
{
    /// <summary>
    /// A plug-in that the host loads: it names and describes itself, and is handed the host that loaded it.
    /// </summary>
    public interface IPlugIn : IDisposable
    {
        /// <summary>
        /// The host that loaded the plug-in; the host sets it before it calls <see cref="Initialize"/>.
        /// </summary>
        IPlugInHost Host { get; set; }

        /// <summary>
        /// The name of the plug-in.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The description of the plug-in.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// The author of the plug-in, may be null.
        /// </summary>
        string Author { get; }

        /// <summary>
        /// The version of the plug-in, may be null.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Called by the host once <see cref="Host"/> is set, before the plug-in is used.
        /// </summary>
        void Initialize();
    }
}
