/*
 * Builds an EGFR theoretical histogram by feeding the dispensation order, one nucleotide at a
 * time, into AlleleCombinations. It cuts the sequence into regions whenever the combinations move
 * out of phase or back in. The order-taking constructors pass the order through
 * AnalysisUtils.ConvertDispensationOrders and build the histogram from its first output.
 * Constant-peak, out-of-phase, conversion-control and final regions are added by helper methods.
 * The main loop threads two pieces of shared state through those helpers: the running start
 * position of the next region and a buffer of dispensations not yet assigned to a region. Validate
 * runs constraints against the histogram and folds their errors or warnings into one
 * ConstraintError.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;

using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Exceptions;
using Sellezo.MelvaRio.Utils;
using System.Collections.Specialized;

namespace Sellezo.MelvaRio.PlugIns.Analysis.Structures
{
    /// <summary>
    /// A theoretical histogram class for EGFR analysis.
    /// </summary>
    /// <remarks>
    /// EGFRTheoreticalHistogram is the representation of the theoretical histogram used for EGFR analysis.
    /// </remarks>
    [Serializable]
    public class EGFRTheoreticalHistogram : TheoreticalHistogram, ICloneable, IConstrainable<IConstraint<EGFRTheoreticalHistogram>>
    {
        #region Fields
        /// <summary>
        /// Assigned to AlleleCombinations.MaxNrOfOutOfPhaseAlleles before dispensing starts.
        /// </summary>
        private const Int32 m_maxNrOfOutOfPhaseAlleles = 32;
        /// <summary>
        /// Null means no conversion control, and SetConversionControls then returns false at once.
        /// </summary>
        private Char? m_bisulfiteControl = null;
        #endregion

        #region ctor's
        /// <summary>
        /// Constructor
        /// </summary>
        public EGFRTheoreticalHistogram() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sequenceToAnalyze">Sequence to analyze</param>
        /// <param name="dispensationOrder">Dispensation order</param>        
        public EGFRTheoreticalHistogram(String sequenceToAnalyze, String dispensationOrder)
            : this(new Sequence(sequenceToAnalyze), dispensationOrder) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sequenceToAnalyze">Sequence to analyze</param>
        /// <param name="dispensationOrder">Dispensation order</param>
        public EGFRTheoreticalHistogram(Sequence sequenceToAnalyze, String dispensationOrder)
        {
            String reverseComplDispOrder;

            // Only the first output, reverseComplDispOrder, drives the histogram.
            AnalysisUtils.ConvertDispensationOrders(dispensationOrder, out reverseComplDispOrder, out dispensationOrder);
            SetTheoreticalHistogram(sequenceToAnalyze, reverseComplDispOrder);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sequenceToAnalyze">Sequence to analyze as string. This could be used if the initial primer binding has not been translated</param>
        /// <param name="dispensationOrder">Dispensation order</param>
        /// <param name="bisulfiteControl">Control for bisulfite C to T conversion</param>
        public EGFRTheoreticalHistogram(String sequenceToAnalyze, String dispensationOrder, Char? bisulfiteControl)
            : this(new Sequence(sequenceToAnalyze), dispensationOrder, bisulfiteControl) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sequenceToAnalyze">Sequence to analyze as sequence region. This could be used if the initial primer binding already have been translated</param>
        /// <param name="dispensationOrder">Dispensation order</param>
        /// <param name="bisulfiteControl">Control for bisulfite C to T conversion</param>
        public EGFRTheoreticalHistogram(Sequence sequenceToAnalyze, String dispensationOrder, Char? bisulfiteControl)
        {
            // Must be assigned before SetTheoreticalHistogram runs, because SetConversionControls
            // reads it while the regions are being built.
            m_bisulfiteControl = bisulfiteControl;

            String reverseComplDispOrder;

            AnalysisUtils.ConvertDispensationOrders(dispensationOrder, out reverseComplDispOrder, out dispensationOrder);
            SetTheoreticalHistogram(sequenceToAnalyze, reverseComplDispOrder);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="regions">Regions of which the histogram should consist</param>
        public EGFRTheoreticalHistogram(SubSequenceCollection regions) : base() {}

        #endregion

        #region private methods
        /// <summary>
        /// Dispenses the whole order through AlleleCombinations. The buffer `dispensations`
        /// collects nucleotides until a phase change or the end of the sequence turns them into a
        /// region. `regionStart` marks where that region begins. Each save step returns or updates
        /// the next start and clears the buffer.
        /// </summary>
        private void SetTheoreticalHistogram(Sequence sequenceToAnalyze, String dispensationOrder)
        {
            Sequence tmp_sequenceToAnalyze = (Sequence)sequenceToAnalyze.Clone();
            ConservedSequence conservedSeq = new ConservedSequence("");

            tmp_sequenceToAnalyze.SubSequences.Insert(0, conservedSeq); // just to kick it off...
            AlleleCombinations combinations = new AlleleCombinations(tmp_sequenceToAnalyze);
            combinations.MaxNrOfOutOfPhaseAlleles = m_maxNrOfOutOfPhaseAlleles;
            SequencePosition regionStart = new SequencePosition(1, 0);

            // This second clone, in allele representation mode, is used only for GetNextPosition
            // lookups. The first clone supplies the SubSequence slices that regions are built
            // from.
            Sequence tmp_sequenceToAnalyzeAlleles = (Sequence)tmp_sequenceToAnalyze.Clone();
            tmp_sequenceToAnalyzeAlleles.SetRepresentationMode(RepresentationMode.Alleles);
            SequencePosition prevInPhasePos = null;
            Boolean dispensationFinished = false;

            try
            {
                if (tmp_sequenceToAnalyze.Count > 0)
                {
                    string dispensations = String.Empty;
                    Boolean previousInPhase = true;

                    foreach(Char nucleotide in dispensationOrder)
                    {
                        Boolean skipHistogramError = false;
                        Boolean inDispensationFinished;
                        // Captured before Dispensate, so it holds the last in-phase position from
                        // before this nucleotide. The constant region closed in the
                        // same-dispensation case below, and any conversion control, end there.
                        prevInPhasePos = combinations.LastInPhasePosition;
                        dispensationFinished = combinations.Dispensate(nucleotide, out inDispensationFinished);
                        combinations.Compress();

                        // In-phase to out-of-phase transition. The buffered dispensations close a
                        // constant region up to the current last in-phase position, and the buffer
                        // is cleared. The current nucleotide is then appended to start the
                        // out-of-phase buffer.
                        if (!combinations.IsInPhase && previousInPhase == true)
                        {
                            regionStart = SaveConstantRegion(tmp_sequenceToAnalyze, combinations, tmp_sequenceToAnalyzeAlleles, dispensations, regionStart, combinations.LastInPhasePosition);

                            dispensations = String.Empty;
                            previousInPhase = combinations.IsInPhase;
                            combinations.SetInPhaseStatus(inDispensationFinished);
							combinations.Compress();
                        }
                        else if(inDispensationFinished == true)
                        {
                            // The nucleotide left phase and returned within one dispensation. A
                            // constant region ends at prevInPhasePos and a one-nucleotide
                            // out-of-phase region follows. skipHistogramError keeps the nucleotide
                            // out of the new buffer.
                            if ((previousInPhase == true) && combinations.IsInPhase == true)
                            {
                                regionStart = SaveConstantRegion(tmp_sequenceToAnalyze, combinations, tmp_sequenceToAnalyzeAlleles, dispensations, regionStart, prevInPhasePos);
                                regionStart = SaveOutOfPhaseRegion(tmp_sequenceToAnalyze, combinations, regionStart, tmp_sequenceToAnalyzeAlleles, combinations.LastOutOfPhaseRegionType, dispensationFinished, nucleotide.ToString());                                      

                                dispensations = String.Empty;
                                previousInPhase = combinations.IsInPhase;

                                combinations.SetInPhaseStatus(inDispensationFinished);
								combinations.Compress();
                                skipHistogramError = true;
                            }
                        }

                        // Short-circuit evaluation means SetConversionControls runs only when the
                        // nucleotide was not already consumed above. A true result from it also
                        // keeps the nucleotide out of the buffer.
                        skipHistogramError = skipHistogramError || SetConversionControls(tmp_sequenceToAnalyze, combinations, ref regionStart, tmp_sequenceToAnalyzeAlleles, prevInPhasePos, ref dispensations, previousInPhase, nucleotide);

                        if (!skipHistogramError)
                        {
                            dispensations += nucleotide;
                        }

                        // Back in phase after being out: the buffer, which includes this
                        // nucleotide, becomes the out-of-phase region.
                        if (combinations.IsInPhase && !previousInPhase)
                        {
                            regionStart = SaveOutOfPhaseRegion(tmp_sequenceToAnalyze, combinations, regionStart, tmp_sequenceToAnalyzeAlleles, combinations.LastOutOfPhaseRegionType, dispensationFinished, dispensations);
                            dispensations = String.Empty;
                        }

                        previousInPhase = combinations.IsInPhase;
                        SequencePosition nextPos = tmp_sequenceToAnalyzeAlleles.GetNextPosition(combinations.LastInPhasePosition);

                        // A null next position means the sequence is exhausted. The buffer closes
                        // as the last region. regionStart becomes that same null position, so this
                        // branch cannot fire again on later nucleotides.
                        if (regionStart != null && nextPos == null)
                        {
                            AddLastRegion(tmp_sequenceToAnalyze, combinations, regionStart, dispensationFinished, dispensations, previousInPhase);
                            regionStart = tmp_sequenceToAnalyzeAlleles.GetNextPosition(combinations.LastInPhasePosition);
                            dispensations = String.Empty;
                        }
                    }

                    // Dispensations buffered after the sequence ended without a closing transition
                    // become the final region.
                    if (dispensations.Length > 0)
                    {
                        AddLastRegion(tmp_sequenceToAnalyze, combinations, regionStart, dispensationFinished, dispensations, previousInPhase);
                    }
                }
            }
            catch (AnalysisException appe)
            {
                // Analysis and sequence-constraint exceptions propagate to the caller.
                throw appe;
            }
            catch (SequenceConstraintException se)
            {
                throw se;
            }
            catch(ToManyAllelesException)
            {

            }
            catch (Exception e)
            {
                // Any other failure is rethrown as an AnalysisException carrying only the original
                // message.
                throw new AnalysisException(e.Message);
            }
        }

        /// <summary>
        /// Saves out of phase region.
        /// </summary>
        /// <param name="tmp_sequenceToAnalyze">Sequence to analyze. If positions for start, end, next or previous are needed this sequence is used</param>
        /// <param name="combinations">Current combinations.</param>
        /// <param name="regionStart">Region start position.</param>
        /// <param name="tmp_sequenceToAnalyzeAlleles">Sequential list of alleles each time sequencing was performed. If position for possible inphase next is needed this sequence is used</param>
        /// <param name="regionType">Region type.</param>
        /// <param name="dispensationFinished">Last dispensation finished a cycle.</param>
        /// <param name="dispensations">Dispensation order.</param>
        /// <returns>Returns last in phase position before out of phase region</returns>
        private SequencePosition SaveOutOfPhaseRegion(Sequence tmp_sequenceToAnalyze, 
            AlleleCombinations combinations, 
            SequencePosition regionStart, 
            Sequence tmp_sequenceToAnalyzeAlleles, 
            RegionType regionType, 
            Boolean dispensationFinished,
            String dispensations)
        {
            SequencePosition prevInPhasePos = (SequencePosition)regionStart.Clone();
            // The slice runs from regionStart to the current last in-phase position. The method
            // returns the position after that point even when the buffer is empty and no region is
            // added.
            Sequence sequence = tmp_sequenceToAnalyze.SubSequence(regionStart, combinations.LastInPhasePosition);
            prevInPhasePos = tmp_sequenceToAnalyzeAlleles.GetNextPosition(combinations.LastInPhasePosition);

            if (dispensations.Length > 0)
            {
                AddRegion(SequenceRegion.CreateRegion(sequence, dispensations, regionType, dispensationFinished));
            }

            return prevInPhasePos;
        }

        /// <summary>
        /// Saves constant region.
        /// </summary>
        /// <param name="tmp_sequenceToAnalyze">Sequence to analyze. If positions for start, end, next or previous are needed this sequence is used.</param>
        /// <param name="combinations">Current <see cref="AlleleCombinations"/>.</param>
        /// <param name="tmp_sequenceToAnalyzeAlleles">Sequential list of alleles each time sequencing was performed. If position for possible inphase next is needed this sequence is used.</param>
        /// <param name="dispensations">Dispensation order.</param>
        /// <param name="regionStart">Region start position.</param>
        /// <param name="regionEnd">Region end position.</param>
        /// <returns>Returns next position that could be start of new region</returns>
        private SequencePosition SaveConstantRegion(Sequence tmp_sequenceToAnalyze,
            AlleleCombinations combinations,
            Sequence tmp_sequenceToAnalyzeAlleles,
            String dispensations,
            SequencePosition regionStart,
            SequencePosition regionEnd)
        {
            // With an empty buffer, no region is added and a clone of regionStart is returned, so
            // the next region starts at the same place. Otherwise the slice regionStart..regionEnd
            // becomes a ConstantPeak region, and the position after regionEnd is returned.
            SequencePosition nextRegionStart = (SequencePosition)regionStart.Clone();

            if (!String.IsNullOrEmpty(dispensations))
            {
                Sequence sequence = tmp_sequenceToAnalyze.SubSequence(regionStart, regionEnd);
                nextRegionStart = tmp_sequenceToAnalyzeAlleles.GetNextPosition(regionEnd);

                if (dispensations.Length > 0)
                {
                    AddRegion(SequenceRegion.CreateRegion(sequence, dispensations, RegionType.ConstantPeak, true));
                }
            }

            return nextRegionStart;
        }

        /// <summary>
        /// Returns true only when all of these hold: a control is set, the combinations were in
        /// phase before and after this nucleotide, the nucleotide equals the control, and it
        /// extended nothing. "Extended nothing" means the slice from after prevInPhasePos to the
        /// current last in-phase position is empty. In that case the method closes any buffered
        /// constant region at prevInPhasePos and adds a one-character BisulfiteConversionControl
        /// region. Through the ref parameters it also moves regionStart and clears the buffer.
        /// </summary>
        private Boolean SetConversionControls(Sequence tmp_sequenceToAnalyze,
            AlleleCombinations combinations,
            ref SequencePosition regionStart,
            Sequence tmp_sequenceToAnalyzeAlleles,
            SequencePosition prevInPhasePos,
            ref String dispensations,
            Boolean previousInPhase,
            Char nucleotide)
        {
            if (m_bisulfiteControl == null)
            {
                return false;
            }

            if (combinations.IsInPhase == true)
            {
                if (previousInPhase == true)
                {
                    // A null control was already returned from above.
                    if (nucleotide == m_bisulfiteControl)
                    {
                        Sequence tmp = tmp_sequenceToAnalyze.SubSequence(tmp_sequenceToAnalyzeAlleles.GetNextPosition(prevInPhasePos), combinations.LastInPhasePosition);

                        // A non-empty slice means the control nucleotide matched bases, so it is
                        // treated as an ordinary dispensation.
                        if (tmp.ToString() != string.Empty)
                        {
                            return false;
                        }
                        if (!String.IsNullOrEmpty(dispensations))
                        {
                            Sequence sequence = tmp_sequenceToAnalyze.SubSequence(regionStart, prevInPhasePos);
                            regionStart = tmp_sequenceToAnalyzeAlleles.GetNextPosition(prevInPhasePos);

                            if (dispensations.Length > 0)
                            {
                                AddRegion(SequenceRegion.CreateRegion(sequence, dispensations, RegionType.ConstantPeak, true));
                            }
                        }

                        AddRegion(SequenceRegion.CreateRegion(tmp, nucleotide.ToString(), RegionType.BisulfiteConversionControl, true));

                        regionStart = tmp_sequenceToAnalyzeAlleles.GetNextPosition(combinations.LastInPhasePosition);
                        dispensations = String.Empty;

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// In phase, with regionStart not past the last position, the rest becomes a ConstantPeak
        /// region ending at the last in-phase position. Otherwise the remainder from regionStart is
        /// typed by its polymorphisms. It is PopulationHaplotype only when its single polymorphism
        /// is an InDel or Haplotype. Any second polymorphism, or none at all, yields OutOfPhase.
        /// Example: one InDel gives PopulationHaplotype, but an InDel followed by another
        /// polymorphism gives OutOfPhase.
        /// </summary>
        private void AddLastRegion(Sequence tmp_sequenceToAnalyze, 
            AlleleCombinations combinations, 
            SequencePosition regionStart, 
            Boolean dispensationFinished, 
            String dispensations, 
            Boolean previousInPhase)
        {
            if (previousInPhase && regionStart <= tmp_sequenceToAnalyze.GetLastPosition())
            {
                Sequence sequence = tmp_sequenceToAnalyze.SubSequence(regionStart, combinations.LastInPhasePosition);

                AddRegion(SequenceRegion.CreateRegion(sequence, dispensations, RegionType.ConstantPeak, dispensationFinished));
                return;
            }

            Sequence seq = tmp_sequenceToAnalyze.SubSequence(regionStart);

            RegionType regionType = RegionType.OutOfPhase;

            Boolean inPhaseFound = false;
            foreach (SubSequence subSeq in seq.SubSequences)
            {
                if (subSeq is Polymorphism)
                {
                    if ((subSeq is InDel || subSeq is Haplotype) && !inPhaseFound)
                    {
                        regionType = RegionType.PopulationHaplotype;
                    }
                    else
                    {
                        regionType = RegionType.OutOfPhase;
                    }
                    inPhaseFound = true;
                }
            }

            AddRegion(SequenceRegion.CreateRegion(seq, dispensations, regionType, dispensationFinished));
        }

        #endregion

        #region IConstrainable Members
        /// <summary>
        /// Validates the specified <see cref="IConstraint"/>'s towards this <see cref="EGFRTheoreticalHistogram"/>.
        /// </summary>
        /// <param name="error">In case the validation fail a <see cref="ConstraintError"/> object is returned.</param>
        /// <param name="constraints">List of constraints that should be validated.</param>
        /// <returns>True if all constraints could be validated.</returns>
        public Boolean Validate(out ConstraintError error, params IConstraint<EGFRTheoreticalHistogram>[] constraints)
        {
            // Every constraint runs against this histogram, sharing one result reference. Failures
            // are sorted into errors or warnings by the runtime type of that result. Repeated
            // messages are kept once, but their areas are all collected.
            List<SequenceArea> areas = new List<SequenceArea>();
            StringCollection errorMessages = new StringCollection();
            List<SequenceArea> warnings = new List<SequenceArea>();
            StringCollection warningMessages = new StringCollection();

            ConstraintResult result = null;
            foreach (IConstraint<EGFRTheoreticalHistogram> cnst in constraints)
            {
                if (!cnst.Validate(this, ref result))
                {
                    if (result is ConstraintError)
                    {
                        areas.AddRange(result.Areas);
                        if (!errorMessages.Contains(result.ErrorMessage))
                            errorMessages.Add(result.ErrorMessage);
                    }
                    else if (result is ConstraintWarning)
                    {
                        warnings.AddRange(result.Areas);
                        if (!warningMessages.Contains(result.ErrorMessage))
                            warningMessages.Add(result.ErrorMessage);
                    }
                }
            }

            // Both area lists are ordered with SequenceAreaComparer before being attached to the
            // returned ConstraintError.
            areas.Sort(new SequenceAreaComparer());
            warnings.Sort(new SequenceAreaComparer());

            // Errors take precedence: when any error message exists, warnings are dropped.
            // Warnings alone also return false, and they too come back as a ConstraintError.
            if (errorMessages.Count > 0)
            {

                StringBuilder builder = new StringBuilder();
                builder.Append(errorMessages[0]);

                // Messages are joined with Environment.NewLine; for example, ["A", "B"] becomes
                // "A", a newline, then "B".
                for (Int32 i = 1; i < errorMessages.Count; i++)
                {
                    builder.Append(Environment.NewLine + errorMessages[i]);
                }

                error = new ConstraintError(builder.ToString(), areas);
                return false;
            }
            else if (warningMessages.Count > 0)
            {

                StringBuilder builder = new StringBuilder();
                builder.Append(warningMessages[0]);

                for (Int32 i = 1; i < warningMessages.Count; i++)
                {
                    builder.Append(Environment.NewLine + warningMessages[i]);
                }

                error = new ConstraintError(builder.ToString(), warnings);
                return false;
            }
			
			// Reached only when no constraint produced an error or a warning, including when none
			// were given.
			error = null;
			return true;
        }

        /// <summary>
        /// Convenience method to validates the specified <see cref="IConstraint"/>'s towards this <see cref="EGFRTheoreticalHistogram"/>.
        /// </summary>
        /// <param name="constraints">List of constraints that should be validated.</param>
        /// <returns>True if all constraints could be validated without errors.</returns>
        public Boolean Validate(params IConstraint<EGFRTheoreticalHistogram>[] constraints)
        {
            ConstraintError error;
            // Discards the error object. The result is false on warnings as well as on errors.
            return Validate(out error, constraints);
        }
        #endregion

        #region protected fields
        protected List<IConstraint<EGFRTheoreticalHistogram>> m_constraints = new List<IConstraint<EGFRTheoreticalHistogram>>();
        #endregion
    }
}
