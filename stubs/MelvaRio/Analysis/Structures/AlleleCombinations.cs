// Part of the stand-in of the host program (see shared/host-standin.md): follows every allele
// sequence of a sequence through the dispensations.
using System.Collections.Generic;
using Sellezo.MelvaRio.Exceptions;

namespace Sellezo.MelvaRio.Analysis.Structures
{
    /// <summary>
    /// Follows every allele sequence of a <see cref="Sequence"/> through a series of dispensations:
    /// each dispensation incorporates, in every allele, the whole run of its base at the allele's
    /// position. The alleles are in phase when they all stand at the same position of the sequence
    /// outside any polymorphism.
    /// </summary>
    public class AlleleCombinations
    {
        private readonly Sequence m_sequence;
        private readonly int m_positionCount;
        private readonly List<object> m_alleles = new List<object>();
        private int m_maxNrOfOutOfPhaseAlleles = int.MaxValue;
        private bool m_isInPhase;
        private SequencePosition m_lastInPhasePosition;

        /// <summary>
        /// Starts every allele sequence of <paramref name="sequence"/> at its beginning.
        /// </summary>
        public AlleleCombinations(Sequence sequence)
        {
            m_sequence = sequence;
            m_positionCount = sequence.Count;
            foreach (KeyValuePair<string, int[]> allele in sequence.GetAlleleSequences())
            {
                m_alleles.Add(new AlleleState(allele.Key, allele.Value));
            }

            m_isInPhase = ComputeInPhase();
            m_lastInPhasePosition = sequence.GetPosition(-1);
        }

        /// <summary>
        /// The alleles still followed apart (see <see cref="Compress"/>).
        /// </summary>
        public List<object> Alleles
        {
            get { return m_alleles; }
        }

        /// <summary>
        /// The most allele sequences that may be followed at once; more make
        /// <see cref="Dispensate"/> throw <see cref="ToManyAllelesException"/>.
        /// </summary>
        public int MaxNrOfOutOfPhaseAlleles
        {
            set { m_maxNrOfOutOfPhaseAlleles = value; }
        }

        /// <summary>
        /// True when every allele stands at the same position outside any polymorphism (as last
        /// computed by <see cref="Dispensate"/> or set by <see cref="SetInPhaseStatus"/>).
        /// </summary>
        public bool IsInPhase
        {
            get { return m_isInPhase; }
        }

        /// <summary>
        /// The position of the last base every allele has passed, as of the last dispensation that
        /// left the alleles in phase; a dispensation that leaves them out of phase does not move it.
        /// Before any incorporation it stands before the first position.
        /// </summary>
        public SequencePosition LastInPhasePosition
        {
            get { return m_lastInPhasePosition; }
        }

        /// <summary>
        /// The type of the out-of-phase regions the alleles make.
        /// </summary>
        public RegionType LastOutOfPhaseRegionType
        {
            get { return RegionType.OutOfPhase; }
        }

        /// <summary>
        /// Dispenses one nucleotide. <paramref name="inDispensationFinished"/> is true when the
        /// alleles were in phase before, incorporated different numbers of bases, and are in phase
        /// after. Letters that are no base (E, S) incorporate nothing.
        /// </summary>
        /// <returns>True when every allele has incorporated its whole sequence.</returns>
        /// <exception cref="ToManyAllelesException">More allele sequences than allowed.</exception>
        public bool Dispensate(char nucleotide, out bool inDispensationFinished)
        {
            if (m_alleles.Count > m_maxNrOfOutOfPhaseAlleles)
            {
                throw new ToManyAllelesException("More than " + m_maxNrOfOutOfPhaseAlleles + " alleles to follow in " + m_sequence);
            }

            bool wasInPhase = ComputeInPhase();
            char upper = char.ToUpperInvariant(nucleotide);
            int firstCount = -1;
            bool sameCounts = true;
            bool allFinished = true;
            foreach (AlleleState allele in m_alleles)
            {
                int count = allele.Incorporate(upper);
                if (firstCount < 0)
                {
                    firstCount = count;
                }

                sameCounts &= count == firstCount;
                allFinished &= allele.IsFinished;
            }

            m_isInPhase = ComputeInPhase();
            inDispensationFinished = wasInPhase && m_isInPhase && !sameCounts;
            if (m_isInPhase && m_alleles.Count > 0)
            {
                int standing = ((AlleleState)m_alleles[0]).GetStandingPosition(m_positionCount);
                m_lastInPhasePosition = m_sequence.GetPosition(standing - 1);
            }

            return allFinished;
        }

