// Part of the stand-in of the host program (see stubs/): the plug-in side of the host, as the report plug-ins use it.
namespace Sellezo.MelvaRio.Interfaces
{
    /// <summary>
    /// The host program as a plug-in sees it.
    /// </summary>
    public interface IPlugInHost
    {
    }
}
