// Part of the stand-in of the host program (see shared/host-standin.md): sequences to analyze, their
// conserved parts and polymorphisms, and positions in them.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

namespace Sellezo.MelvaRio.Analysis.Structures
{
    /// <summary>
    /// How a sequence writes itself.
    /// </summary>
    public enum RepresentationMode
    {
        /// <summary>Polymorphisms written with their alleles, as they were given.</summary>
        Normal,

        /// <summary>
        /// Alleles mode. The stand-in writes and counts positions the same way in both modes.
        /// </summary>
        Alleles
    }

    /// <summary>
    /// A position in a <see cref="Sequence"/>: the index of a subsequence and, for conserved
    /// sequence, the index of the base in it. A polymorphism is one position (offset 0), whatever
    /// the lengths of its alleles. Offset -1 stands before the subsequence's first base.
    /// </summary>
    public class SequencePosition : ICloneable
    {
        /// <summary>
        /// Creates the position of base <paramref name="offset"/> of subsequence
        /// <paramref name="subSequenceIndex"/>.
        /// </summary>
        public SequencePosition(int subSequenceIndex, int offset)
        {
            SubSequenceIndex = subSequenceIndex;
            Offset = offset;
        }

        internal int SubSequenceIndex { get; private set; }

        internal int Offset { get; private set; }

        /// <summary>
        /// A copy of the position.
        /// </summary>
        public object Clone()
        {
            return new SequencePosition(SubSequenceIndex, Offset);
        }

        /// <summary>
        /// True when <paramref name="a"/> stands at or before <paramref name="b"/>.
        /// </summary>
        public static bool operator <=(SequencePosition a, SequencePosition b)
        {
            return Compare(a, b) <= 0;
        }

        /// <summary>
        /// True when <paramref name="a"/> stands at or after <paramref name="b"/>.
        /// </summary>
        public static bool operator >=(SequencePosition a, SequencePosition b)
        {
            return Compare(a, b) >= 0;
        }

        internal static int Compare(SequencePosition a, SequencePosition b)
        {
            if (a.SubSequenceIndex != b.SubSequenceIndex)
            {
                return a.SubSequenceIndex.CompareTo(b.SubSequenceIndex);
            }

            return a.Offset.CompareTo(b.Offset);
        }
    }

    /// <summary>
    /// One part of a sequence: conserved sequence or a polymorphism.
    /// </summary>
    [Serializable]
    public abstract class SubSequence
    {
        /// <summary>
        /// The alleles of this part: the bases of conserved sequence (one entry), or each allele
        /// of a polymorphism in the order written.
        /// </summary>
        public StringCollection Alleles
        {
            get
            {
                StringCollection alleles = new StringCollection();
                foreach (string allele in AlleleList)
                {
                    alleles.Add(allele);
                }

                return alleles;
            }
        }

        /// <summary>
        /// The part as written in a sequence to analyze, e.g. "GCTCC", "G/A/T" or "(GG)/()".
        /// </summary>
        public abstract string Representation { get; }

        internal abstract List<string> AlleleList { get; }

        /// <summary>
        /// The number of sequence positions the part takes.
        /// </summary>
        internal abstract int PositionCount { get; }

        internal abstract SubSequence Copy();
    }

    /// <summary>
    /// Conserved sequence: the same bases in every allele.
    /// </summary>
    [Serializable]
    public class ConservedSequence : SubSequence
    {
        private readonly string m_bases;

        /// <summary>
        /// Creates conserved sequence of the given bases (may be empty).
        /// </summary>
        public ConservedSequence(string bases)
        {
            m_bases = bases ?? string.Empty;
        }

        /// <summary>
        /// The bases.
        /// </summary>
        public override string Representation
        {
            get { return m_bases; }
        }

        internal override List<string> AlleleList
        {
            get { return new List<string> { m_bases }; }
        }

        internal override int PositionCount
        {
            get { return m_bases.Length; }
        }

        internal override SubSequence Copy()
        {
            return new ConservedSequence(m_bases);
        }
    }

    /// <summary>
    /// A variable part of the sequence, with two or more alleles. The analysis stores its result
    /// on it.
    /// </summary>
    [Serializable]
    public abstract class Polymorphism : SubSequence
    {
        private readonly List<string> m_alleles;

        /// <summary>
        /// Creates the polymorphism of the given alleles.
        /// </summary>
        protected Polymorphism(IEnumerable<string> alleles)
        {
            m_alleles = new List<string>(alleles);
        }

        /// <summary>
        /// The analysis result stored on the polymorphism, or null before the analysis.
        /// </summary>
        public PolymorphismAnalysisResult AnalysisResult { get; internal set; }

