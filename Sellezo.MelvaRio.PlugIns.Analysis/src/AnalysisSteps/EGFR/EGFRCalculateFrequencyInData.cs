/*
 * Holds the input data for the EGFR frequency calculation step. The base polymorphism input is
 * built from the theoretical histogram and the peak properties. The constructor then copies the
 * wild type, the limits of detection and the mutation and control site indexes from the assay
 * setup. Explicit interface members pass the inherited histogram, signal, signal-to-noise and real
 * peak values through IEGFRCalculateFrequencyInData, so code holding only that interface reaches
 * the base data.
 */
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PolymorphismCalculation;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.SignalSiteCalculation;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.Analysis;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
	public class EGFRCalculateFrequencyInData: PolymorphismCalculationInData, IEGFRCalculateFrequencyInData
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="theoreticalHistogram"></param>
		/// <param name="peakProperties"></param>
		/// <param name="assaySetup"></param>
		public EGFRCalculateFrequencyInData(TheoreticalHistogram theoreticalHistogram, IPeakPropertiesProvider peakProperties, IEGFRAssaySetupProvider assaySetup)
            :base(theoreticalHistogram, peakProperties)
		{
            // These values are read once, at construction. A later reassignment on the setup
            // object is not seen here, but LimitOfDetection still refers to the same dictionary
            // instance. A null assaySetup throws here.
            WildType = assaySetup.WildType;
            LimitOfDetection = assaySetup.LimitOfDetection;
            MutationSiteIdx = assaySetup.MutationSiteIdx;
            ControlSiteIdx = assaySetup.ControlSiteIdx;
		}

        /// <summary>
        /// The theoretical wildtype sequence
        /// </summary>
        public string WildType { get; protected set; }

        /// <summary>
        /// The limits of detection
        /// </summary>
        public Dictionary<string, LOD> LimitOfDetection { get; protected set; }

        public int MutationSiteIdx { get; private set; }

        public int ControlSiteIdx { get; private set; }

        #region IEGFRCalculateFrequencyInData Members

        /// <summary>
        /// These explicit implementations are reachable only through the interface, and each
        /// returns the inherited base value unchanged.
        /// </summary>
        TheoreticalHistogram IEGFRCalculateFrequencyInData.TheoreticalHistogram
        {
            get { return base.TheoreticalHistogram; }
        }

        Histogram IEGFRCalculateFrequencyInData.SignalValues
        {
            get { return base.SignalValues; }
        }

        Histogram IEGFRCalculateFrequencyInData.SignalToNoiseValues
        {
            get { return base.SignalToNoiseValues; }
        }

        int[] IEGFRCalculateFrequencyInData.RealPeaks
        {
            get { return base.RealPeaks; }
        }

        double IEGFRCalculateFrequencyInData.RealPeakLevel
        {
            get { return base.RealPeakLevel; }
        }

        #endregion
	}
}
