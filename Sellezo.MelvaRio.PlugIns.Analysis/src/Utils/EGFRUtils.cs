using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.PlugIns.Analysis.Utils
{
    /// <summary>
    /// Various functions used by the EGFR Test Protocol
    /// </summary>
    public static class EGFRUtils
    {
        /// <summary>
        /// Filled lazily on first conversion and kept for the process lifetime; the conversion is
        /// synchronized, so no caller sees the table before it is filled.
        /// </summary>
        private static Dictionary<string, string> codonsToAminoAcids; 
    
        /// <summary>
        /// Get the region of the polymorphism at the index.
        /// </summary>
        /// <param name="siteIdx">Index of the polymorphism</param>
        /// <param name="theoreticalHistogram">Contains regions you search in</param>
        /// <returns>Region that holds the polymorphism</returns>
        public static SequenceRegion GetRegionIncludingSite(int siteIdx, TheoreticalHistogram theoreticalHistogram)
        {
            // Starts at -1 so the count becomes a zero-based index of the last polymorphism seen;
            // siteIdx 0 matches the first region holding any polymorphism.
            int polyCounter = -1;
            foreach (SequenceRegion sr in theoreticalHistogram.Regions)
            {
                foreach (SubSequence subSeq in sr.Sequence.SubSequences)
                {
                    if (subSeq is Sellezo.MelvaRio.Analysis.Structures.Polymorphism)
                    {
                        polyCounter++;
                    }
                }

                // The count is cumulative across regions, so a region is returned once the
                // polymorphisms up to and including it reach siteIdx.
                if (polyCounter >= siteIdx)
                {
                    return sr;
                }
            }

            // Null when siteIdx is beyond the number of polymorphisms in all regions.
            return null;
        }

        /// <summary>
        /// Get the first polymorphism in the sequence region
        /// </summary>
        /// <param name="region">Region to search in</param>
        /// <returns>First polymorphism found in the region</returns>
        public static Polymorphism GetFirstPolyInRegion(this SequenceRegion region)
        {
            // Stays null when the region holds no polymorphism.
            Polymorphism pfm = null;
            foreach (SubSequence subSeq in region.Sequence.SubSequences)
            {
                //get the first polymorphism
                if (subSeq is Sellezo.MelvaRio.Analysis.Structures.Polymorphism)
                {
                    pfm = (subSeq as Sellezo.MelvaRio.Analysis.Structures.Polymorphism);
                    break;
                }
            }

            return pfm;
        }

        /// <summary>
        /// Get the polymorphism the out of phase region holds.
        /// </summary>
        /// <param name="variableRegion">Region that holds a polymorphism</param>
        /// <returns>Polymorphism that the region holds</returns>
        public static Polymorphism GetPolymorphismOfTheRegion(OutOfPhaseRegion variableRegion)
        {
            Polymorphism pfm = null;
            int polyCount = 0;
            foreach (SubSequence subseq in variableRegion.Sequence.SubSequences)
            {
                if (subseq is Sellezo.MelvaRio.Analysis.Structures.Polymorphism)
                {
                    pfm = (Polymorphism)subseq;
                    ++polyCount;
                }
            }

            // Null for zero or several polymorphisms; a region only counts when it holds exactly
            // one.
            if (polyCount != 1)
            {
                return null;
            }

            return pfm;
        }

        /// <summary>
        /// Makes the sequence complementary
        /// </summary>
        /// <param name="sequence">Sequence to make complementary</param>
        /// <returns>Complementary sequence</returns>
        public static string MakeComplementary(string sequence)
        {
            StringBuilder comp = new StringBuilder();

            foreach (char ch in sequence)
            {
                switch (ch)
                {
                    // 'B' and any other character not listed are dropped, so the output can be
                    // shorter than the input; lowercase letters are dropped too.
                    case 'B':
                        break;
                    case 'A':
                        comp.Append('T');
                        break;
                    case 'C':
                        comp.Append('G');
                        break;
                    case 'G':
                        comp.Append('C');
                        break;
                    case 'T':
                        comp.Append('A');
                        break;
                }
            }

            return comp.ToString();
        }

        /// <summary>
        /// Make the sequence reverse complementary
        /// </summary>
        /// <param name="sequence">Sequence to make reverse complementary</param>
        /// <returns>Reverse complementary sequence</returns>
        public static string MakeRevComp(string sequence)
        {
            StringBuilder comp = new StringBuilder();

            // Walking backwards while complementing gives the reverse complement in one pass;
            // "ACGB" gives "CGT".
            for (int i = sequence.Length - 1; i >= 0; i--)
            {
                switch (sequence[i])
                {
                    case 'B':
                        break;
                    case 'A':
                        comp.Append('T');
                        break;
                    case 'C':
                        comp.Append('G');
                        break;
                    case 'G':
                        comp.Append('C');
                        break;
                    case 'T':
                        comp.Append('A');
                        break;
                }
            }

            return comp.ToString();
        }

        /// <summary>
        /// Convert a codon to its counterpart amino acid
        /// </summary>
        /// <param name="codon">Codon to convert</param>
        /// <returns>Amino acid</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static string ConvertCodonToAminoAcid(string codon)
        {
            // Keys use T rather than U, so only DNA codons in uppercase match.
            if (codonsToAminoAcids == null)
            {
                codonsToAminoAcids = new Dictionary<string, string>();

                //AmioAcid(Alanine) : GCU, GCC, GCA, GCG
                codonsToAminoAcids.Add("GCT", "A");
                codonsToAminoAcids.Add("GCC", "A");
                codonsToAminoAcids.Add("GCA", "A");
                codonsToAminoAcids.Add("GCG", "A");

                //AmioAcid(Arginine) : CGU, CGC, CGA, CGG, AGA, AGG
                codonsToAminoAcids.Add("CGT", "R");
                codonsToAminoAcids.Add("CGC", "R");
                codonsToAminoAcids.Add("CGA", "R");
                codonsToAminoAcids.Add("CGG", "R");
                codonsToAminoAcids.Add("AGA", "R");
                codonsToAminoAcids.Add("AGG", "R");

                //AmioAcid(Asparagine) : AAU, AAC
                codonsToAminoAcids.Add("AAT", "N");
                codonsToAminoAcids.Add("AAC", "N");

                //AmioAcid(Aspartic acid) : GAU, GAC
                codonsToAminoAcids.Add("GAT", "D");
                codonsToAminoAcids.Add("GAC", "D");

                //AmioAcid(Cysteine) : UGU, UGC
                codonsToAminoAcids.Add("TGT", "C");
                codonsToAminoAcids.Add("TGC", "C");

                //AmioAcid(Glutamine) : CAA, CAG
                codonsToAminoAcids.Add("CAA", "Q");
                codonsToAminoAcids.Add("CAG", "Q");

                //AmioAcid(Glutamic acid) : GAA, GAG
                codonsToAminoAcids.Add("GAA", "E");
                codonsToAminoAcids.Add("GAG", "E");

                //AmioAcid(Glycine) : GGU, GGC, GGA, GGG
                codonsToAminoAcids.Add("GGT", "G");
                codonsToAminoAcids.Add("GGC", "G");
                codonsToAminoAcids.Add("GGA", "G");
                codonsToAminoAcids.Add("GGG", "G");

                //AmioAcid(Histidine) : CAU, CAC
                codonsToAminoAcids.Add("CAT", "H");
                codonsToAminoAcids.Add("CAC", "H");

                //AmioAcid(Isoleucine) : AUU, AUC, AUA
                codonsToAminoAcids.Add("ATT", "I");
                codonsToAminoAcids.Add("ATC", "I");
                codonsToAminoAcids.Add("ATA", "I");

                //AmioAcid(Methionine) : AUG (Start)
                codonsToAminoAcids.Add("ATG", "START");

                //AmioAcid(Leucine) : UUA, UUG, CUU, CUC, CUA, CUG
                codonsToAminoAcids.Add("TTA", "L");
                codonsToAminoAcids.Add("TTG", "L");
                codonsToAminoAcids.Add("CTT", "L");
                codonsToAminoAcids.Add("CTC", "L");
                codonsToAminoAcids.Add("CTA", "L");
                codonsToAminoAcids.Add("CTG", "L");

                //AmioAcid(Lysine) : AAA, AAG
                codonsToAminoAcids.Add("AAA", "K");
                codonsToAminoAcids.Add("AAG", "K");

                //AmioAcid(Phenylalanine) : UUU, UUC
                codonsToAminoAcids.Add("TTT", "F");
                codonsToAminoAcids.Add("TTC", "F");

                //AmioAcid(Proline) : CCU, CCC, CCA, CCG
                codonsToAminoAcids.Add("CCT", "P");
                codonsToAminoAcids.Add("CCC", "P");
                codonsToAminoAcids.Add("CCA", "P");
                codonsToAminoAcids.Add("CCG", "P");

                //AmioAcid(Serine) : UCU, UCC, UCA, UCG, AGU, AGC
                codonsToAminoAcids.Add("TCT", "S");
                codonsToAminoAcids.Add("TCC", "S");
                codonsToAminoAcids.Add("TCA", "S");
                codonsToAminoAcids.Add("TCG", "S");
                codonsToAminoAcids.Add("AGT", "S");
                codonsToAminoAcids.Add("AGC", "S");

                //AmioAcid(Threonine) : ACU, ACC, ACA, ACG
                codonsToAminoAcids.Add("ACT", "T");
                codonsToAminoAcids.Add("ACC", "T");
                codonsToAminoAcids.Add("ACA", "T");
                codonsToAminoAcids.Add("ACG", "T");

                //AmioAcid(Tryptophan) : UGG
                codonsToAminoAcids.Add("TGG", "W");

                //AmioAcid(Tyrosine) : UAU, UAC
                codonsToAminoAcids.Add("TAT", "Y");
                codonsToAminoAcids.Add("TAC", "Y");

                //AmioAcid(Valine) : GUU, GUC, GUA, GUG
                codonsToAminoAcids.Add("GTT", "V");
                codonsToAminoAcids.Add("GTC", "V");
                codonsToAminoAcids.Add("GTA", "V");
                codonsToAminoAcids.Add("GTG", "V");

                //AmioAcid(Stop) : UAA, UGA, UAG
                codonsToAminoAcids.Add("TAA", "STOP");
                codonsToAminoAcids.Add("TGA", "STOP");
                codonsToAminoAcids.Add("TAG", "STOP");
            }

            if (codonsToAminoAcids.ContainsKey(codon))
            {
                return codonsToAminoAcids[codon];
            }
            else
            {
                // Unknown, lowercase or wrongly sized codons give an empty string rather than an
                // exception.
                return string.Empty;
            }
        }
    }
}
