// Part of the stand-in of the host program (see shared/host-standin.md): regions of a theoretical
// histogram, their theoretical alternatives and dispensations.
using System;
using System.Collections;
using System.Collections.Generic;
using Sellezo.MelvaRio.Utils;

namespace Sellezo.MelvaRio.Analysis.Structures
{
    /// <summary>
    /// The kinds of region a histogram walk cuts.
    /// </summary>
    public enum RegionType
    {
        /// <summary>Alleles in phase: one pattern for all.</summary>
        ConstantPeak,

        /// <summary>Alleles out of phase.</summary>
        OutOfPhase,

        /// <summary>A trailing region led by an InDel or haplotype.</summary>
        PopulationHaplotype,

        /// <summary>A dispensation that checks bisulfite conversion.</summary>
        BisulfiteConversionControl
    }

    /// <summary>
    /// One theoretical pattern of a region: the peak heights one allele sequence gives at each of
    /// the region's dispensations. The indexer gives the values of this copy of the pattern: the
    /// ideal heights (bases incorporated) as created, the compensated or scaled heights in the
    /// copies that the frequency helpers hand out.
    /// </summary>
    [Serializable]
    public class TheoreticalAlternative : ICloneable
    {
        private readonly string m_variablePositions;
        private readonly double[] m_ideal;
        private readonly double[] m_compensated;
        private readonly double[] m_scaleFactors;
        private readonly double[] m_values;

        internal TheoreticalAlternative(string variablePositions, double[] ideal)
        {
            m_variablePositions = variablePositions;
            m_ideal = (double[])ideal.Clone();
            m_compensated = (double[])ideal.Clone();
            m_values = (double[])ideal.Clone();
            m_scaleFactors = new double[ideal.Length];
            for (int i = 0; i < m_scaleFactors.Length; i++)
            {
                m_scaleFactors[i] = 1.0;
            }
        }

        private TheoreticalAlternative(TheoreticalAlternative source, double[] values)
        {
            m_variablePositions = source.m_variablePositions;
            m_ideal = (double[])source.m_ideal.Clone();
            m_compensated = (double[])source.m_compensated.Clone();
            m_scaleFactors = (double[])source.m_scaleFactors.Clone();
            m_values = (double[])values.Clone();
        }

        /// <summary>
        /// The allele of the region's polymorphism(s) this pattern belongs to: the text between the
        /// conserved parts, e.g. "A" in region G/A/TG. Frequencies and limits of detection are
        /// keyed by it.
        /// </summary>
        public string VariablePositions
        {
            get { return m_variablePositions; }
        }

        /// <summary>
        /// The number of dispensations of the region.
        /// </summary>
        public int Length
        {
            get { return m_values.Length; }
        }

        /// <summary>
        /// The value of this copy at dispensation <paramref name="i"/> of the region.
        /// </summary>
        public double this[int i]
        {
            get { return m_values[i]; }
            set { m_values[i] = value; }
        }

        /// <summary>
        /// The ideal peak height (bases incorporated) at dispensation <paramref name="i"/>.
        /// </summary>
        public double GetIdealIntensity(int i)
        {
            return m_ideal[i];
        }

        /// <summary>
        /// The scale factor (trace units per base) at dispensation <paramref name="i"/>.
        /// </summary>
        public double GetScaleFactor(int i)
        {
            return m_scaleFactors[i];
        }

        /// <summary>
        /// A copy with its own values.
        /// </summary>
        public object Clone()
        {
            return new TheoreticalAlternative(this, m_values);
        }

        internal double GetCompensatedIntensity(int i)
        {
            return m_compensated[i];
        }

        internal void SetCompensatedIntensity(int i, double value)
        {
            m_compensated[i] = value;
        }

        internal void SetScaleFactor(int i, double value)
        {
            m_scaleFactors[i] = value;
        }