        internal override List<string> AlleleList
        {
            get { return new List<string>(m_alleles); }
        }

        internal override int PositionCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Creates the polymorphism the alleles make: an SNP when every allele is one base, an
        /// InDel when their lengths differ, else a haplotype.
        /// </summary>
        internal static Polymorphism Create(List<string> alleles, bool writtenInParentheses)
        {
            bool singleBases = true;
            bool sameLength = true;
            foreach (string allele in alleles)
            {
                singleBases &= allele.Length == 1;
                sameLength &= allele.Length == alleles[0].Length;
            }

            if (singleBases && !writtenInParentheses)
            {
                return new SNP(alleles);
            }

            if (!sameLength)
            {
                return new InDel(alleles);
            }

            return new Haplotype(alleles);
        }

        /// <summary>
        /// The alleles in parentheses, separated by slashes.
        /// </summary>
        protected string ParenthesizedRepresentation()
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < m_alleles.Count; i++)
            {
                text.Append(i == 0 ? "(" : "/(").Append(m_alleles[i]).Append(")");
            }

            return text.ToString();
        }
    }

    /// <summary>
    /// A single-base polymorphism, written X/Y[/Z…].
    /// </summary>
    [Serializable]
    public class SNP : Polymorphism
    {
        internal SNP(IEnumerable<string> alleles)
            : base(alleles)
        {
        }

        /// <summary>
        /// The alleles separated by slashes, e.g. "G/A/T".
        /// </summary>
        public override string Representation
        {
            get { return string.Join("/", AlleleList.ToArray()); }
        }

        internal override SubSequence Copy()
        {
            return new SNP(AlleleList);
        }
    }

    /// <summary>
    /// A polymorphism whose alleles differ in length (an allele may be empty).
    /// </summary>
    [Serializable]
    public class InDel : Polymorphism
    {
        internal InDel(IEnumerable<string> alleles)
            : base(alleles)
        {
        }

        /// <summary>
        /// The alleles in parentheses, e.g. "(GGA)/()".
        /// </summary>
        public override string Representation
        {
            get { return ParenthesizedRepresentation(); }
        }

        internal override SubSequence Copy()
        {
            return new InDel(AlleleList);
        }
    }

    /// <summary>
    /// A polymorphism of longer alleles of equal length.
    /// </summary>
    [Serializable]
    public class Haplotype : Polymorphism
    {
        internal Haplotype(IEnumerable<string> alleles)
            : base(alleles)
        {
        }

        /// <summary>
        /// The alleles in parentheses, e.g. "(GG)/(CC)".
        /// </summary>
        public override string Representation
        {
            get { return ParenthesizedRepresentation(); }
        }

        internal override SubSequence Copy()
        {
            return new Haplotype(AlleleList);
        }
    }

    /// <summary>
    /// A list of subsequences.
    /// </summary>
    [Serializable]
    public class SubSequenceCollection : List<SubSequence>
    {
    }

    /// <summary>
    /// A sequence to analyze: bases A C G T; "X/Y[/Z…]" is an SNP of the base before the first
    /// slash and the base after each slash; "(…)/(…)" a polymorphism of longer alleles (an InDel
    /// when their lengths differ, else a haplotype; "()" is an empty allele); the rest is conserved
    /// sequence. For example "G/A/TGCTCC" is the SNP G, A or T, then GCTCC.
    /// </summary>
    [Serializable]
    public class Sequence : ICloneable
    {
        private readonly List<SubSequence> m_subSequences;
        private RepresentationMode m_representationMode = RepresentationMode.Normal;

        /// <summary>
        /// Parses the text of a sequence to analyze (white space is ignored).
        /// </summary>
        /// <exception cref="ArgumentException">A polymorphism is not closed or has one allele.</exception>
        public Sequence(string text)
        {
            m_subSequences = Parse(text ?? string.Empty);
        }

        internal Sequence(List<SubSequence> subSequences)
        {
            m_subSequences = subSequences;
        }

        /// <summary>
        /// The parts of the sequence, in order.
        /// </summary>
        public List<SubSequence> SubSequences
        {
            get { return m_subSequences; }
        }

        /// <summary>
        /// The number of positions in the sequence (a base of conserved sequence or a whole
        /// polymorphism each count one).
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (SubSequence part in m_subSequences)
                {
                    count += part.PositionCount;
                }

                return count;
            }
        }

        /// <summary>
        /// A copy with copies of every part; results stored on the polymorphisms are not copied.
        /// </summary>
        public object Clone()
        {
            List<SubSequence> parts = new List<SubSequence>();
            foreach (SubSequence part in m_subSequences)
            {
                parts.Add(part.Copy());
            }

            Sequence copy = new Sequence(parts);
            copy.m_representationMode = m_representationMode;
            return copy;
        }

        /// <summary>
        /// Sets how the sequence writes itself.
        /// </summary>
        public void SetRepresentationMode(RepresentationMode mode)
        {
            m_representationMode = mode;
        }

        /// <summary>
        /// The last position of the sequence, or null for an empty sequence.
        /// </summary>
        public SequencePosition GetLastPosition()
        {
            for (int i = m_subSequences.Count - 1; i >= 0; i--)
            {
                if (m_subSequences[i].PositionCount > 0)
                {
                    return new SequencePosition(i, m_subSequences[i].PositionCount - 1);
                }
            }

            return null;
        }

        /// <summary>
        /// The position after <paramref name="position"/>, or null when it is the last one.
        /// </summary>
        public SequencePosition GetNextPosition(SequencePosition position)
        {
            if (position == null)
            {
                return null;
            }

            int index = Math.Max(position.SubSequenceIndex, 0);
            int offset = position.SubSequenceIndex < 0 ? 0 : position.Offset + 1;
            while (index < m_subSequences.Count)
            {
                if (offset < m_subSequences[index].PositionCount)
                {
                    return new SequencePosition(index, Math.Max(offset, 0));
                }

                index++;
                offset = 0;
            }

            return null;
        }

        /// <summary>
        /// The part of the sequence from <paramref name="start"/> to <paramref name="end"/>, both
        /// included (empty when the end stands before the start). Polymorphisms are taken whole,
        /// as the same objects, so a result stored on one is seen through every sequence holding it.
        /// </summary>
        public Sequence SubSequence(SequencePosition start, SequencePosition end)
        {
            List<SubSequence> parts = new List<SubSequence>();
            if (start == null || end == null)
            {
                return new Sequence(parts);
            }

            for (int i = Math.Max(start.SubSequenceIndex, 0); i <= end.SubSequenceIndex && i < m_subSequences.Count; i++)
            {
                SubSequence part = m_subSequences[i];
                int first = i == start.SubSequenceIndex ? Math.Max(start.Offset, 0) : 0;
                int last = i == end.SubSequenceIndex ? end.Offset : part.PositionCount - 1;
                if (last < first)
                {
                    continue;
                }

                if (part is Polymorphism)
                {
                    parts.Add(part);
                }
                else
                {
                    parts.Add(new ConservedSequence(part.Representation.Substring(first, last - first + 1)));
                }
            }

            return new Sequence(parts);
        }

        /// <summary>
        /// The part of the sequence from <paramref name="start"/> to its end.
        /// </summary>
        public Sequence SubSequence(SequencePosition start)
        {
            SequencePosition last = GetLastPosition();
            if (last == null || start == null || !(start <= last))
            {
                return new Sequence(new List<SubSequence>());
            }

            return SubSequence(start, last);
        }

        /// <summary>
        /// The sequence written as it is parsed, e.g. "G/A/TGCTCC".
        /// </summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            foreach (SubSequence part in m_subSequences)
            {
                text.Append(part.Representation);
            }

            return text.ToString();
        }

        /// <summary>
        /// Every allele sequence of the sequence: the text with each polymorphism replaced by one
        /// of its alleles, first alleles first. Each entry pairs the allele sequence with, per base,
        /// the index of the position it belongs to (positions numbered from 0 over the sequence).
        /// </summary>
        internal List<KeyValuePair<string, int[]>> GetAlleleSequences()
        {
            List<KeyValuePair<StringBuilder, List<int>>> alleles = new List<KeyValuePair<StringBuilder, List<int>>>();
            alleles.Add(new KeyValuePair<StringBuilder, List<int>>(new StringBuilder(), new List<int>()));
            int positionIndex = 0;
            foreach (SubSequence part in m_subSequences)
            {
                if (part is Polymorphism)
                {
                    List<KeyValuePair<StringBuilder, List<int>>> expanded = new List<KeyValuePair<StringBuilder, List<int>>>();
                    foreach (KeyValuePair<StringBuilder, List<int>> allele in alleles)
                    {
                        foreach (string variant in part.AlleleList)
                        {
                            StringBuilder bases = new StringBuilder(allele.Key.ToString()).Append(variant);
                            List<int> positions = new List<int>(allele.Value);
                            for (int b = 0; b < variant.Length; b++)
                            {
                                positions.Add(positionIndex);
                            }

                            expanded.Add(new KeyValuePair<StringBuilder, List<int>>(bases, positions));
                        }
                    }

                    alleles = expanded;
                }
                else
                {
                    string bases = part.Representation;
                    foreach (KeyValuePair<StringBuilder, List<int>> allele in alleles)
                    {
                        allele.Key.Append(bases);
                        for (int b = 0; b < bases.Length; b++)
                        {
                            allele.Value.Add(positionIndex + b);
                        }
                    }
                }

                positionIndex += part.PositionCount;
            }

            List<KeyValuePair<string, int[]>> result = new List<KeyValuePair<string, int[]>>();
            foreach (KeyValuePair<StringBuilder, List<int>> allele in alleles)
            {
                result.Add(new KeyValuePair<string, int[]>(allele.Key.ToString().ToUpperInvariant(), allele.Value.ToArray()));
            }

            return result;
        }

        /// <summary>
        /// The sequence position of the position numbered <paramref name="positionIndex"/> (from 0
        /// over the sequence); -1 gives the position before the first.
        /// </summary>
        internal SequencePosition GetPosition(int positionIndex)
        {
            if (positionIndex < 0)
            {
                return new SequencePosition(0, -1);
            }

            int remaining = positionIndex;
            for (int i = 0; i < m_subSequences.Count; i++)
            {
                int count = m_subSequences[i].PositionCount;
                if (remaining < count)
                {
                    return new SequencePosition(i, remaining);
                }

                remaining -= count;
            }

            return null;
        }

        /// <summary>
        /// The allele text between the conserved parts: the allele of each polymorphism, in order,
        /// joined (e.g. "A" for the allele AGCTCC of G/A/TGCTCC).
        /// </summary>
        internal List<string> GetVariablePositions()
        {
            List<string> variable = new List<string> { string.Empty };
            foreach (SubSequence part in m_subSequences)
            {
                if (part is Polymorphism)
                {
                    List<string> expanded = new List<string>();
                    foreach (string prefix in variable)
                    {
                        foreach (string variant in part.AlleleList)
                        {
                            expanded.Add(prefix + variant);
                        }
                    }

                    variable = expanded;
                }
            }

            return variable;
        }

        private static List<SubSequence> Parse(string text)
        {
            List<SubSequence> parts = new List<SubSequence>();
            StringBuilder conserved = new StringBuilder();
            StringBuilder clean = new StringBuilder();
            foreach (char letter in text)
            {
                if (!char.IsWhiteSpace(letter))
                {
                    clean.Append(letter);
                }
            }

            string s = clean.ToString();
            int i = 0;
            while (i < s.Length)
            {
                List<string> alleles = null;
                bool parenthesized = false;
                if (s[i] == '(')
                {
                    alleles = new List<string> { ReadParenthesized(s, ref i) };
                    while (i < s.Length && s[i] == '/')
                    {
                        i++;
                        alleles.Add(ReadParenthesized(s, ref i));
                    }

                    parenthesized = true;
                }
                else if (i + 1 < s.Length && s[i + 1] == '/')
                {
                    alleles = new List<string> { s[i].ToString() };
                    i++;
                    while (i + 1 < s.Length && s[i] == '/')
                    {
                        alleles.Add(s[i + 1].ToString());
                        i += 2;
                    }
                }
                else
                {
                    conserved.Append(s[i]);
                    i++;
                    continue;
                }

                if (alleles.Count < 2)
                {
                    throw new ArgumentException("A polymorphism needs two alleles: " + text);
                }

                if (conserved.Length > 0)
                {
                    parts.Add(new ConservedSequence(conserved.ToString()));
                    conserved.Length = 0;
                }

                parts.Add(Polymorphism.Create(alleles, parenthesized));
            }

            if (conserved.Length > 0)
            {
                parts.Add(new ConservedSequence(conserved.ToString()));
            }

            return parts;
        }

        private static string ReadParenthesized(string s, ref int i)
        {
            if (i >= s.Length || s[i] != '(')
            {
                throw new ArgumentException("Expected '(' at " + i + " in " + s);
            }

            int close = s.IndexOf(')', i);
            if (close < 0)
            {
                throw new ArgumentException("Unclosed '(' at " + i + " in " + s);
            }

            string allele = s.Substring(i + 1, close - i - 1);
            i = close + 1;
            return allele;
        }
    }

    /// <summary>
    /// A stretch of a sequence that a constraint points at.
    /// </summary>
    public class SequenceArea
    {
        internal int Start { get; set; }

        internal int Length { get; set; }
    }

    /// <summary>
    /// Orders sequence areas by their start, then their length.
    /// </summary>
    public class SequenceAreaComparer : IComparer<SequenceArea>
    {
        /// <summary>
        /// Compares two areas by start, then length.
        /// </summary>
        public int Compare(SequenceArea x, SequenceArea y)
        {
            if (x == null || y == null)
            {
                return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            }

            int byStart = x.Start.CompareTo(y.Start);
            return byStart != 0 ? byStart : x.Length.CompareTo(y.Length);
        }
    }
}
