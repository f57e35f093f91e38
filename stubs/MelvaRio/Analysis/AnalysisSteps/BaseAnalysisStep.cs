// Part of the stand-in of the host program (see shared/host-standin.md): base of the analysis steps.
namespace Sellezo.MelvaRio.Analysis.AnalysisSteps
{
    /// <summary>
    /// Base of the analysis steps. A step does its work in a static Calculate method that takes
    /// the step's in data and parameters and returns its result.
    /// </summary>
    public abstract class BaseAnalysisStep
    {
        /// <summary>
        /// Creates the step.
        /// </summary>
        protected BaseAnalysisStep()
        {
        }
    }
}
