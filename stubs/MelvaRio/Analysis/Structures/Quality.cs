// Part of the stand-in of the host program (see shared/host-standin.md): qualities, warnings and the
// result stored on a polymorphism.
using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.Analysis.Structures
{
    /// <summary>
    /// The quality of a result, from better to worse; a greater value is a worse quality. The
    /// names the plug-ins use for one state are one value.
    /// </summary>
    public enum Quality
    {
        /// <summary>Not assessed.</summary>
        None = 0,

        /// <summary>Passed every check.</summary>
        Complete = 1,

        /// <summary>Same as <see cref="Complete"/>.</summary>
        Ok = Complete,

        /// <summary>A check limit was passed: the result needs a check.</summary>
        Uncertain = 2,

        /// <summary>Nothing could be detected.</summary>
        NotDetected = 3,

        /// <summary>A fail limit was passed.</summary>
        Fail = 4,

        /// <summary>Same as <see cref="Fail"/>.</summary>
        Failed = Fail,

        /// <summary>The data did not allow the analysis: a failed state.</summary>
        BadData = Fail
    }

    /// <summary>
    /// How serious a warning is.
    /// </summary>
    public enum WarningSeverity
    {
        /// <summary>Minor.</summary>
        MINOR,

        /// <summary>Major.</summary>
        Major
    }

    /// <summary>
    /// What a warning is about.
    /// </summary>
    public enum WarningType
    {
        /// <summary>A technical check of the run.</summary>
        TECHNICAL,

        /// <summary>Poor data.</summary>
        Poor,

        /// <summary>Bad data.</summary>
        Bad
    }

    /// <summary>
    /// One warning on a result.
    /// </summary>
    [Serializable]
    public class Warning
    {
        internal Warning(string message)
        {
            Message = message;
        }

        /// <summary>
        /// The text of the warning.
        /// </summary>
        public string Message { get; private set; }
    }

    /// <summary>
    /// The quality of a result and the warnings that lowered it.
    /// </summary>
    [Serializable]
    public class QualityInfo
    {
        private readonly List<Warning> m_warnings = new List<Warning>();

        /// <summary>
        /// The quality: the worst one added so far.
        /// </summary>
        public Quality Quality { get; private set; }

        /// <summary>
        /// The warnings, in the order they were added.
        /// </summary>
        public List<Warning> Warnings
        {
            get { return m_warnings; }
        }

        /// <summary>
        /// Keeps the worse of the present quality and <paramref name="quality"/>.
        /// </summary>
        public void AddQuality(Quality quality)
        {
            if (quality > Quality)
            {
                Quality = quality;
            }
        }

        /// <summary>
        /// Checks <paramref name="value"/> against <paramref name="limits"/> (check limit, fail
        /// limit). When the fail limit lies below the check limit, lower values are worse, else
        /// higher values are. Passing the check limit adds the uncertain warning, passing the fail
        /// limit the failed one, and lowers the quality to Uncertain or Fail (or sets it, with
        /// <paramref name="overwrite"/>). Severity and type are not kept; going back to a prior
        /// step and keeping ignored warnings are not modelled by the stand-in (no check is
        /// ignored).
        /// </summary>
        /// <returns>The quality this check gives: Complete, Uncertain or Fail.</returns>
        public Quality AddWarningAtPosition(double value, ValuePair<double, double> limits, string uncertainMessage, string failMessage,
            WarningSeverity severity, WarningType type, bool goToPriorStep, bool overwrite, bool saveIgnoredWarnings)
        {
            Quality ignored = Quality.Complete;
            return AddWarningAtPosition(value, limits, uncertainMessage, failMessage, severity, type, goToPriorStep, overwrite, saveIgnoredWarnings, ref ignored);
        }

        /// <summary>
        /// As the overload without <paramref name="bestNotAllowedQuality"/>; in addition that
        /// quality becomes the worse of itself and the quality this check gives.
        /// </summary>
        /// <returns>The quality this check gives: Complete, Uncertain or Fail.</returns>
        public Quality AddWarningAtPosition(double value, ValuePair<double, double> limits, string uncertainMessage, string failMessage,
            WarningSeverity severity, WarningType type, bool goToPriorStep, bool overwrite, bool saveIgnoredWarnings, ref Quality bestNotAllowedQuality)
        {
            double check = limits.Value1;
            double fail = limits.Value2;
            bool lowerIsWorse = fail < check;
            Quality given = Quality.Complete;
            if (lowerIsWorse ? value < fail : value > fail)
            {
                given = Quality.Fail;
            }
            else if (lowerIsWorse ? value < check : value > check)
            {
                given = Quality.Uncertain;
            }

            if (given != Quality.Complete)
            {
                m_warnings.Add(new Warning(given == Quality.Fail ? failMessage : uncertainMessage));
                if (overwrite)
                {
                    Quality = given;
                }
                else
                {
                    AddQuality(given);
                }

                if (given > bestNotAllowedQuality)
                {
                    bestNotAllowedQuality = given;
                }
            }

            return given;
        }

        internal void AddWarning(Quality quality, string message)
        {
            m_warnings.Add(new Warning(message));
            AddQuality(quality);
        }
    }

    /// <summary>
    /// The result stored on a polymorphism: its quality and warnings.
    /// </summary>
    [Serializable]
    public class PolymorphismAnalysisResult
    {
        private readonly QualityInfo m_quality = new QualityInfo();

        /// <summary>
        /// The quality of the result and its warnings.
        /// </summary>
        public QualityInfo Quality
        {
            get { return m_quality; }
        }
    }
}
