// Part of the stand-in of the host program (see shared/host-standin.md): the theoretical histogram
// of a sequence under a dispensation order, and measured histograms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.Analysis.Structures
{
    /// <summary>
    /// The expected peaks of a sequence under a dispensation order, cut into regions. It covers
    /// nucleotide dispensations only: dispensation i of the histogram is the i-th dispensation of
    /// the order once E and S are left out.
    /// </summary>
    [Serializable]
    public class TheoreticalHistogram : IEnumerable<SequenceDispensation>, ICloneable
    {
        private readonly List<SequenceRegion> m_regions = new List<SequenceRegion>();

        /// <summary>
        /// An empty histogram; derived histograms add their regions.
        /// </summary>
        public TheoreticalHistogram()
        {
        }

        /// <summary>
        /// The histogram of <paramref name="sequence"/> (a sequence to analyze, see
        /// <see cref="Sequence"/>) under <paramref name="dispensationOrder"/> (E and S are left out):
        /// a constant region for each stretch where the alleles stay in phase, an out-of-phase
        /// region from a dispensation that puts them out of phase to the one that brings them back
        /// (or that incorporates different numbers of bases while they stay in phase). Every
        /// nucleotide dispensation belongs to a region, also after the sequence has ended.
        /// </summary>
        public TheoreticalHistogram(string sequence, string dispensationOrder)
        {
            string order;
            string withoutES;
            AnalysisUtils.ConvertDispensationOrders(dispensationOrder, out order, out withoutES);
            Sequence parsed = new Sequence(sequence);
            AlleleCombinations combinations = new AlleleCombinations(parsed);
            SequencePosition regionStart = parsed.GetNextPosition(combinations.LastInPhasePosition);
            StringBuilder pending = new StringBuilder();
            bool wasInPhase = true;
            foreach (char nucleotide in order)
            {
                SequencePosition before = combinations.LastInPhasePosition;
                bool changedInPhase;
                combinations.Dispensate(nucleotide, out changedInPhase);
                if (!combinations.IsInPhase)
                {
                    if (wasInPhase && pending.Length > 0)
                    {
                        AddRegion(SequenceRegion.CreateRegion(parsed.SubSequence(regionStart, before), pending.ToString(), RegionType.ConstantPeak, true));
                        regionStart = parsed.GetNextPosition(before);
                        pending.Length = 0;
                    }

                    pending.Append(nucleotide);
                }
                else if (!wasInPhase || changedInPhase)
                {
                    if (changedInPhase && pending.Length > 0)
                    {
                        AddRegion(SequenceRegion.CreateRegion(parsed.SubSequence(regionStart, before), pending.ToString(), RegionType.ConstantPeak, true));
                        regionStart = parsed.GetNextPosition(before);
                        pending.Length = 0;
                    }

                    pending.Append(nucleotide);
                    AddRegion(SequenceRegion.CreateRegion(parsed.SubSequence(regionStart, combinations.LastInPhasePosition), pending.ToString(), RegionType.OutOfPhase, true));
                    regionStart = parsed.GetNextPosition(combinations.LastInPhasePosition);
                    pending.Length = 0;
                }
                else
                {
                    pending.Append(nucleotide);
                }

                wasInPhase = combinations.IsInPhase;
            }

            if (pending.Length > 0)
            {
                Sequence rest = wasInPhase ? parsed.SubSequence(regionStart, combinations.LastInPhasePosition) : parsed.SubSequence(regionStart);
                AddRegion(SequenceRegion.CreateRegion(rest, pending.ToString(), wasInPhase ? RegionType.ConstantPeak : RegionType.OutOfPhase, false));
            }
        }

        /// <summary>
        /// The regions in dispensation order.
        /// </summary>
        public List<SequenceRegion> Regions
        {
            get { return m_regions; }
        }

        /// <summary>
        /// Nucleotide dispensation <paramref name="i"/> of the histogram.
        /// </summary>
        public SequenceDispensation this[int i]
        {
            get
            {
                foreach (SequenceRegion region in m_regions)
                {
                    if (i >= region.StartIndex && i < region.StartIndex + region.Length)
                    {
                        return region[i - region.StartIndex];
                    }
                }

                throw new ArgumentOutOfRangeException("i");
            }
        }

        internal int Length
        {
            get
            {
                int length = 0;
                foreach (SequenceRegion region in m_regions)
                {
                    length += region.Length;
                }

                return length;
            }
        }

        /// <summary>
        /// The dispensations of all regions, in order.
        /// </summary>
        public string GetDispensationOrder()
        {
            StringBuilder order = new StringBuilder();
            foreach (SequenceRegion region in m_regions)
            {
                order.Append(region.DispensationOrder);
            }

            return order.ToString();
        }

        /// <summary>
        /// The sequence the regions cover, written as a sequence to analyze.
        /// </summary>
        public string GetRepresentation()
        {
            StringBuilder text = new StringBuilder();
            foreach (SequenceRegion region in m_regions)
            {
                text.Append(region.Sequence.ToString());
            }

            return text.ToString();
        }

        /// <summary>
        /// A histogram holding the same regions.
        /// </summary>
        public object Clone()
        {
            TheoreticalHistogram copy = new TheoreticalHistogram();
            copy.m_regions.AddRange(m_regions);
            return copy;
        }

        /// <summary>
        /// Every dispensation of the histogram, in order.
        /// </summary>
        public IEnumerator<SequenceDispensation> GetEnumerator()
        {
            foreach (SequenceRegion region in m_regions)
            {
                foreach (SequenceDispensation dispensation in region)
                {
                    yield return dispensation;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Appends a region after the last one.
        /// </summary>
        protected void AddRegion(SequenceRegion region)
        {
            region.StartIndex = Length;
            m_regions.Add(region);
        }
    }

    /// <summary>
    /// Measured values, one per nucleotide dispensation.
    /// </summary>
    [Serializable]
    public class Histogram
    {
        private readonly double[] m_values;

        internal Histogram(double[] values)
        {
            m_values = values ?? new double[0];
        }

        /// <summary>
        /// The number of values.
        /// </summary>
        public int Length
        {
            get { return m_values.Length; }
        }

        /// <summary>
        /// Value <paramref name="i"/>.
        /// </summary>
        public double this[int i]
        {
            get { return m_values[i]; }
        }

        /// <summary>
        /// The values from <paramref name="start"/> on, at most <paramref name="count"/> of them
        /// (fewer when the histogram ends first).
        /// </summary>
        public Histogram GetRange(int start, int count)
        {
            int first = Math.Max(0, Math.Min(start, m_values.Length));
            int length = Math.Max(0, Math.Min(count, m_values.Length - first));
            double[] range = new double[length];
            Array.Copy(m_values, first, range, 0, length);
            return new Histogram(range);
        }

        /// <summary>
        /// The sum of the values.
        /// </summary>
        public double GetPeakSum()
        {
            double sum = 0;
            foreach (double value in m_values)
            {
                sum += value;
            }

            return sum;
        }
    }
}
