// Part of the stand-in of the host program (see shared/host-standin.md): host namespaces that the
// plug-ins import but where none of the types they use lives; each holds one empty type so that
// the namespace exists.
namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.GeneralAnalysis
{
    /// <summary>Keeps the namespace in existence.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.QuantitateFrequencies
{
    /// <summary>Keeps the namespace in existence.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.QualityClassification
{
    /// <summary>Keeps the namespace in existence.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.PyrogramCharacterisation
{
    /// <summary>Keeps the namespace in existence.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Sellezo.MelvaRio.Analysis.AnalysisSteps.SignalSiteCalculation
{
    /// <summary>Keeps the namespace in existence.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace Sellezo.MelvaRio.Analysis.Calc
{
    /// <summary>Keeps the namespace in existence.</summary>
    internal static class NamespacePlaceholder
    {
    }
}
