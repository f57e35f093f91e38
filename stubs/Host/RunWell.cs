// Part of the stand-in of the host program (see stubs/): one well of a run file, answering as the
// host's well data does, and handing its data to the host's analysis steps.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Sellezo.MelvaRio.Analysis;
using Sellezo.MelvaRio.Interfaces;

namespace Sellezo.MelvaRio.Host
{
    /// <summary>
    /// A well of a run file: its dispensation order and moments and its light trace.
    /// </summary>
    public class RunWell : IWellData, IRunDataProvider
    {
        // The lists of the file, read once; callers get copies.
        private int[] moments;
        private int[] timestamps;
        private double[] intensities;

        /// <summary>The well's number.</summary>
        [XmlAttribute]
        public int Id { get; set; }

        /// <summary>The name of the well's assay setup.</summary>
        [XmlAttribute]
        public string Setup { get; set; }

        /// <summary>The sample ID.</summary>
        [XmlAttribute]
        public string SampleId { get; set; }

        /// <summary>The well's note.</summary>
        [XmlAttribute]
        public string Note { get; set; }

        /// <summary>The whole dispensation order, E and S included.</summary>
        [XmlElement("DispensationOrder")]
        public string DispensationOrderText { get; set; }

        /// <summary>One time per letter of the order, in milliseconds, separated by spaces.</summary>
        [XmlElement("DispensationMoments")]
        public string DispensationMomentsText { get; set; }

        /// <summary>The times of the trace's samples, in milliseconds, separated by spaces.</summary>
        [XmlElement("Timestamps")]
        public string TimestampsText { get; set; }

        /// <summary>One intensity per sample, separated by spaces.</summary>
        [XmlElement("Intensities")]
        public string IntensitiesText { get; set; }

        /// <summary>The whole dispensation order.</summary>
        public string GetDispensationOrder()
        {
            return (DispensationOrderText ?? String.Empty).Trim();
        }

        /// <summary>The dispensation order without E and S.</summary>
        public string GetDispensationOrderWithoutES()
        {
            return new string(GetDispensationOrder().Where(c => !IsES(c)).ToArray());
        }

        /// <summary>The moments of the whole order.</summary>
        public int[] GetDispensationMoments()
        {
            return (int[])DispMoments.Clone();
        }

        /// <summary>The moments of the letters other than E and S.</summary>
        public int[] GetDispensationMomentsWithoutES()
        {
            string order = GetDispensationOrder();
            return GetDispensationMoments().Where((m, i) => i >= order.Length || !IsES(order[i])).ToArray();
        }

        /// <summary>The light trace.</summary>
        public double[] GetInstensities()
        {
            return (double[])Intensities.Clone();
        }

        /// <summary>The times of the trace's samples.</summary>
        public int[] GetIntensityTimestamps()
        {
            return (int[])TimeStamps.Clone();
        }

        /// <summary>The trace, for the analysis steps.</summary>
        [XmlIgnore]
        public double[] Intensities
        {
            get { return intensities ?? (intensities = Numbers(IntensitiesText)); }
        }

        /// <summary>The sample times, for the analysis steps.</summary>
        [XmlIgnore]
        public int[] TimeStamps
        {
            get { return timestamps ?? (timestamps = Numbers(TimestampsText).Select(d => (int)d).ToArray()); }
        }

        /// <summary>The moments of the whole order, for the analysis steps.</summary>
        [XmlIgnore]
        public int[] DispMoments
        {
            get { return moments ?? (moments = Numbers(DispensationMomentsText).Select(d => (int)d).ToArray()); }
        }

        /// <summary>The whole order, for the analysis steps.</summary>
        [XmlIgnore]
        public string DispOrder
        {
            get { return GetDispensationOrder(); }
        }

        /// <summary>
        /// The baseline at each nucleotide dispensation, measured by the host's baseline step.
        /// </summary>
        public double[] GetBaseLineOffsets()
        {
            return WellMeasurement.BaseLine(this);
        }

        /// <summary>
        /// The peak height of each nucleotide dispensation, measured by the host's peak step.
        /// </summary>
        public double[] GetSignalValues()
        {
            return WellMeasurement.SignalValues(this);
        }

        private static bool IsES(char c)
        {
            return c == 'E' || c == 'S' || c == 'e' || c == 's';
        }

        private static double[] Numbers(string text)
        {
            return (text ?? String.Empty)
                .Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => Double.Parse(s, CultureInfo.InvariantCulture))
                .ToArray();
        }
    }
}