        /// <summary>
        /// Merges alleles that stand at the same position with the same remaining sequence.
        /// </summary>
        public void Compress()
        {
            for (int i = m_alleles.Count - 1; i > 0; i--)
            {
                for (int j = 0; j < i; j++)
                {
                    if (((AlleleState)m_alleles[i]).HasSameRest((AlleleState)m_alleles[j]))
                    {
                        m_alleles.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Records the phase state that the histogram walk reports; <see cref="IsInPhase"/> gives it
        /// until the next dispensation.
        /// </summary>
        public void SetInPhaseStatus(bool inPhase)
        {
            m_isInPhase = inPhase;
        }

        /// <summary>
        /// The bases each dispensation of <paramref name="dispensations"/> incorporates in
        /// <paramref name="allele"/> (runs incorporate whole; non-base letters incorporate nothing).
        /// </summary>
        internal static int[] GetIncorporations(string allele, string dispensations)
        {
            int[] counts = new int[dispensations.Length];
            int position = 0;
            for (int i = 0; i < dispensations.Length; i++)
            {
                char nucleotide = char.ToUpperInvariant(dispensations[i]);
                while (position < allele.Length && char.ToUpperInvariant(allele[position]) == nucleotide && "ACGT".IndexOf(nucleotide) >= 0)
                {
                    counts[i]++;
                    position++;
                }
            }

            return counts;
        }

        private bool ComputeInPhase()
        {
            int common = int.MinValue;
            foreach (AlleleState allele in m_alleles)
            {
                int standing = allele.GetStandingPosition(m_positionCount);
                if (standing < 0 || (common != int.MinValue && standing != common))
                {
                    return false;
                }

                common = standing;
            }

            return true;
        }

        /// <summary>
        /// One allele sequence and how far it has been incorporated.
        /// </summary>
        private sealed class AlleleState
        {
            private readonly string m_bases;
            private readonly int[] m_positionOfBase;
            private int m_cursor;

            public AlleleState(string bases, int[] positionOfBase)
            {
                m_bases = bases;
                m_positionOfBase = positionOfBase;
            }

            public bool IsFinished
            {
                get { return m_cursor >= m_bases.Length; }
            }

            public int Incorporate(char nucleotide)
            {
                int count = 0;
                if ("ACGT".IndexOf(nucleotide) < 0)
                {
                    return 0;
                }

                while (m_cursor < m_bases.Length && m_bases[m_cursor] == nucleotide)
                {
                    m_cursor++;
                    count++;
                }

                return count;
            }

            /// <summary>
            /// The index of the position the allele stands at (its next base belongs to it, and no
            /// base of it has been incorporated yet); the number of positions once finished; -1
            /// inside a polymorphism.
            /// </summary>
            public int GetStandingPosition(int positionCount)
            {
                if (IsFinished)
                {
                    return positionCount;
                }

                int position = m_positionOfBase[m_cursor];
                if (m_cursor > 0 && m_positionOfBase[m_cursor - 1] == position)
                {
                    return -1;
                }

                return position;
            }

            public bool HasSameRest(AlleleState other)
            {
                if (m_bases.Length - m_cursor != other.m_bases.Length - other.m_cursor)
                {
                    return false;
                }

                for (int i = 0; i < m_bases.Length - m_cursor; i++)
                {
                    if (m_bases[m_cursor + i] != other.m_bases[other.m_cursor + i] ||
                        m_positionOfBase[m_cursor + i] != other.m_positionOfBase[other.m_cursor + i])
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }
}