        /// <summary>
        /// The copy the fits compare with the signal over the scale factor: its values are the
        /// heights in bases incorporated.
        /// </summary>
        internal TheoreticalAlternative GetCompensatedCopy()
        {
            return new TheoreticalAlternative(this, m_ideal);
        }

        /// <summary>
        /// A copy whose values are the heights in bases incorporated times the scale factors (trace
        /// units).
        /// </summary>
        internal TheoreticalAlternative GetScaledCopy()
        {
            double[] scaled = new double[m_compensated.Length];
            for (int i = 0; i < scaled.Length; i++)
            {
                scaled[i] = m_ideal[i] * m_scaleFactors[i];
            }

            return new TheoreticalAlternative(this, scaled);
        }
    }

    /// <summary>
    /// A mix of theoretical alternatives: each value is the sum of the alternatives' values
    /// weighted by their contributions.
    /// </summary>
    [Serializable]
    public class TheoreticalCombination
    {
        private readonly TheoreticalAlternative[] m_alternatives;
        private readonly double[] m_contributions;

        /// <summary>
        /// Mixes <paramref name="alternatives"/> with the given contributions (one per
        /// alternative; missing ones count zero).
        /// </summary>
        public TheoreticalCombination(TheoreticalAlternative[] alternatives, double[] contributions)
        {
            m_alternatives = alternatives ?? new TheoreticalAlternative[0];
            m_contributions = contributions ?? new double[0];
        }

        /// <summary>
        /// The number of dispensations.
        /// </summary>
        public int Length
        {
            get { return m_alternatives.Length > 0 ? m_alternatives[0].Length : 0; }
        }

        /// <summary>
        /// The mixed value at dispensation <paramref name="i"/>.
        /// </summary>
        public double this[int i]
        {
            get
            {
                double value = 0;
                for (int k = 0; k < m_alternatives.Length && k < m_contributions.Length; k++)
                {
                    value += m_contributions[k] * m_alternatives[k][i];
                }

                return value;
            }
        }

        /// <summary>
        /// The mixed ideal height at dispensation <paramref name="i"/>.
        /// </summary>
        public double GetIdealIntensity(int i)
        {
            double value = 0;
            for (int k = 0; k < m_alternatives.Length && k < m_contributions.Length; k++)
            {
                value += m_contributions[k] * m_alternatives[k].GetIdealIntensity(i);
            }

            return value;
        }
    }

    /// <summary>
    /// A result stored on a region by a frequency calculation.
    /// </summary>
    [Serializable]
    public abstract class RegionResult
    {
        /// <summary>
        /// The fitted mix of the region's alternatives, in trace units.
        /// </summary>
        internal TheoreticalCombination FittedCombination { get; set; }
    }

    /// <summary>
    /// One dispensation of a region.
    /// </summary>
    [Serializable]
    public class SequenceDispensation
    {
        internal SequenceDispensation(SequenceRegion region, int position)
        {
            Region = region;
            Position = position;
        }

        /// <summary>
        /// The region the dispensation belongs to.
        /// </summary>
        public SequenceRegion Region { get; private set; }

        /// <summary>
        /// The index of the dispensation in its region.
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// The index of the dispensation among the nucleotide dispensations of the histogram.
        /// </summary>
        public int GlobalPosition
        {
            get { return Region.GetDispensationStartPosition() + Position; }
        }

        internal char Nucleotide
        {
            get { return Region.DispensationOrder[Position]; }
        }

        /// <summary>
        /// The ideal height of the region's first alternative here.
        /// </summary>
        public double GetIdealIntensity()
        {
            return Region.TheoreticalAlternatives[0].GetIdealIntensity(Position);
        }

        /// <summary>
        /// The compensated height of the region's first alternative here.
        /// </summary>
        public double GetCompensatedIntensity()
        {
            return Region.TheoreticalAlternatives[0].GetCompensatedIntensity(Position);
        }

