// Part of the stand-in of the host program (see stubs/): the report plug-ins import this host namespace
// but use none of its types, so it holds only this empty class.
namespace Sellezo.MelvaRio.BusinessLayer.Facade
{
    /// <summary>
    /// Keeps the namespace in existence.
    /// </summary>
    internal class NamespacePlaceholder
    {
    }
}
