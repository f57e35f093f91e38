// Part of the stand-in of the host program (see stubs/): the baseline and peak heights of a well,
// measured by the same stand-in analysis steps that the analysis plug-in runs.
using System.Linq;
using Sellezo.MelvaRio.Analysis;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.MeasureBaseLine;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PeakCharacterisation;

namespace Sellezo.MelvaRio.Host
{
    /// <summary>
    /// Measures a well's trace with the host's baseline and peak steps, at their default settings.
    /// </summary>
    internal static class WellMeasurement
    {
        /// <summary>
        /// The baseline at each nucleotide dispensation (empty when the well has no data).
        /// </summary>
        internal static double[] BaseLine(IRunDataProvider well)
        {
            MeasureBaseLineResult baseLine = Measure(well);
            return baseLine == null ? new double[0] : baseLine.BaseLineOffsets;
        }

        /// <summary>
        /// The peak height over the baseline of each nucleotide dispensation (empty when the well has no data).
        /// </summary>
        internal static double[] SignalValues(IRunDataProvider well)
        {
            MeasureBaseLineResult baseLine = Measure(well);
            PeakCharacterisationResult peaks = baseLine == null ? null
                : PeakCharacterisationAnalysis.Calculate(new PeakCharacterisationInData(well, baseLine), new PeakCharacterisationParameters(null));

            return peaks == null ? new double[0] : Enumerable.Range(0, peaks.SignalValues.Length).Select(i => peaks.SignalValues[i]).ToArray();
        }

        private static MeasureBaseLineResult Measure(IRunDataProvider well)
        {
            return MeasureBaseLineAnalysis.Calculate(new MeasureBaseLineInData(well), new MeasureBaseLineParameters(null));
        }
    }
}