        /// <summary>
        /// The least and the greatest ideal height over the region's alternatives here.
        /// </summary>
        public ValuePair<double, double> GetMinMaxIdealIntensity()
        {
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (TheoreticalAlternative alternative in Region.TheoreticalAlternatives)
            {
                min = Math.Min(min, alternative.GetIdealIntensity(Position));
                max = Math.Max(max, alternative.GetIdealIntensity(Position));
            }

            return new ValuePair<double, double>(min, max);
        }

        /// <summary>
        /// True when every alternative expects the same height here.
        /// </summary>
        public bool IsConstantPeak()
        {
            ValuePair<double, double> minMax = GetMinMaxIdealIntensity();
            return minMax.Value1 == minMax.Value2;
        }
    }

    /// <summary>
    /// A stretch of the histogram: the part of the sequence that its dispensations incorporate, and
    /// the theoretical alternatives of that part.
    /// </summary>
    [Serializable]
    public abstract class SequenceRegion : IEnumerable<SequenceDispensation>
    {
        private readonly Sequence m_sequence;
        private readonly string m_dispensationOrder;
        private readonly TheoreticalAlternative[] m_alternatives;
        private readonly List<RegionResult> m_regionResults = new List<RegionResult>();

        internal SequenceRegion(Sequence sequence, string dispensationOrder, TheoreticalAlternative[] alternatives)
        {
            m_sequence = sequence;
            m_dispensationOrder = dispensationOrder;
            m_alternatives = alternatives;
        }

        /// <summary>
        /// The part of the sequence the region covers.
        /// </summary>
        public Sequence Sequence
        {
            get { return m_sequence; }
        }

        /// <summary>
        /// The region's dispensations.
        /// </summary>
        public string DispensationOrder
        {
            get { return m_dispensationOrder; }
        }

        /// <summary>
        /// The number of dispensations of the region.
        /// </summary>
        public int Length
        {
            get { return m_dispensationOrder.Length; }
        }

        /// <summary>
        /// The region's patterns: one for a constant region, one per allele sequence otherwise.
        /// </summary>
        public TheoreticalAlternative[] TheoreticalAlternatives
        {
            get { return m_alternatives; }
        }

        /// <summary>
        /// The results frequency calculations stored on the region.
        /// </summary>
        public List<RegionResult> RegionResults
        {
            get { return m_regionResults; }
        }

        /// <summary>
        /// Dispensation <paramref name="i"/> of the region.
        /// </summary>
        public SequenceDispensation this[int i]
        {
            get { return new SequenceDispensation(this, i); }
        }

        internal int StartIndex { get; set; }

        /// <summary>
        /// Creates the region of <paramref name="dispensations"/> over <paramref name="sequence"/>:
        /// an <see cref="InPhaseRegion"/> for a constant (or conversion control) region, else an
        /// out-of-phase region whose alternatives are the region's allele sequences, a
        /// <see cref="ConstantSumRegion"/> when every alternative has the same peak sum, else a
        /// <see cref="VariableSumRegion"/>. Whether the last dispensation finished a cycle does not
        /// change the region.
        /// </summary>
        public static SequenceRegion CreateRegion(Sequence sequence, string dispensations, RegionType type, bool dispensationFinished)
        {
            string order = (dispensations ?? string.Empty).ToUpperInvariant();
            List<KeyValuePair<string, int[]>> alleles = sequence.GetAlleleSequences();
            List<string> variablePositions = sequence.GetVariablePositions();
            if (type == RegionType.ConstantPeak || type == RegionType.BisulfiteConversionControl)
            {
                TheoreticalAlternative only = new TheoreticalAlternative(variablePositions[0], ToDoubles(AlleleCombinations.GetIncorporations(alleles[0].Key, order)));
                return new InPhaseRegion(sequence, order, new[] { only });
            }

            TheoreticalAlternative[] alternatives = new TheoreticalAlternative[alleles.Count];
            bool constantSum = true;
            double firstSum = 0;
            for (int k = 0; k < alleles.Count; k++)
            {
                double[] heights = ToDoubles(AlleleCombinations.GetIncorporations(alleles[k].Key, order));
                alternatives[k] = new TheoreticalAlternative(variablePositions[k], heights);
                double sum = 0;
                foreach (double height in heights)
                {
                    sum += height;
                }

                if (k == 0)
                {
                    firstSum = sum;
                }

                constantSum &= sum == firstSum;
            }

            if (constantSum)
            {
                return new ConstantSumRegion(sequence, order, alternatives);
            }

            return new VariableSumRegion(sequence, order, alternatives);
        }

        /// <summary>
        /// The index of the region's first dispensation among the histogram's nucleotide
        /// dispensations.
        /// </summary>
        public int GetStartPosition()
        {
            return StartIndex;
        }

        /// <summary>
        /// The index of the region's first dispensation among the histogram's nucleotide
        /// dispensations (the index into per-dispensation arrays such as signal values).
        /// </summary>
        public int GetDispensationStartPosition()
        {
            return StartIndex;
        }

        /// <summary>
        /// The theoretical peak sum of the region in bases incorporated, averaged over the
        /// alternatives.
        /// </summary>
        public double GetPeakSum()
        {
            if (m_alternatives.Length == 0)
            {
                return 0;
            }

            double sum = 0;
            foreach (TheoreticalAlternative alternative in m_alternatives)
            {
                for (int i = 0; i < alternative.Length; i++)
                {
                    sum += alternative.GetIdealIntensity(i);
                }
            }

            return sum / m_alternatives.Length;
        }

        /// <summary>
        /// The mean scale factor of the region's dispensations.
        /// </summary>
        public double GetAverageScaleFactor()
        {
            if (m_alternatives.Length == 0 || Length == 0)
            {
                return 0;
            }

            double sum = 0;
            for (int i = 0; i < Length; i++)
            {
                sum += m_alternatives[0].GetScaleFactor(i);
            }

            return sum / Length;
        }

        /// <summary>
        /// The region's dispensations in order.
        /// </summary>
        public IEnumerator<SequenceDispensation> GetEnumerator()
        {
            for (int i = 0; i < Length; i++)
            {
                yield return new SequenceDispensation(this, i);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static double[] ToDoubles(int[] counts)
        {
            double[] values = new double[counts.Length];
            for (int i = 0; i < counts.Length; i++)
            {
                values[i] = counts[i];
            }

            return values;
        }
    }

    /// <summary>
    /// A region where all alleles stay in phase: one pattern.
    /// </summary>
    [Serializable]
    public class InPhaseRegion : SequenceRegion
    {
        internal InPhaseRegion(Sequence sequence, string dispensationOrder, TheoreticalAlternative[] alternatives)
            : base(sequence, dispensationOrder, alternatives)
        {
        }
    }

    /// <summary>
    /// A region where the alleles go out of phase: one pattern per allele sequence.
    /// </summary>
    [Serializable]
    public abstract class OutOfPhaseRegion : SequenceRegion
    {
        internal OutOfPhaseRegion(Sequence sequence, string dispensationOrder, TheoreticalAlternative[] alternatives)
            : base(sequence, dispensationOrder, alternatives)
        {
        }
    }

    /// <summary>
    /// An out-of-phase region whose alternatives all have the same peak sum.
    /// </summary>
    [Serializable]
    public class ConstantSumRegion : OutOfPhaseRegion
    {
        internal ConstantSumRegion(Sequence sequence, string dispensationOrder, TheoreticalAlternative[] alternatives)
            : base(sequence, dispensationOrder, alternatives)
        {
        }
    }

    /// <summary>
    /// An out-of-phase region whose alternatives differ in peak sum.
    /// </summary>
    [Serializable]
    public class VariableSumRegion : OutOfPhaseRegion
    {
        internal VariableSumRegion(Sequence sequence, string dispensationOrder, TheoreticalAlternative[] alternatives)
            : base(sequence, dispensationOrder, alternatives)
        {
        }
    }
}
